// Stand-in for the HFramework SDK: ads and analytics are logged, not served; the continue offer and
// the shop's item activation, which come from the SDK's own screens, each have a method that raises
// their event; saved prefs go to a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace HFramework.API
{
    public static class HApi
    {
        public static class Gameplay
        {
            public static event Action OnGameContinue;
            public static void StartGame() => Debug.Log("HApi: game started");
            public static void LoseGame() => Debug.Log("HApi: game lost");

            /// <summary>The player takes the continue offer.</summary>
            public static void Continue() => OnGameContinue?.Invoke();
        }

        public static class Economy
        {
            public static event Action<CustomizationID> OnCustomizationItemActivated;

            /// <summary>The shop activates an item.</summary>
            public static void ActivateItem(CustomizationID id) => OnCustomizationItemActivated?.Invoke(id);
        }
    }

    public struct CustomizationID
    {
    }

    public enum AdType
    {
        Banner
    }

    public class SdkMgr
    {
        public static readonly SdkMgr instance = new SdkMgr();
        public void ShowAd(AdType type) => Debug.Log("SDK: ad " + type);
    }
}

namespace HFramework.Utils.PlayerPrefs
{
    public static class HPlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "hplayerprefs.txt");

        private static Dictionary<string, string> Load() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Load().ContainsKey(key);

        public static bool GetBool(string key, bool defaultValue) =>
            Load().TryGetValue(key, out var value) ? bool.Parse(value) : defaultValue;

        public static void SetBool(string key, bool value)
        {
            var prefs = Load();
            prefs[key] = value.ToString();
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}
