// The start: plays the part of Unity's player for the game's scripts, headless.
// It builds the scene the code finds (UI Root/Camera with a UICamera, Main Camera with Main), runs the frames,
// reads one command a line from standard input and prints what changed on the screen:
//   tap PATH | type PATH TEXT | back | wait SECONDS | pause | resume | show | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // UTF-8 output keeps non-ASCII label text readable in the printed screen lines.
        Console.OutputEncoding = Encoding.UTF8;
        GameObject uiRoot = new GameObject("UI Root");
        // NGUI's UIRoot scales itself so that the 960-pixel-high screen is 2 units high: the code's world moves count in those units
        uiRoot.transform.localScale = new Vector3(1f / 480f, 1f / 480f, 1f);
        // The names matter: Screen looks the camera up by the path "UI Root/Camera", so renaming
        // either object leaves the screen empty.
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = uiRoot.transform;
        uiCamera.AddComponent<UICamera>();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Main>();

        // One second of game time lets the startup scripts run before the first full screen is
        // printed.
        Run(1f);
        List<string> screen = Screen();
        Print(screen);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            // The split stops at three parts so the text of a type command keeps its spaces; its
            // path is only the word after "type". A line that is not blank has at least one part,
            // so parts[0] always exists.
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            switch (parts[0])
            {
                case "tap":
                    // The path is taken as the whole rest of the line, so "tap UI Root/Camera/Btn"
                    // looks up "UI Root/Camera/Btn" with its space intact.
                    GameObject target = parts.Length > 1 ? Find(line.Substring(4).Trim()) : null;
                    if (target == null)
                    {
                        Console.WriteLine("no such object");
                    }
                    else if (!UICamera.Tap(target))
                    {
                        Console.WriteLine("the tap does not reach it");
                    }
                    // Frames run even when the tap failed, so the diff below still shows any
                    // change over that half second.
                    Run(0.5f);
                    break;
                case "type":
                    GameObject input = parts.Length > 2 ? Find(parts[1]) : null;
                    UILabel label = input == null ? null : input.GetComponent<UILabel>();
                    if (label == null)
                    {
                        Console.WriteLine("no such label");
                    }
                    else
                    {
                        // The label's text is set directly; no key presses are simulated.
                        label.text = parts[2];
                    }
                    Run(0.1f);
                    break;
                case "back":
                    // Escape is held for a single frame and stands for the back button.
                    Input.PressForOneFrame(KeyCode.Escape);
                    Run(0.5f);
                    break;
                case "wait":
                    float seconds = 1f;
                    // With no argument the wait is one second; "wait 2.5" runs 2.5 seconds and
                    // "wait 1,000" runs 1000. An unparsable number falls through to the help text,
                    // which runs no frames.
                    if (parts.Length > 1 && !float.TryParse(parts[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out seconds))
                    {
                        goto default;
                    }
                    Run(seconds);
                    break;
                case "pause":
                    EngineLoop.SendApplicationPause(true);
                    Run(0.1f);
                    break;
                case "resume":
                    EngineLoop.SendApplicationPause(false);
                    Run(0.5f);
                    break;
                case "show":
                    // The full screen becomes the new baseline, and continue skips the diff and
                    // the quit check.
                    screen = Screen();
                    Print(screen);
                    continue;
                case "quit":
                    return 0;
                default:
                    // Unknown commands print help and skip the diff, so the baseline is unchanged.
                    Console.WriteLine("commands: tap PATH, type PATH TEXT, back, wait SECONDS, pause, resume, show, quit");
                    continue;
            }
            // Each command that ran frames is reported as changed lines against the previous
            // snapshot, which is then replaced.
            List<string> now = Screen();
            PrintChanges(screen, now);
            screen = now;
            // The quit flag is checked only after a command that ran frames.
            if (EngineLoop.QuitRequested)
            {
                Console.WriteLine("quit");
                return 0;
            }
        }
        return 0;
    }

    /// <summary>Runs frames for that many seconds of game time.</summary>
    private static void Run(float seconds)
    {
        EngineLoop.RunFor(seconds);
    }

    private static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    /// <summary>The screen as text: each active object under UI Root with its label text, sprite or texture.</summary>
    private static List<string> Screen()
    {
        List<string> lines = new List<string>();
        // Paths start below the camera, so a line reads like "Child/Grandchild"; if the camera is
        // missing, the screen is empty.
        GameObject root = GameObject.Find("UI Root/Camera");
        if (root != null)
        {
            foreach (Transform child in root.transform)
            {
                Describe(child, child.name, lines);
            }
        }
        return lines;
    }

    private static void Describe(Transform t, string path, List<string> lines)
    {
        // Returning here also skips every descendant, so children of an inactive object never
        // appear even when their own flag is set.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
        {
            // Newlines are escaped so each object stays on one line, which the line-by-line diff
            // relies on.
            sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        }
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
        {
            sb.Append(" [").Append(sprite.spriteName).Append(']');
        }
        UITexture texture = t.GetComponent<UITexture>();
        if (texture != null && texture.enabled && texture.mainTexture != null)
        {
            sb.Append(" [texture ").Append(texture.mainTexture.name).Append(']');
        }
        // An object with nothing visible adds no line, but its children are still described.
        if (sb.Length > 0)
        {
            lines.Add(path + sb);
        }
        foreach (Transform child in t)
        {
            Describe(child, path + "/" + child.name, lines);
        }
    }

    private static void Print(List<string> screen)
    {
        foreach (string s in screen)
        {
            Console.WriteLine("  " + s);
        }
    }

    private static void PrintChanges(List<string> before, List<string> after)
    {
        // Lines are compared as sets: removals print first, then additions. A label changing from
        // "0" to "10" shows as a "-" line with "0" followed by a "+" line with "10"; repeated
        // identical lines count once.
        HashSet<string> old = new HashSet<string>(before);
        HashSet<string> now = new HashSet<string>(after);
        foreach (string s in before)
        {
            if (!now.Contains(s))
            {
                Console.WriteLine("- " + s);
            }
        }
        foreach (string s in after)
        {
            if (!old.Contains(s))
            {
                Console.WriteLine("+ " + s);
            }
        }
    }
}
