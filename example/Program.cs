// Does the host's part: creates the plugin and calls Load() as BepInEx would, then plays the given events,
// reading Alive of both players over a few frames as the game does.
using System;
using Player;

new GTFOyuanshenmod.Plugin().Load();
var local = new PlayerAgent { IsLocallyOwned = true, Alive = true };
var other = new PlayerAgent { Alive = true };
foreach (var e in args)
{
    if (Enum.TryParse(e, out eGameStateName state)) GameStateManager.CurrentStateName = state;
    else if (e == "setup") local.Setup();
    else if (e is "down" or "up") local.Alive = e == "up";
    else if (e is "other-down" or "other-up") other.Alive = e == "other-up";
    for (int frame = 0; frame < 2; frame++) _ = local.Alive | other.Alive;
    Console.WriteLine($"{e}: local alive {local.Alive}, other alive {other.Alive}");
}
