// The host program: it does the engine's part and no more. It starts the game from the object that
// carries Director, then reads a player's actions from standard input, one a line:
//   click NAME MESSAGE [ITEM]   send MESSAGE to the active object NAME in the top popup, the overlay
//                               or the scene; with ITEM, pass a button (tk2dUIItem) named ITEM
//   key escape | wait SECONDS | pause | resume | net off | net on
//   shoot X Y                   in the play scene, aim at the cell (X, Y) and shoot, as the finger does
// One frame runs after each action; then it prints what the game shows. When the input ends, it
// saves PlayerPrefs, as the engine does when the app quits.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        new GameObject("Director").AddComponent<Director>();
        Engine.RunFrame();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Act(words);
            Engine.RunFrame();
            Print();
        }
        PlayerPrefs.Save();
    }

    private static void Act(string[] words)
    {
        switch (words[0])
        {
            case "click":
                GameObject target = Screens().Select(root => Find(root, words[1])).FirstOrDefault(go => go != null);
                if (target == null)
                {
                    Console.WriteLine("no active " + words[1]);
                    return;
                }
                tk2dUIItem item = words.Length > 3 ? new GameObject(words[3]).AddComponent<tk2dUIItem>() : null;
                target.SendMessage(words[2], item);
                break;
            case "shoot":
                PlaySceneHandler play = Scene.CurrentScene().GetComponent<PlaySceneHandler>();
                if (play == null)
                {
                    Console.WriteLine("no play scene");
                    return;
                }
                play.puzzleCtrl.Aim(new Point(int.Parse(words[1]), int.Parse(words[2])));
                play.puzzleCtrl.Shoot();
                break;
            case "key":
                // The key reads as down during the frame that follows the press.
                Engine.PressKey(KeyCode.Escape);
                Engine.RunFrame();
                break;
            case "wait":
                Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            case "net":
                Engine.SetReachability(words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork);
                break;
            default:
                Console.WriteLine("unknown action " + words[0]);
                break;
        }
    }

    /// <summary>The open screens, the top one first: popups, the overlay, the scene.</summary>
    private static GameObject[] Screens()
    {
        return Scene.OpenPopups.Concat(new[] { Scene.Overlay, Scene.CurrentScene() }).Where(go => go != null).ToArray();
    }

    private static GameObject Find(GameObject root, string name)
    {
        return root.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(go => go.name == name);
    }

    private static void Print()
    {
        GameObject scene = Scene.CurrentScene();
        Console.WriteLine("scene: " + (scene == null ? "-" : scene.name));
        if (Scene.Overlay != null)
        {
            Console.WriteLine("overlay: " + Scene.Overlay.name);
        }
        if (Scene.IsPopupOpen())
        {
            Console.WriteLine("popups: " + string.Join(", ", Scene.OpenPopups.Select(go => go.name)));
        }
        if (Scene.IsLocked)
        {
            Console.WriteLine("locked: " + Scene.LockMessage);
        }
        GameObject top = Screens().FirstOrDefault();
        if (top != null)
        {
            foreach (TextMeshPro text in top.GetComponentsInChildren<TextMeshPro>().Where(t => !string.IsNullOrEmpty(t.text)))
            {
                Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " "));
            }
        }
    }
}
