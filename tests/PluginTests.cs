/*
 * Runs the plugin under xUnit. Each test gets a new console capture, an in-level game state, a
 * freshly loaded plugin and a set-up local player. It then sets and reads Alive and counts the
 * Warning and Error lines in the captured output.
 */
using System;
using System.IO;
using GTFOyuanshenmod;
using HarmonyLib;
using Player;
using Xunit;

public class PluginTests : IDisposable
{
    private readonly StringWriter _log = new StringWriter();
    private readonly PlayerAgent _local = new PlayerAgent { IsLocallyOwned = true };

    public PluginTests()
    {
        // Redirect before Load, so that the Info line Load writes is captured too.
        Console.SetOut(_log);
        // Points PATH at the stubs folder four levels above the build output; the last test
        // empties PATH so that the browser cannot start.
        Environment.SetEnvironmentVariable("PATH", AppContext.BaseDirectory + "../../../../stubs");
        GameStateManager.CurrentStateName = eGameStateName.InLevel;
        new Plugin().Load();
        _local.Setup();
    }

    /// <summary>
    /// Removes the patches, so that the next test's Load patches once instead of stacking onto
    /// patches that are still in place.
    /// </summary>
    public void Dispose() => new Harmony(Plugin.PLUGIN_GUID).UnpatchAll(Plugin.PLUGIN_GUID);

    private static void Read(PlayerAgent agent, bool alive)
    {
        agent.Alive = alive;
        // Repeated reads stand for several frames, so one down must still give one result.
        for (int frame = 0; frame < 3; frame++) _ = agent.Alive;
    }

    /// <summary>
    /// Splitting on "[Level:" gives one more piece than there are matches; for example, two Warning
    /// lines give three pieces, so the count is 2.
    /// </summary>
    private int Count(string level) => _log.ToString().Split($"[{level}:").Length - 1;

    [Fact]
    public void Load_LogsAndPatchesAliveReads()
    {
        Assert.Equal(1, Count("Info"));
        Read(_local, false);
        Assert.Equal(1, Count("Warning"));
    }

    [Fact]
    public void Down_OpensBrowserOncePerDown()
    {
        Read(_local, false);
        Read(_local, false);
        Assert.Equal(1, Count("Warning"));
        Assert.Equal(0, Count("Error"));
    }

    [Fact]
    public void AliveReadAndSetup_Rearm()
    {
        Read(_local, false);
        Read(_local, true);
        Read(_local, false);
        _local.Setup();
        Read(_local, false);
        // First down warns; the alive read re-arms for the second; Setup re-arms for the third.
        Assert.Equal(3, Count("Warning"));
    }

    [Fact]
    public void OtherPlayersAndReadsOutsideLevel_NeitherTriggerNorRearm()
    {
        var other = new PlayerAgent();
        Read(other, false);
        GameStateManager.CurrentStateName = eGameStateName.Lobby;
        Read(_local, false);
        Assert.Equal(0, Count("Warning"));

        GameStateManager.CurrentStateName = eGameStateName.InLevel;
        Read(_local, false);
        Read(other, true);
        GameStateManager.CurrentStateName = eGameStateName.Lobby;
        Read(_local, true);
        GameStateManager.CurrentStateName = eGameStateName.InLevel;
        Read(_local, false);
        // Only the in-level down at 155 warns; the other player's read and the Lobby read do not
        // re-arm, so 160 stays silent.
        Assert.Equal(1, Count("Warning"));
    }

    [Fact]
    public void BrowserThatCannotStart_LogsErrorUntilRearmed()
    {
        Environment.SetEnvironmentVariable("PATH", "");
        Read(_local, false);
        Assert.Equal(1, Count("Error"));
        Read(_local, true);
        Read(_local, false);
        Assert.Equal(2, Count("Error"));
    }
}
