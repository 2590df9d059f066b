using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helper: a clean engine and game state, the save in a fresh folder, Layout registered.
/// </summary>
public static class Play
{
    public static string SaveFile
    {
        get { return Application.persistentDataPath + "\\papertribe"; }
    }

    public static void Reset()
    {
        Host.Reset();
        TapDB.user = null;
        TapDB.name = null;
        TapDB.level = 0;
        GameManager.data = new PlayerData();
        GameManager.msgCache = new List<MessageData>();
        GameManager.BattleOverBridgeData = null;
        GameManager.enemyBridgeData = null;
        GameManager.meBridgeData = null;
        GameManager.bridgeData = "测试";
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tribe-tests", Guid.NewGuid().ToString("N"), "data");
        Layout.Register();
    }

    /// <summary>
    /// Loads the main scene as the start does; a new game unless a save is there.
    /// </summary>
    public static void Start()
    {
        SceneManager.LoadScene("main");
        Host.Frame();
    }

    public static void NewGame()
    {
        Reset();
        Start();
    }

    /// <summary>
    /// A new game with the opening story and pops closed.
    /// </summary>
    public static void Ready()
    {
        NewGame();
        while (Host.Find("okBtn") != null)
        {
            Click("okBtn");
        }
        Click("exitBtn");
    }

    public static void Click(string target)
    {
        Host.Click(target);
        Host.Frame();
    }

    public static string Text(string name)
    {
        return Host.Find(name).GetComponent<Text>().text;
    }

    public static bool Shown(string name)
    {
        return Host.Find(name) != null;
    }
}
