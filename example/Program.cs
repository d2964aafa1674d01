/*
 * Drives the built scene from standard input. Main seeds Unity's random generator when asked,
 * builds the scene, steps one frame and prints the first screen, then passes each input line to
 * run. It stops when quit is entered or input ends. run turns commands into Host calls that
 * advance fixed 1/30 s frames, inject touches or click UI elements. show and board turn the live
 * objects into a text dump: visible texts, clickable names, the playing music and, during play,
 * the board grid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using GameDeclare;

/// <summary>
/// The host's part: builds the scene, reads one command a line and answers it.
/// Commands: wait SECONDS, swipe up|down|left|right, tap, click NAME, show, quit.
/// </summary>
public class Shell
{
    public const float FrameSec = 1f / 30f;
    /// <summary>
    /// All touches start from this fixed screen point, and swipes end 100 pixels away from it.
    /// </summary>
    private static readonly Vector2 sm_touchAt = new Vector2(640, 360);

    public static void Main(string[] args)
    {
        int seedAt = Array.IndexOf(args, "--seed");
        // --seed takes effect only when a value follows it; int.Parse throws if that value is not
        // an integer.
        if (seedAt >= 0 && seedAt + 1 < args.Length)
        {
            UnityEngine.Random.InitState(int.Parse(args[seedAt + 1]));
        }
        GameScene.Build();
        Shell shell = new Shell();
        // One frame is stepped first, so the opening show reports the scene after a step has run.
        Host.Step(FrameSec);
        Console.WriteLine(shell.run("show"));
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string answer = shell.run(line);
            // A null answer means quit has already run, so nothing more is printed. If input ends
            // first, quit is sent at the end.
            if (answer == null)
            {
                return;
            }
            Console.WriteLine(answer);
        }
        shell.run("quit");
    }

    /// <summary>Runs one command and gives its answer; null once it has quit.</summary>
    public string run(string line)
    {
        // Splits into at most two parts, the command and everything after it. "click Shop Back"
        // gives the argument "Shop Back", and the argument is trimmed again to drop any leading
        // spaces.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words.Length > 0 ? words[0] : "")
        {
            case "wait":
                float sec = float.Parse(arg, CultureInfo.InvariantCulture);
                // The frame count is sec / FrameSec rounded: wait 1 steps 30 frames, and wait 0.01
                // gives 0.3, which rounds to no frames. float.Parse throws on a non-number.
                for (int i = 0; i < Math.Round(sec / FrameSec); i++)
                {
                    Host.Step(FrameSec);
                }
                return "waited " + arg + " s";
            case "swipe":
                // For example, left ends at (540, 360).
                Vector2 to = sm_touchAt + dirOf(arg) * 100;
                touch(sm_touchAt, to);
                return "swiped " + arg;
            case "tap":
                touch(sm_touchAt, sm_touchAt);
                return "tapped";
            case "click":
                return click(arg);
            case "show":
                return show();
            case "quit":
                Host.Quit();
                return null;
            case "":
                return "";
            default:
                return "unknown command: " + line;
        }
    }

    private static Vector2 dirOf(string dir)
    {
        // Any other word, an empty one included, counts as right.
        switch (dir)
        {
            case "up": return new Vector2(0, 1);
            case "down": return new Vector2(0, -1);
            case "left": return new Vector2(-1, 0);
            default: return new Vector2(1, 0);
        }
    }

    /// <summary>One finger down in one frame and up in the next.</summary>
    private static void touch(Vector2 from, Vector2 to)
    {
        // A touch takes two frames: it begins in one and ends in the next.
        Host.Touch(TouchPhase.Began, from);
        Host.Step(FrameSec);
        Host.Touch(TouchPhase.Ended, to);
        Host.Step(FrameSec);
    }

    /// <summary>
    /// Collects every active and enabled Button or Toggle, in the order Host.Objects lists them.
    /// </summary>
    private static List<Behaviour> clickables()
    {
        List<Behaviour> res = new List<Behaviour>();
        foreach (GameObject go in Host.Objects)
        {
            foreach (Behaviour b in go.GetComponents<Behaviour>())
            {
                if ((b is Button || b is Toggle) && b.isActiveAndEnabled)
                {
                    res.Add(b);
                }
            }
        }
        return res;
    }

    private static string click(string name)
    {
        foreach (Behaviour b in clickables())
        {
            // If several share the name, each is tried in turn until Host.Click accepts one.
            if (b.name == name && Host.Click(b))
            {
                return "clicked " + name;
            }
        }
        return "no active button or toggle named " + name;
    }

    private static string show()
    {
        StringBuilder sb = new StringBuilder("== screen ==\n");
        foreach (GameObject go in Host.Objects)
        {
            TextMesh floating = go.GetComponent<TextMesh>();
            // A TextMesh is listed only when its object is an active root, which covers spawned
            // floating texts but not ones nested under a parent.
            if (floating != null && go.transform.parent == null && go.activeInHierarchy)
            {
                sb.Append("  floating: ").Append(floating.text).Append(" at ").Append(go.transform.position).Append('\n');
            }
            Text t = go.GetComponent<Text>();
            if (t == null || !t.isActiveAndEnabled)
            {
                continue;
            }
            // Newlines are written as \n so each Text stays on one output line. A position is
            // added only when it is not zero.
            sb.Append("  ").Append(go.name).Append(": ").Append(t.text.Replace("\n", "\\n"));
            if (go.GetComponent<BaseMeshEffect>() != null)
            {
                sb.Append("  (glyph x: ").Append(string.Join(" ", Array.ConvertAll(t.BuildGlyphLefts(), x => x.ToString(CultureInfo.InvariantCulture)))).Append(")");
            }
            if (go.transform.localPosition != Vector3.zero)
            {
                sb.Append("  at ").Append(go.transform.localPosition);
            }
            sb.Append('\n');
        }
        // Toggles get [on] or [off] after their name; buttons show their name alone.
        List<string> names = clickables().ConvertAll(b => b is Toggle ? b.name + (((Toggle)b).isOn ? "[on]" : "[off]") : b.name);
        sb.Append("click: ").Append(string.Join(", ", names)).Append('\n');
        AudioSource music = AudioMng.Instance.m_mainAudioSource;
        sb.Append("music: ").Append(music.isPlaying ? music.clip.name : "none").Append('\n');
        // The board is printed only while the play panel's script is active and enabled.
        if (PlayGameUI.Instance != null && PlayGameUI.Instance.isActiveAndEnabled)
        {
            sb.Append(board());
        }
        return sb.ToString().TrimEnd('\n');
    }

    /// <summary>
    /// The board, top row first: '.' empty, H the head, numbers the snake's body, [n] a block,
    /// pickups by kind (+score +time $coin =same !invincible), _ a gap closing.
    /// </summary>
    private static string board()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("game: ").Append(GameGlobal.GetGameModle()).Append(", ").Append(GameGlobal.GetCurrentGameState()).Append('\n');
        Dictionary<string, string> drawn = new Dictionary<string, string>();
        int flashingBody = 0;
        // Visible body sprites are keyed by their world position rounded to whole units, as "x,y".
        // Every body, hidden or not, counts toward the IsWudi total.
        foreach (SnakeEffectBody body in UnityEngine.Object.FindObjectsOfType<SnakeEffectBody>())
        {
            flashingBody += body.m_animator.GetBool("IsWudi") ? 1 : 0;
            if (body.m_spriteRender.enabled)
            {
                drawn[Math.Round(body.transform.position.x) + "," + Math.Round(body.transform.position.y)] = body.m_spriteRender.sprite.name;
            }
        }
        int flashing = 0;
        GameMap map = GameMap.Instance;
        // Rows run from the top, y = hc - 1, down to 0, because y grows upward on the board.
        for (int y = map.att_hc - 1; y >= 0; y--)
        {
            for (int x = 0; x < map.att_wc; x++)
            {
                GameGrid grid = map.getGridByIndexPos(x, y);
                flashing += grid.m_animator.GetBool("IsWudi") ? 1 : 0;
                string cell = cellText(grid);
                if (cell == "H")
                {
                    // The head's sprite name is looked up by the cell's centre and inserted at the
                    // very start, so the head line comes before the game line.
                    drawn.TryGetValue(grid.getCenterPos().x + "," + grid.getCenterPos().y, out string head);
                    sb.Insert(0, "head: " + head + "\n");
                }
                // Each cell is padded to six characters, so "[16]" becomes "  [16]" and the
                // columns line up.
                sb.Append(cell.PadLeft(6));
            }
            sb.Append('\n');
        }
        if (flashing > 0)
        {
            sb.Append("flashing cells: ").Append(flashing).Append('\n');
        }
        if (flashingBody > 0)
        {
            sb.Append("flashing body: ").Append(flashingBody).Append('\n');
        }
        CECoolShow cool = PlayGameUI.Instance.m_coolShow;
        if (cool.isActiveAndEnabled)
        {
            sb.Append("cool: ").Append(cool.m_showImg.sprite.name).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>
    /// The first item on the cell with one of the listed types decides the text. Without one, the
    /// grid type decides: H for the head, _ for e_BodyNone, the type's number when it is above
    /// zero, otherwise a dot.
    /// </summary>
    private static string cellText(GameGrid grid)
    {
        foreach (ItemBase item in grid.getItemList())
        {
            switch (item.getItemType())
            {
                case EItemType.e_block: return "[" + (int)((Block)item).getBlockGrade() + "]";
                case EItemType.e_addScore: return "+" + item.GetComponent<AddScore>().getScore();
                case EItemType.e_addTime: return "+" + item.GetComponent<AddTime>().getTime() + "s";
                case EItemType.e_coin: return "$";
                case EItemType.e_sameNum: return "=";
                case EItemType.e_invincible: return "!";
            }
        }
        EGridType type = grid.getGridType();
        if (type == EGridType.e_Head)
        {
            return "H";
        }
        if (type == EGridType.e_BodyNone)
        {
            return "_";
        }
        return (int)type > 0 ? ((int)type).ToString() : ".";
    }
}
