using System;
using System.IO;
using System.Reflection;
using dk.Taltalio.Welteza.DB;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the game as Host.exe does, on a data folder of the test's own: starts, runs typed commands, plays on to a time.
/// </summary>
public abstract class GamePlay
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected HostSession session;

    /// <summary>Set by a test of the tutorial itself: its player starts with no profile at all.</summary>
    protected bool playsTheTutorial;

    /// <summary>
    /// Starts the game on the data folder (the test's own unless given), with the backend store if given, and waits
    /// until the title screen offers its start buttons. A first start finds a new player's profile that has come
    /// through the tutorial (unless the test plays it).
    /// </summary>
    protected void Start(string dataDir = null, string backend = null)
    {
        dataDir = dataDir ?? data;
        if (!playsTheTutorial && !Directory.Exists(dataDir))
        {
            HasDoneTheTutorial(dataDir);
        }
        session = new HostSession();
        session.Start(dataDir, 1, backend);
        session.Run("wait 1.5");
    }

    /// <summary>Starts, leaves the title screen and plays on to the market open at 08:00 (time then pauses).</summary>
    protected void PlayToTheOpen()
    {
        Start();
        Run("click TitleScreen/Wrapper/StartButton2", "wait 20");
    }

    /// <summary>From the open, trades (with no mission) until the customers leave at 11:30, then goes back to the office.</summary>
    protected void TradeUntilTheCustomersLeave()
    {
        Run("click UICanvas/TradeButton");
        PlayUntil(new DateTime(1920, 1, 1, 11, 30, 0));
        Run("click TradingCanvas/GotoOfficeWorld", "wait 2");
    }

    /// <summary>
    /// Saves, as the game saves it, a new player's profile whose tutorial is completed (its last step, IntroTutorial24,
    /// taken), so that the tutorial neither shows nor resets the profile.
    /// </summary>
    internal static void HasDoneTheTutorial(string dataDir)
    {
        EngineHost.PersistentDataPath = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(dataDir);
        UserDataVersion1 profile = new UserDataVersion1();
        profile.CompletedTutorialIDs.Add("IntroTutorial24");
        PersistentData.SaveFile(profile, "UserDataVersion1");
    }

    /// <summary>Runs frames until the game clock reaches the time.</summary>
    protected void PlayUntil(DateTime time)
    {
        for (int frame = 0; TimeController.Instance.CurrentGameWorldTime < time; frame++)
        {
            Assert.True(frame < 100000, "the clock stays at " + TimeController.Instance.CurrentGameWorldTime);
            session.Run("frames 1");
        }
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            string output = session.Run(command);
            Assert.True(output.Length == 0 || command.StartsWith("wait"), command + ": " + output);
        }
    }

    protected static UserDataVersion1 Data
    {
        get { return UserDataController.Instance.Data; }
    }

    protected static GameObject Find(string path)
    {
        return HostSession.Find(path);
    }

    /// <summary>The objects that a database change (a language switch) reloads now: the static event's listeners.</summary>
    protected static object[] DatabaseChangeListeners()
    {
        Delegate handlers = (Delegate)typeof(DBFactory).GetField("OnDatabaseChange", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return handlers == null ? new object[0] : Array.ConvertAll(handlers.GetInvocationList(), h => h.Target);
    }
}
