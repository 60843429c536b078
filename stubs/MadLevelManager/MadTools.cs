// Replacement for Mad Level Manager (MadLevelManager): MadTools - the last completed and the last unlocked level, in the active configuration's order, as the profile records them.
namespace MadLevelManager
{
    public static class MadTools
    {
        /// <summary>The last level of the active configuration that is completed; null when none is (or there is no configuration).</summary>
        public static MadLevelConfiguration.Level GetLastCompletedLevel()
        {
            MadLevelConfiguration.Level last = null;
            MadLevelConfiguration configuration = MadLevelConfiguration.GetActive();
            if (configuration == null) return null;
            foreach (MadLevelConfiguration.Level level in configuration.levels)
                if (MadLevelProfile.IsCompleted(level.name)) last = level;
            return last;
        }

        /// <summary>The last level of the active configuration that is not locked; null when none is (or there is no configuration).</summary>
        public static MadLevelConfiguration.Level GetLastUnlockedLevel()
        {
            MadLevelConfiguration.Level last = null;
            MadLevelConfiguration configuration = MadLevelConfiguration.GetActive();
            if (configuration == null) return null;
            foreach (MadLevelConfiguration.Level level in configuration.levels)
                if (!MadLevelProfile.IsLocked(level.name, level.lockedByDefault)) last = level;
            return last;
        }
    }
}
