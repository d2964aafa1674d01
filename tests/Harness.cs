using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using GameDeclare;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene afresh on the stand-in and drives it through the example's commands.
/// </summary>
public static class Harness
{
    public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");

    /// <summary>A first launch, or with keepPrefs a launch on what the last run saved.</summary>
    public static Shell Launch(bool keepPrefs = false, int seed = 7)
    {
        Host.Reset();
        foreach (Type t in typeof(GameGlobal).Assembly.GetTypes())
        {
            FieldInfo f = t.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
            if (f != null)
            {
                f.SetValue(null, null);
            }
        }
        GameGlobal.sm_onGameOver = null;
        GameGlobal.satt_coinMult = 0;
        GameGlobal.satt_islastContinueGame = false;
        GameGlobal.SetGameModle(EGameModle.e_endless);
        GameGlobal.SetGameState(EGameState.e_gaming);
        GameGlobal.SetSysLan(ELanguage.e_ch);
        PlayerPrefs.FilePath = PrefsFile;
        if (!keepPrefs && File.Exists(PrefsFile))
        {
            File.Delete(PrefsFile);
        }
        UnityEngine.Random.InitState(seed);
        GameScene.Build();
        Host.Step(Shell.FrameSec);
        return new Shell();
    }

    public static Shell Relaunch()
    {
        Host.Quit();
        return Launch(true);
    }

    public static string Run(this Shell shell, params string[] commands)
    {
        string last = null;
        foreach (string c in commands)
        {
            last = shell.run(c);
        }
        return last;
    }

    /// <summary>From the menu into a round of that mode, with the sign-in panel closed.</summary>
    public static Shell StartRound(string modeButton = "Endless")
    {
        Shell shell = Launch();
        shell.Run("click SignClose", "wait 0.5", "click " + modeButton, "wait 0.6");
        Assert.True(PlayGameUI.Instance.isActiveAndEnabled);
        return shell;
    }

    /// <summary>A round with the spawners stopped and the board cleared, for a set-up board.</summary>
    public static Shell QuietRound()
    {
        Shell shell = StartRound();
        GameItemMng.Instance.stopGenBlock();
        GameItemMng.Instance.stopGenOtherItem();
        GameItemMng.Instance.clearGenTask();
        GameItemMng.Instance.clearAllBlock();
        GameItemMng.Instance.clearAllOtherItem();
        Host.Step(Shell.FrameSec);
        return shell;
    }

    public static GameGrid Grid(int x, int y)
    {
        return GameMap.Instance.getGridByIndexPos(x, y);
    }

    /// <summary>A block of that grade and width with its bottom-left on (x, y), registered on its cells.</summary>
    public static Block PlaceBlock(EBlockGrade grade, int x, int y, int width = 1)
    {
        GameObject go = UnityEngine.Object.Instantiate(GameItemMng.Instance.getBlockTempByGrade(grade));
        go.transform.localScale = new Vector3(width, width, 1);
        go.transform.position = new Vector3(x + (width - 1) / 2f, y + (width - 1) / 2f, -0.5f);
        Block block = go.GetComponent<Block>();
        block.setBlockGrade(grade);
        Host.Step(Shell.FrameSec);
        return block;
    }

    public static T PlacePickup<T>(GameObject template, int x, int y) where T : Component
    {
        GameObject go = UnityEngine.Object.Instantiate(template);
        go.transform.position = new Vector3(x, y, -0.5f);
        Host.Step(Shell.FrameSec);
        return go.GetComponent<T>();
    }

    /// <summary>Steps frames until the condition holds, failing after maxSec of game time.</summary>
    public static void StepUntil(Func<bool> condition, float maxSec = 5f)
    {
        for (float t = 0; !condition(); t += Shell.FrameSec)
        {
            Assert.True(t < maxSec, "condition not reached in time");
            Host.Step(Shell.FrameSec);
        }
    }

    /// <summary>Steps until the head has taken one more step.</summary>
    public static void NextStep()
    {
        GameGrid head = HeadGrid();
        StepUntil(() => HeadGrid() != head || GameGlobal.GetCurrentGameState() == EGameState.e_gameOver, 1f);
    }

    public static GameGrid HeadGrid()
    {
        return SnakeIII.Instance.getSegmByID(0).getCurrentGrid();
    }

    /// <summary>The snake's values from the head: H, the numbers, _ for a gap.</summary>
    public static string Snake()
    {
        System.Collections.Generic.List<SnakeSegmentII> list = Field<System.Collections.Generic.List<SnakeSegmentII>>(SnakeIII.Instance, "m_snakeSegMList");
        return string.Join(",", list.ConvertAll(seg => seg.getSegMType() == EGridType.e_Head ? "H"
            : seg.getSegMType() == EGridType.e_BodyNone ? "_" : ((int)seg.getSegMType()).ToString()));
    }

    public static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    public static string TextOf(string objectName)
    {
        foreach (GameObject go in Host.Objects)
        {
            UnityEngine.UI.Text t = go.GetComponent<UnityEngine.UI.Text>();
            if (go.name == objectName && t != null && t.isActiveAndEnabled)
            {
                return t.text;
            }
        }
        return null;
    }

    public static bool IsActive(string objectName)
    {
        GameObject go = GameObject.Find(objectName);
        return go != null;
    }
}
