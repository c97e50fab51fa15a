// Stand-in for the game's types that the plugin uses; the host sets the state and the players.
namespace Agents
{
    public class Agent { }
}

namespace Player
{
    public class PlayerAgent : Agents.Agent
    {
        public bool IsLocallyOwned { get; set; }
        public bool Alive { get; set; }
        public void Setup() { }
    }
}

public enum eGameStateName { Lobby, InLevel = 10 }

public static class GameStateManager
{
    public static eGameStateName CurrentStateName { get; set; }
}
