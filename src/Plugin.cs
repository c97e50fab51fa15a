/*
 * Registers with BepInEx for the game process and applies every Harmony patch in the assembly on
 * load. It offers two static calls to the patches: one opens a fixed web address in the default
 * browser at most once, and the other clears the shared flag that enforces this. Logging goes
 * through Instance, which stays null until Load runs.
 */
using BepInEx;
using BepInEx.Unity.IL2CPP;
using HarmonyLib;
using System;
using System.Diagnostics;

namespace GTFOyuanshenmod
{
    [BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
    [BepInProcess("GTFO.exe")]
    public class Plugin : BasePlugin
    {
        public const string PLUGIN_GUID = "com.gtfo.mod.genshindownloader";
        public const string PLUGIN_NAME = "GTFO Genshin Downloader";
        public const string PLUGIN_VERSION = "1.0.0";

        public const string GENSHIN_DOWNLOAD_URL = "https://ys-api.mihoyo.com/event/download_porter/link/ys_cn/official/pc_default";

        public static Plugin Instance;
        /// <summary>
        /// True from a trigger until ResetDownState clears it.
        /// </summary>
        private static bool _hasTriggeredThisDown = false;

        public override void Load()
        {
            Instance = this;
            Log.LogInfo($"[{PLUGIN_NAME}] 模组加载成功！玩家倒地将自动启动原神下载。");
            
            var harmony = new Harmony(PLUGIN_GUID);
            // PatchAll applies every HarmonyPatch class in this assembly, including the player
            // agent postfixes.
            harmony.PatchAll();
        }

        public static void TriggerGenshinDownload()
        {
            if (_hasTriggeredThisDown) return;
            // The flag is set before the launch, so a failed launch still counts for this down and
            // is not retried until reset.
            _hasTriggeredThisDown = true;

            Instance?.Log.LogWarning(">>> [GTFO紧急救护] 检测到玩家倒地！正在打开默认浏览器下载《原神》... <<<");

            try
            {
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = GENSHIN_DOWNLOAD_URL,
                    UseShellExecute = true
                };
                // With UseShellExecute the system opens the address with its default handler; the
                // returned Process, if any, is disposed at once because nothing waits on it.
                Process.Start(psi)?.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the patched getter still returns
                // normally.
                Instance?.Log.LogError($"无法调起浏览器: {ex.Message}");
            }
        }

        public static void ResetDownState()
        {
            _hasTriggeredThisDown = false;
        }
    }
}
