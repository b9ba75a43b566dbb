// The host's hands: frames of 1/30 s, taps, drags, pinches, presses and the ball's contacts,
// and a snapshot of what the player sees, to tell what a command changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// Each helper below ends with at least one Host.Frame of this length, so every command moves
    /// the game on.
    /// </summary>
    public const float FrameSeconds = 1 / 30f;

    public static void Wait(float seconds)
    {
        // The frame count is seconds divided by the frame length, rounded: 0.5 s gives 15 frames,
        // 0.01 s rounds to 0 and runs none, and a negative wait runs none.
        for (int i = 0; i < Math.Round(seconds / FrameSeconds); i++)
        {
            Host.Frame(FrameSeconds);
        }
    }

    /// <summary>
    /// Returns false when no live object has this name or it has no Button, so Run can print the
    /// usage line. Otherwise the button's listeners run and one frame follows.
    /// </summary>
    public static bool Click(string name)
    {
        GameObject target = GameObject.Find(name);
        Button button = target?.GetComponent<Button>();
        if (button == null)
        {
            return false;
        }
        // The button is made the selected object before its listeners run, so a listener that
        // reads the EventSystem's selection sees this button.
        EventSystem.current?.SetSelectedGameObject(target);
        button.onClick.Invoke();
        Host.Frame(FrameSeconds);
        return true;
    }

    public static void Drag(float dx, float dy)
    {
        // One frame with a single moved touch at (100, 100) plus the delta. Passing false also
        // releases the mouse.
        Host.SetInput(false, new Touch { position = new Vector2(100 + dx, 100 + dy), deltaPosition = new Vector2(dx, dy), phase = TouchPhase.Moved });
        Host.Frame(FrameSeconds);
    }

    public static void Pinch(float distance)
    {
        // The first frame puts two touches 400 apart with the default phase, Began, so a script
        // can take a starting distance. The second frame moves each touch out by half the
        // distance. A distance of 100 gives a gap of 500, and -100 gives 300.
        Host.SetInput(false, new Touch { position = new Vector2(100, 100) }, new Touch { position = new Vector2(500, 100) });
        Host.Frame(FrameSeconds);
        Host.SetInput(false,
            new Touch { position = new Vector2(100 - distance / 2, 100), deltaPosition = new Vector2(-distance / 2, 0), phase = TouchPhase.Moved },
            new Touch { position = new Vector2(500 + distance / 2, 100), deltaPosition = new Vector2(distance / 2, 0), phase = TouchPhase.Moved });
        Host.Frame(FrameSeconds);
    }

    public static void Hold(float seconds)
    {
        // The mouse stays down for the rounded number of frames, then is released. The extra frame
        // lets the release be seen as a button-up.
        Host.SetInput(true);
        Wait(seconds);
        Host.SetInput(false);
        Host.Frame(FrameSeconds);
    }

    /// <summary>
    /// Only valid while a live object named Sphere exists, which is the Game scene. Callers check
    /// the scene before using it.
    /// </summary>
    public static Transform Ball => GameObject.Find("Sphere").transform;

    public static IEnumerable<Transform> Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild);

    // Indices of the ring's 36 segments that match; splash marks come after them.
    public static int[] Segments(Transform ring, Func<Transform, bool> which) => Enumerable.Range(0, 36).Where(i => which(ring.GetChild(i))).ToArray();

    /// <summary>
    /// The colour has to equal blue exactly.
    /// </summary>
    public static bool Blue(Transform segment) => segment.GetComponent<MeshRenderer>().material.color == Color.blue;

    // The nearest active ring below the ball.
    public static Transform Ring()
    {
        // Takes the Cylinder's active children whose y is below the ball and picks the highest of
        // them. Gives null when there is none, which Run uses to refuse hit and fall.
        return Children(GameObject.Find("Cylinder").transform)
            .Where(r => r.gameObject.activeSelf && r.position.y < Ball.position.y)
            .OrderByDescending(r => r.position.y).FirstOrDefault();
    }

    public static void Hit(int segment)
    {
        Transform hit = Ring().GetChild(segment);
        // The ball is set half a unit above the segment. The enter and exit messages then bracket
        // one frame, so the scripts see a full bounce.
        Ball.position = hit.position + new Vector3(0, 0.5f, 0);
        // One default contact point, so code that reads contacts[0] finds an entry.
        Collision collision = new Collision { transform = hit, contacts = new ContactPoint[1] };
        Ball.gameObject.SendMessage("OnCollisionEnter", collision);
        Host.Frame(FrameSeconds);
        Ball.gameObject.SendMessage("OnCollisionExit", collision);
    }

    public static void Fall()
    {
        Transform ring = Ring();
        // Picks the lowest-index segment whose collider is a trigger. The trigger message goes out
        // before the ball is moved one unit below the ring, and then one frame runs.
        Transform gap = ring.GetChild(Segments(ring, s => s.GetComponent<Collider>().isTrigger)[0]);
        Ball.gameObject.SendMessage("OnTriggerEnter", gap.GetComponent<Collider>());
        Ball.position = ring.position - new Vector3(0, 1, 0);
        Host.Frame(FrameSeconds);
    }

    public static bool Run(string line)
    {
        // The command name gets the argument count appended: "drag 5 -3" becomes "drag2". Any
        // argument that is not a finite number turns the count into -1, so "wait x" becomes
        // "wait-1" and matches no case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) && float.IsFinite(n) ? n : float.NaN).ToArray();
        // An empty line has no first word; the null joins as an empty string and gives "0", which
        // falls through to the click check.
        string command = words.FirstOrDefault() + (numbers.All(float.IsFinite) ? numbers.Length : -1);
        bool inGame = Scenes.Current == "Game" && Ring() != null;
        switch (command)
        {
            case "wait1":
                Wait(numbers[0]);
                return true;
            case "drag2":
                Drag(numbers[0], numbers[1]);
                return true;
            case "pinch1":
                Pinch(numbers[0]);
                return true;
            case "hold1":
                Hold(numbers[0]);
                return true;
            // Only in the Game scene with a ring below the ball. The index is truncated, so 3.7
            // hits segment 3, while -0.5 and 36 are refused.
            case "hit1" when inGame && numbers[0] >= 0 && numbers[0] < 36:
                Hit((int)numbers[0]);
                return true;
            case "fall0" when inGame:
                Fall();
                return true;
        }
        // "click NAME" counts as "click-1" because the name does not parse. It reaches this line
        // and needs exactly one name.
        return words.Length == 2 && words[0] == "click" && Click(words[1]);
    }

    public static Dictionary<string, string> Snapshot()
    {
        // Keys map to the text that Changes prints: "key=value" for values, and "+name" or "-name"
        // for each scene object by its activeSelf.
        Dictionary<string, string> seen = new Dictionary<string, string>();
        void Show(string key, object value) => seen[key] = key + "=" + value;
        Show("scene", Scenes.Current);
        foreach (GameObject named in Scenes.Named)
        {
            seen["object " + named.name] = (named.activeSelf ? "+" : "-") + named.name;
            if (named.GetComponent<Text>() != null)
            {
                Show(named.name, "\"" + named.GetComponent<Text>().text + "\"");
            }
        }
        // This holds a bare count, not "key=value". Changes never prints it and uses it only to
        // find the requests made after the snapshot.
        seen["android"] = Host.Requests.Count.ToString();
        if (Scenes.Current == "Game")
        {
            Transform ring = Ring();
            Show("ball", Ball.position);
            Show("velocity", Ball.GetComponent<Rigidbody>().velocity);
            Show("colour", Ball.GetComponent<MeshRenderer>().material.color);
            Show("cylinder", Scenes.Get("Cylinder").transform.eulerAngles.y.ToString("F2", CultureInfo.InvariantCulture));
            Show("camera", Camera.main.transform.position.y.ToString("F2", CultureInfo.InvariantCulture));
            Show("rings", Children(Scenes.Get("Cylinder").transform).Count(r => r.gameObject.activeSelf));
            // The indices of blue segments on the nearest ring below the ball, or empty when there
            // is no such ring.
            Show("blue", ring == null ? "" : string.Join(",", Segments(ring, Blue)));
            Show("timeScale", Time.timeScale);
        }
        if (Scenes.Get("Preview") != null)
        {
            Show("preview", Scenes.Get("Preview").transform.eulerAngles + " scale=" + Scenes.Get("Preview").transform.localScale);
        }
        return seen;
    }

    public static string Changes(Dictionary<string, string> before, Dictionary<string, string> after)
    {
        if (before["scene"] != after["scene"])
        {
            // After a scene change, every entry of the new scene counts as changed. Only the
            // request count carries over.
            before = new Dictionary<string, string> { ["android"] = before["android"] };
        }
        // Reports each value that is new or differs, but not keys that disappeared. Then come the
        // requests past the old count: going from 2 to 3 adds one "android:" entry.
        IEnumerable<string> changed = after.Where(a => a.Key != "android" && (!before.TryGetValue(a.Key, out string old) || old != a.Value)).Select(a => a.Value)
            .Concat(Host.Requests.Skip(int.Parse(before["android"])).Select(r => "android:" + r));
        return changed.Any() ? string.Join(" ", changed) : "no change";
    }
}
