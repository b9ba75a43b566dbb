using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Opens a scene as the example builds it, with no requests recorded yet.
internal static class TestScene
{
    internal static void Load(string scene)
    {
        Scenes.Register();
        Host.Requests.Clear();
        // Tests pause the game (0) or speed it up (2), so time is reset before each load.
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        // Two zero-length frames run scene start-up without advancing time.
        Host.Frame(0);
        Host.Frame(0);
    }

    internal static bool Shown(string name) => Scenes.Get(name).activeSelf;

    internal static string Text(string name) => Scenes.Get(name).GetComponent<Text>().text;

    internal static void Send(string name, string method, object value) => Scenes.Get(name).SendMessage(method, value);
}
