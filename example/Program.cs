// Starts the game as Unity would, then takes one command a line from standard input.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

const string usage = "usage: wait S | click NAME (an active button) | drag DX DY | pinch D | hold S | hit N (0-35, in the game) | fall (in the game)";
Scenes.Register();
SceneManager.LoadScene("Splash");
Host.Frame(Play.FrameSeconds);
Console.WriteLine(usage);
string line;
while ((line = Console.ReadLine()) != null)
{
    Dictionary<string, string> before = Play.Snapshot();
    Console.WriteLine(Play.Run(line) ? Play.Changes(before, Play.Snapshot()) : usage);
}
