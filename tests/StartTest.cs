using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The start, as Host.exe does it: the splash fades out, then scene "main" is loaded.
/// The engine is one static state, so tests that drive it share the "Engine" collection (never run in parallel).
/// </summary>
[Collection("Engine")]
public class StartTest
{
    [Fact]
    public void SplashFadesThenMainLoads()
    {
        HostSession session = new HostSession();
        session.Start(Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N")), 1);
        Assert.Equal("splash", EngineHost.SceneName);
        Image splash = HostSession.Find("Canvas/Splash").GetComponent<Image>();

        session.Run("wait 1");

        Assert.Equal(0f, splash.color.a);
        Assert.Equal("main", EngineHost.SceneName);
        Assert.NotNull(HostSession.Find("TitleScreen"));
        Assert.Null(HostSession.Find("Canvas/Splash"));
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors.ToArray()));
    }
}
