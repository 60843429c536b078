// Replacement for Mad Level Manager (MadLevelManager): MadLevelProfile - the player's level progress over PlayerPrefs: "MadLevel.level.<level>.<property>" per level (bools as int 1/0; "locked" and "completed" among them) and "MadLevel.profile.<key>" for profile strings.
using UnityEngine;

namespace MadLevelManager
{
    /// <summary>
    /// Keeps a player's level progress in PlayerPrefs under keys built from the level name and
    /// property; booleans are stored as 1 or 0, and an unset lock state falls back to the active
    /// configuration's lockedByDefault.
    /// </summary>
    public static class MadLevelProfile
    {
        const string LockedProperty = "locked";
        const string CompletedProperty = "completed";

        static string LevelKey(string levelName, string property) { return "MadLevel.level." + levelName + "." + property; }
        static string ProfileKey(string key) { return "MadLevel.profile." + key; }

        public static string GetProfileString(string key) { return PlayerPrefs.GetString(ProfileKey(key), ""); }
        public static void SetProfileString(string key, string value) { PlayerPrefs.SetString(ProfileKey(key), value); }

        public static int GetLevelInteger(string levelName, string property) { return PlayerPrefs.GetInt(LevelKey(levelName, property), 0); }
        public static void SetLevelInteger(string levelName, string property, int value) { PlayerPrefs.SetInt(LevelKey(levelName, property), value); }

        public static void SetLevelBoolean(string levelName, string property, bool value) { PlayerPrefs.SetInt(LevelKey(levelName, property), value ? 1 : 0); }

        public static bool IsCompleted(string levelName) { return LevelBoolean(levelName, CompletedProperty, false); }
        public static void SetCompleted(string levelName, bool completed) { SetLevelBoolean(levelName, CompletedProperty, completed); }

        public static void SetLocked(string levelName, bool locked) { SetLevelBoolean(levelName, LockedProperty, locked); }

        /// <summary>A level never set locked or unlocked takes its configuration's lockedByDefault (locked when it is not configured).</summary>
        public static bool IsLocked(string levelName)
        {
            MadLevelConfiguration configuration = MadLevelConfiguration.GetActive();
            MadLevelConfiguration.Level level = configuration == null ? null : configuration.levels.Find(l => l.name == levelName);
            return IsLocked(levelName, level == null || level.lockedByDefault);
        }

        internal static bool IsLocked(string levelName, bool lockedByDefault) { return LevelBoolean(levelName, LockedProperty, lockedByDefault); }

        static bool LevelBoolean(string levelName, string property, bool defaultValue)
        {
            return PlayerPrefs.GetInt(LevelKey(levelName, property), defaultValue ? 1 : 0) != 0;
        }
    }
}
