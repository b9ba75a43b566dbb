using UnityEngine;

public class SphereFollower : MonoBehaviour
{
    private Transform Sphere;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an active object named "Sphere" at start, otherwise this throws.
        Sphere = GameObject.Find("Sphere").transform;
    }

    // Update is called once per frame
    void Update()
    {
    }


}
