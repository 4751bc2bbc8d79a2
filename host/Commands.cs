/*
 * Reads one command line, acts on the running game as a player tap or a physics contact would,
 * then advances the engine. Run splits the line and lets Do pick a case by word and word count.
 * When no case matches, or a number fails to parse, it prints the usage text. Either way one frame
 * then runs. Hit, Land and Show read the board through BlockManager's lines, whose rows count from
 * 1 and whose positions are the same cell indexes that Show prints.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Turns typed commands into the player's taps and the physics engine's contacts; one frame runs
/// after each.
/// </summary>
public static class Commands
{
    const string Usage = "commands: press NAME | shoot X Y | hit ROW COL [N] | land | wait SECONDS | show | set internet on|off | set platform android|ios | load SCENE";

    public static void Run(string line)
    {
        // Runs of spaces give no empty words, so "hit  2 3" parses like "hit 2 3".
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // A blank line runs no frame at all.
            return;
        }
        try
        {
            // Do returns false when no case matches the word and its count, e.g. "hit 2" with the
            // column left out.
            if (!Do(words))
            {
                Console.WriteLine(Usage);
            }
        }
        catch (FormatException)
        {
            // int.Parse and float.Parse throw FormatException on a word such as "abc" before any
            // action is taken; the frame below still runs.
            Console.WriteLine(Usage);
        }
        // Every command, valid or not, is followed by one frame of Scenes.Frame seconds.
        Engine.RunFrame(Scenes.Frame);
        if (Engine.loadedFrame == Engine.frameCount)
        {
            // The new scene starts before the next command.
            Engine.RunFrame(Scenes.Frame);
        }
    }

    static bool Do(string[] words)
    {
        // Each case also checks the word count, so a command with the wrong number of words falls
        // through to false.
        switch (words[0])
        {
            case "press" when words.Length == 2:
                Press(words[1]);
                return true;
            case "shoot" when words.Length == 3:
                // Releasing the mouse at X, Y is the shot; the coordinates are world units parsed
                // by Number.
                Input.ReleaseMouse(new Vector3(Number(words[1]), Number(words[2]), 0));
                return true;
            case "hit" when words.Length == 3 || words.Length == 4:
                // N defaults to 1 when only ROW and COL are given.
                Hit(int.Parse(words[1]), int.Parse(words[2]), words.Length == 4 ? int.Parse(words[3]) : 1);
                return true;
            case "land" when words.Length == 1:
                Land();
                return true;
            case "wait" when words.Length == 2:
                // Frames are seconds divided by Scenes.Frame, rounded; the loop stops one short
                // because Run adds the last one. For "wait 1" that is 60 frames: 59 here and one
                // in Run. "wait 0" still gets Run's one.
                for (int i = (int)Math.Round(Number(words[1]) / Scenes.Frame); i > 1; i--)
                {
                    Engine.RunFrame(Scenes.Frame);
                }
                return true;
            case "show" when words.Length == 1:
                Show();
                return true;
            case "set" when words.Length == 3 && words[1] == "internet" && (words[2] == "on" || words[2] == "off"):
                // "on" means reachable by local area network, "off" means not reachable.
                Application.internetReachability = words[2] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                return true;
            case "set" when words.Length == 3 && words[1] == "platform" && (words[2] == "android" || words[2] == "ios"):
                Application.platform = words[2] == "android" ? RuntimePlatform.Android : RuntimePlatform.IPhonePlayer;
                return true;
            // An unknown scene name fails the guard and prints the usage.
            case "load" when words.Length == 2 && Engine.HasScene(words[1]):
                SceneManager.LoadScene(words[1]);
                return true;
        }
        return false;
    }

    static float Number(string word)
    {
        // Invariant culture, so "0.5" parses the same whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static T Find<T>() where T : Object
    {
        // Returns the first object found of type T, or null when there is none.
        return (T)Object.FindObjectOfType(typeof(T));
    }

    static void Press(string name)
    {
        // Matches on the GameObject's name; with duplicates, the first one found is pressed.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
        if (button == null)
        {
            Console.WriteLine("No visible button " + name);
        }
        else if (!button.interactable)
        {
            Console.WriteLine(name + " is not interactable");
        }
        else
        {
            // Invoking onClick runs the listeners that Scenes attached to the button, as a tap
            // would.
            button.onClick.Invoke();
        }
    }

    /// <summary>
    /// A ball strikes the block there, or passes the extra ball there.
    /// </summary>
    static void Hit(int row, int position, int times)
    {
        BlockManager board = Find<BlockManager>();
        // Rows count from 1, so row 1 is lines[0]. A row outside 1..lines.Count, or no board,
        // reports nothing there.
        GameObject target = board != null && row >= 1 && row <= board.lines.Count
            ? board.lines[row - 1].Find(item => BlockManager.GetPositionInLine(item) == position) : null;
        if (target == null)
        {
            Console.WriteLine("Nothing at row " + row + ", position " + position);
            return;
        }
        // The first ball found is passed as the striker; with no ball, null is sent.
        Ball ball = Object.FindObjectsOfType<Ball>().FirstOrDefault();
        // Stops early once the target is inactive: if it deactivates after the second contact,
        // "hit R C 5" sends only two.
        for (int i = 0; i < times && target.activeSelf; i++)
        {
            // Blocks take a collision; anything else on the board, the extra ball, takes a trigger
            // contact.
            if (target.GetComponent<Block>() != null)
            {
                target.SendMessage("OnCollisionEnter2D", new Collision2D(ball?.gameObject));
            }
            else
            {
                target.SendMessage("OnTriggerEnter2D", ball?.GetComponent<Collider2D>());
            }
        }
    }

    /// <summary>
    /// Every ball in play reaches the collector.
    /// </summary>
    static void Land()
    {
        BallCollector collector = Find<BallCollector>();
        // With no collector the loop gets an empty array. Otherwise it walks a ToArray copy, so
        // changes to activeBalls during the contacts don't disturb it.
        foreach (Ball ball in collector == null ? new Ball[0] : Find<BallList>().activeBalls.ToArray())
        {
            // Each ball lands as one collision with the collector.
            collector.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(ball.gameObject));
        }
    }

    static void Show()
    {
        Console.WriteLine("Scene " + Engine.sceneName + ", time scale " + Time.timeScale);
        BlockManager board = Find<BlockManager>();
        // Rows run to at least DEADLINE_ROW, so the deadline row prints even on a short board;
        // with 3 lines, rows 4 to 9 print as dots.
        for (int row = 1; board != null && row <= Math.Max(BlockManager.DEADLINE_ROW, board.lines.Count); row++)
        {
            string[] cells = Enumerable.Repeat(".", BlockManager.LINE_WIDTH).ToArray();
            foreach (GameObject item in row <= board.lines.Count ? board.lines[row - 1] : new List<GameObject>())
            {
                Block block = item.GetComponent<Block>();
                // A cell shows a block's point, "+" for an extra ball, or "." when empty; the cell
                // index is the position number that Hit takes.
                cells[BlockManager.GetPositionInLine(item)] = block != null ? block.point.ToString() : "+";
            }
            Console.WriteLine("Row " + row + ": " + string.Join(" ", cells) + (row == BlockManager.DEADLINE_ROW ? "  (deadline)" : ""));
        }
        if (board != null)
        {
            Ball ball = Object.FindObjectsOfType<Ball>().FirstOrDefault();
            // Speed is the first ball's velocity magnitude; the colour comes from the ball
            // prefab's renderer.
            Console.WriteLine("Balls in play: " + Find<BallList>().activeBalls.Count + (ball != null ? ", speed " + ball.GetComponent<Rigidbody2D>().velocity.magnitude : "")
                + ", ball colour " + Scenes.ballPrefab.GetComponent<SpriteRenderer>().color);
        }
        // Every object with a Transform is checked for text, a sprite, character parts and a
        // playing tween.
        foreach (GameObject go in Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
        {
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            SpineEdit character = go.GetComponent<SpineEdit>();
            DOTweenAnimation effect = go.GetComponent<DOTweenAnimation>();
            if (text != null)
            {
                Console.WriteLine(go.name + ": " + text.text);
            }
            if (image != null && image.sprite != null)
            {
                Console.WriteLine(go.name + ": [" + image.sprite.name + "]");
            }
            if (character != null)
            {
                // A character wears its active children, the part objects that Scenes.Character
                // makes.
                Console.WriteLine(go.name + " wears: " + string.Join(", ", Enumerable.Range(0, go.transform.childCount)
                    .Select(go.transform.GetChild).Where(part => part.gameObject.activeSelf).Select(part => part.gameObject.name)));
            }
            // Tweens on blocks are left out of this list.
            if (effect != null && effect.isPlaying && go.GetComponent<Block>() == null)
            {
                Console.WriteLine(go.name + ": playing");
            }
        }
        // Buttons that aren't interactable carry "(locked)", the same ones Press refuses.
        Console.WriteLine("Buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>()
            .Select(button => button.gameObject.name + (button.interactable ? "" : " (locked)"))));
    }
}
