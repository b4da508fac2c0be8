using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// The first commit's developer test components, each run as a scene of its own; most of them tell their result in
/// the log.
/// </summary>
[Collection("Engine")]
public class TestScenesTest
{
    private readonly string data = Path.Combine(Path.GetTempPath(), "test-scene-" + Guid.NewGuid().ToString("N"));

    /// <summary>Starts the game, loads the scene and runs the commands; returns the game's log meanwhile.</summary>
    private string Play(string scene, params string[] commands)
    {
        TextWriter console = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            HostSession session = new HostSession();
            session.Start(data, 1);
            Assert.Equal("", session.Run("scene " + scene));
            foreach (string command in commands)
            {
                session.Run(command);
            }
        }
        finally
        {
            Console.SetError(console);
        }
        return log.ToString();
    }

    private static int Count(string log, string pattern)
    {
        return Regex.Matches(log, pattern).Count;
    }

    [Fact]
    public void SQLiteTryInsertsIntoItsDatabase()
    {
        string log = Play("TestSQLite", "frames 5");
        Assert.Contains("ID=4  Name=blah", log);
    }

    [Fact]
    public void ConnectionTryReadsTheShippedDatabases()
    {
        string log = Play("TestConnectionDB", "frames 2", "click Canvas/AddInfo", "click Canvas/connection", "click Canvas/GetPrice", "frames 1");
        Assert.Contains("GetPrice: 10", log);
    }

    [Fact]
    public void MarketTriesLogTheSimulatedDays()
    {
        // A released A key (the stand-in releases it on the next press) asks for the next day.
        string log = Play("TestMarketSimulator", "frames 5", "key A", "frames 3", "key A", "frames 3");
        Assert.Equal(96, Count(log, @"bo 1920-01-01 \d\d:\d\d:00 closing price"));
        Assert.Equal(96, Count(log, @"bo 1920-01-02 \d\d:\d\d:00 closing price"));
        Assert.Empty(EngineHost.Errors);

        log = Play("TestCandleStick", "frames 5");
        foreach (Match candle in Regex.Matches(log, @"Candle \d+: opening ([\d.]+), closing ([\d.]+), max ([\d.]+), min ([\d.]+)"))
        {
            float open = float.Parse(candle.Groups[1].Value), close = float.Parse(candle.Groups[2].Value);
            Assert.Equal(Math.Max(open, close), float.Parse(candle.Groups[3].Value));
            Assert.Equal(Math.Min(open, close), float.Parse(candle.Groups[4].Value));
        }
        Assert.Equal(96, Count(log, @"Candle \d+:"));

        // The same day asked for step by step and in one request gives the same prices.
        log = Play("TestMultipleDayPriceRequest", "wait 8");
        MatchCollection pairs = Regex.Matches(log, @"closing price ([\d.]+), on the first day ([\d.]+)");
        Assert.Equal(96, pairs.Count);
        foreach (Match pair in pairs)
        {
            Assert.Equal(pair.Groups[1].Value, pair.Groups[2].Value);
        }
    }

    [Fact]
    public void FormatTriesSerializeParseAndSplit()
    {
        Play("TestSerialization", "frames 3");
        Assert.True(File.Exists(Path.Combine(data, "test2.dat")));
        Assert.Contains("missions", Play("TestMiniJSON", "frames 3"));
        string split = Play("TestStringSplit", "frames 3");
        Assert.Equal(new[] { "1", "2", "2", "2", "3" }, Regex.Matches(split, @"Array length: (\d+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray());
    }
}
