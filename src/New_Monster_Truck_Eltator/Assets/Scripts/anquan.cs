/*
 * Shows the current scene for two seconds through a coroutine, then loads the "Begin" scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class anquan : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(Wait());
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("Begin");
    }

    private void Update()
    {
    }
}
