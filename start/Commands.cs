/*
 * Turns typed lines into input for the running game. Run splits a line into words and dispatches
 * on the first. Click, tap and key each feed the engine one input and then advance one frame
 * through EngineHost.Frame, while wait runs the engine for a number of seconds. Click and Show use
 * the same test for what is on screen: an object counts only if it is active in the hierarchy and
 * its UIRect alpha is at least 0.001, and a faded object hides its whole subtree. On the play
 * scene, Show also draws the board from JewelSpawn.JewelList and CellScript.map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// What a person does to the running game: click a button by name, tap a point of the board, press
/// a key, wait, and show what is on screen.
/// </summary>
public static class Commands
{
    /// <summary>Runs one typed line; false when the line asks to quit.</summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so runs of spaces make no empty words: "tap  3   4" gives
        // tap, 3, 4.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // A blank line keeps the read loop going rather than quitting.
            return true;
        }
        // Only the command word is lowered, so the name given to click stays case-sensitive
        // against go.name.
        switch (words[0].ToLowerInvariant())
        {
            case "click":
                // The remaining words are joined back with single spaces, so a name with spaces
                // still matches: "click my  button" looks for "my button".
                Console.WriteLine(Click(string.Join(" ", words, 1, words.Length - 1)) ? "clicked" : "nothing to click by that name");
                break;
            case "tap":
                // A missing coordinate reads as 0, so a bare "tap" taps world point (0, 0).
                Tap(Number(words, 1), Number(words, 2));
                break;
            case "key":
                // With no argument, escape is pressed.
                Key(words.Length > 1 ? words[1] : "escape");
                break;
            case "wait":
                EngineHost.Run(Number(words, 1));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
            case "exit":
                return false;
            default:
                Console.WriteLine("commands: click NAME | tap X Y | key escape | wait SECONDS | show | quit");
                break;
        }
        return true;
    }

    static float Number(string[] words, int i)
    {
        // The invariant culture makes "0.5" parse the same under any locale. A word that is not a
        // number throws out of float.Parse.
        return words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : 0f;
    }

    /// <summary>
    /// Clicks the first clickable object of that name as NGUI does: the object's scripts get
    /// OnClick, and its UIButton runs its onClick with UIButton.current set. Runs one frame.
    /// </summary>
    public static bool Click(string name)
    {
        // The first match in scene order wins. Several screens hold a btn_Menu, but panels built
        // at alpha 0 prune their buttons from Visible, so only the faded-in screen's button can be
        // found.
        foreach (GameObject go in Visible())
        {
            if (go.name == name && Clickable(go))
            {
                go.SendMessage("OnClick");
                // One frame is run so the click's effects, such as tweens or a scene load, start
                // before the next command.
                EngineHost.Frame();
                return true;
            }
        }
        return false;
    }

    /// <summary>Presses the mouse on a point of the board, in world units, for one frame.</summary>
    public static void Tap(float x, float y)
    {
        // The main camera maps the world point to the screen. A jewel of cell (x, y) stands at
        // world (x, y), so "tap 3 4" presses that jewel.
        Input.Tap(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
        EngineHost.Frame();
    }

    public static void Key(string key)
    {
        // Only escape is recognised; any other word presses KeyCode.None.
        Input.PressKey(key.ToLowerInvariant() == "escape" ? KeyCode.Escape : KeyCode.None);
        EngineHost.Frame();
    }

    static bool Clickable(GameObject go)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            // A disabled UIButton makes nothing clickable by itself, but another script on the
            // same object that has OnClick still does.
            if (mb is UIButton button ? button.enabled : EngineHost.Has(mb, "OnClick"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Active objects that are not faded out, in scene order.</summary>
    static List<GameObject> Visible()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (GameObject root in EngineHost.Roots)
        {
            Collect(root, list);
        }
        return list;
    }

    static void Collect(GameObject go, List<GameObject> list)
    {
        // Returning here skips the children too, so a button under a panel at alpha 0 is never
        // listed, even if its own alpha is 1.
        if (!go.activeInHierarchy || Alpha(go) < 0.001f)
        {
            return;
        }
        list.Add(go);
        foreach (Transform child in go.transform)
        {
            Collect(child.gameObject, list);
        }
    }

    static float Alpha(GameObject go)
    {
        UIRect rect = go.GetComponent<UIRect>();
        // An object without a UIRect counts as fully opaque.
        return rect != null ? rect.alpha : 1f;
    }

    /// <summary>Each active object with what it shows; a faded-out one is shown without its children.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene " + EngineHost.CurrentScene);
        foreach (GameObject root in EngineHost.Roots)
        {
            Show(root, 0, sb);
        }
        if (EngineHost.CurrentScene == ObjectTag.PLAY)
        {
            Board(sb);
        }
        return sb.ToString();
    }

    /// <summary>The board in place of its objects: jewel types by row, the top row first.</summary>
    static void Board(StringBuilder sb)
    {
        sb.Append("board (tap X Y; # cell effect, b bomb, - row blast, | column blast, * rainbow, > selected)\n ");
        // Each column number takes four characters, lining up with the four characters each cell
        // prints.
        for (int x = 0; x < 7; x++) sb.Append("  ").Append(x).Append(' ');
        string hint = string.Empty;
        // Rows run from y = 8 down to 0, so higher cells print first, as they stand on screen.
        for (int y = 8; y >= 0; y--)
        {
            sb.Append('\n').Append(y);
            for (int x = 0; x < 7; x++)
            {
                GameObject go = JewelSpawn.JewelList[x, y];
                Jewel j = go != null ? go.GetComponent<Jewel>() : null;
                // A cell effect (map value above 10) hides the jewel's mark. PowerUp 1 to 3
                // indexes " b-|", so 1 prints b, 2 prints - and 3 prints |. Every other PowerUp
                // prints a space.
                char mark = CellScript.map[x, y] > 10 ? '#' : j != null && j.PowerUp > 0 && j.PowerUp < 4 ? " b-|"[j.PowerUp] : ' ';
                // Each cell prints a space, '>' where a selection border sits, the type digit ('*'
                // for type 9, '.' for no jewel), then the mark. A selected bomb of type 2 prints "
                // >2b".
                sb.Append(' ').Append(CellScript.Border(new Vector2(x, y)) != null ? '>' : ' ').Append(j == null ? '.' : j.type == 9 ? '*' : (char)('0' + j.type)).Append(mark);
                // A jewel whose Render animator has state 101 is listed as the hint.
                if (j != null && go.transform.Find("Render").GetComponent<Animator>().GetInteger("state") == 101) hint += " " + x + "," + y;
            }
        }
        // The leading newline ends the last board row; the hint line is added only when some jewel
        // blinks.
        sb.AppendLine(hint.Length > 0 ? "\nhint (blinking):" + hint : string.Empty);
    }

    static void Show(GameObject go, int depth, StringBuilder sb)
    {
        // The Board object is left out of the tree because Board prints it as a grid.
        if (!go.activeInHierarchy || go.name == "Board")
        {
            return;
        }
        sb.Append(' ', depth * 2).Append(go.name);
        UILabel label = go.GetComponent<UILabel>();
        if (label != null)
        {
            // Newlines are escaped so each object stays on one output line.
            sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            if (label.color != Color.white) sb.Append(" color=").Append(label.color);
        }
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            sb.Append(" sprite=").Append(sprite.spriteName);
            if (sprite.fillAmount < 1f) sb.Append(" fill=").Append(sprite.fillAmount.ToString("0.##"));
        }
        UI2DSprite picture = go.GetComponent<UI2DSprite>();
        if (picture != null)
        {
            sb.Append(" picture=").Append(picture.sprite2D != null ? picture.sprite2D.name : "none");
        }
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null)
        {
            sb.Append(" value=").Append(slider.value.ToString("0.##"));
        }
        float alpha = Alpha(go);
        if (alpha < 1f) sb.Append(" alpha=").Append(alpha.ToString("0.##"));
        if (go.transform.localPosition != Vector3.zero) sb.Append(" at ").Append(go.transform.localPosition);
        Animator animator = go.GetComponent<Animator>();
        if (animator != null) sb.Append(" state=").Append(animator.GetInteger("state"));
        // Uses the same alpha threshold and Clickable test as Click, so [click] marks exactly what
        // Click can reach.
        if (alpha >= 0.001f && Clickable(go)) sb.Append(" [click]");
        if (alpha < 0.001f)
        {
            // A faded object is printed without its children, and "(hidden)" says some were left
            // out.
            sb.AppendLine(go.transform.childCount > 0 ? " (hidden)" : string.Empty);
            return;
        }
        sb.AppendLine();
        foreach (Transform child in go.transform)
        {
            Show(child.gameObject, depth + 1, sb);
        }
    }
}
