/*
 * Harmony postfixes on the player agent watch the local player's alive flag inside a level. A
 * false result asks Plugin to open the download page, while a true result or a fresh Setup clears
 * Plugin's once-per-down flag so the next down can fire again.
 */
using HarmonyLib;
using Player;
using Agents;

namespace GTFOyuanshenmod
{
    [HarmonyPatch(typeof(PlayerAgent))]
    public static class PlayerAgentPatch
    {
        [HarmonyPatch("Setup")]
        [HarmonyPostfix]
        public static void SetupPostfix(PlayerAgent __instance)
        {
            // Only the locally owned agent counts, so other players' agents never trigger or reset
            // anything.
            if (__instance == null || !__instance.IsLocallyOwned) return;
            Plugin.ResetDownState();
        }

        [HarmonyPatch("get_Alive")]
        [HarmonyPostfix]
        public static void GetAlivePostfix(PlayerAgent __instance, ref bool __result)
        {
            if (__instance == null || !__instance.IsLocallyOwned) return;
            
            eGameStateName currentState = GameStateManager.CurrentStateName;

            // 兼容所有大地图及 InLevel(10) 场景
            if (currentState != eGameStateName.InLevel)
            {
                return;
            }

            // The getter can be read many times while the player stays down; Plugin's flag turns
            // those repeats into one launch.
            if (__result == false)
            {
                Plugin.TriggerGenshinDownload();
            }
            else
            {
                Plugin.ResetDownState();
            }
        }
    }
}
