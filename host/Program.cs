// The host example: does Unity's part (starts the boot object, runs frames at 1/30 s) and the
// player's (typed commands). Commands, one a line, from FILE or stdin:
//   click PATH                 press the Button at PATH in an open UI (or a unique node name)
//   swipe X1 Y1 X2 Y2          slap at world point 1 and drag to world point 2, then lift
//   wait SECONDS               run frames
//   seed N                     seed Random
//   screen                     print the open UIs, the battle cards and the score
//   quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GestureModel;
using LitFramework;
using LitFramework.HotFix;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float FRAME = 1f / 30f;

    public static void Main(string[] args)
    {
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        new GameObject("GameLauncher").AddComponent<GameLauncher>();
        Run(2);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "click":
                    Click(string.Join(" ", words.Skip(1)));
                    Run(1);
                    break;
                case "swipe":
                    var p = words.Skip(1).Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                    Swipe(new Vector3(p[0], p[1], 0), new Vector3(p[2], p[3], 0));
                    break;
                case "wait":
                    Run((int)Math.Round(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture) / FRAME));
                    break;
                case "seed":
                    UnityEngine.Random.InitState(int.Parse(words[1]));
                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Tick(FRAME);
        }
    }

    /// <summary>
    /// A tap: the Button at a path under an open UI, or the only node of that name in the top UI
    /// that has one.
    /// </summary>
    static void Click(string path)
    {
        Button button = null;
        foreach (var ui in UIManager.Instance.ShownUIs)
        {
            var node = ui.RootAniTrans.Find(path) ?? ui.RootTrans.Find(path);
            var matches = node != null ? new List<Transform> { node }
                : ui.RootTrans.GetComponentsInChildren<Transform>(true).Where(t => t.name == path && t.GetComponent<Button>() != null).ToList();
            if (matches.Count > 1)
            {
                Console.WriteLine("more than one node named " + path + " in " + ui.AssetsName);
                return;
            }
            if (matches.Count == 1)
            {
                button = matches[0].GetComponent<Button>();
                break;
            }
        }
        if (button == null)
        {
            Console.WriteLine("no button " + path + " on screen");
        }
        else if (!button.gameObject.activeInHierarchy)
        {
            Console.WriteLine(path + " is hidden");
        }
        else if (!button.enabled || !button.interactable)
        {
            Console.WriteLine(path + " is not interactable");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    /// <summary>
    /// Press at world point a, drag to b over a few frames, lift: through Input and the scene camera.
    /// </summary>
    static void Swipe(Vector3 a, Vector3 b)
    {
        var cam = Camera.main;
        if (cam == null)
        {
            Console.WriteLine("no scene camera");
            return;
        }
        const int steps = 6;
        for (int i = 0; i <= steps; i++)
        {
            Input.SetMouse(cam.WorldToScreenPoint(Vector3.Lerp(a, b, i / (float)steps)), true);
            Run(1);
        }
        Input.SetMouse(cam.WorldToScreenPoint(b), false);
        Run(1);
    }

    static void PrintScreen()
    {
        foreach (var ui in UIManager.Instance.ShownUIs)
        {
            Console.WriteLine("== " + ui.AssetsName);
            foreach (var node in ui.RootTrans.GetComponentsInChildren<Transform>())
            {
                var name = PathOf(node, ui.RootAniTrans, ui.RootTrans);
                var text = node.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    Console.WriteLine("  text   " + name + ": " + text.text.Replace("\n", " / "));
                }
                var image = node.GetComponent<Image>();
                if (image != null && image.enabled && image.sprite != null)
                {
                    Console.WriteLine("  sprite " + name + ": " + image.sprite.name);
                }
                var button = node.GetComponent<Button>();
                if (button != null)
                {
                    Console.WriteLine("  button " + name + (button.enabled && button.interactable ? "" : " (not interactable)"));
                }
            }
        }
        var cards = BattleYangHuaManager.Instance.BattleYangHuaList;
        if (cards.Count > 0)
        {
            Console.WriteLine("== battle");
            foreach (var card in cards)
            {
                var p = card.transform.position;
                var state = BattleYangHuaManager.Instance.LiveBattleYangHuaList.Contains(card) ? "alive"
                    : "won by " + (card.Killer == 0 ? "me" : "enemy");
                Console.WriteLine($"  {card.name} ({p.x:0.0}, {p.y:0.0}) {state}");
            }
            Console.WriteLine($"  score {UIBattleModel.Instance.MyScore} : {UIBattleModel.Instance.EnemeyScore}");
        }
    }

    static string PathOf(Transform node, Transform top, Transform root)
    {
        var parts = new List<string>();
        for (var t = node; t != null && t != top && t != root; t = t.parent)
        {
            parts.Insert(0, t.name);
        }
        return parts.Count == 0 ? node.name : string.Join("/", parts);
    }
}
