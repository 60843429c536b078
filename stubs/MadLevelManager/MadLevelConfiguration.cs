// Replacement for Mad Level Manager (MadLevelManager): MadLevelConfiguration - the levels in play order, in groups; the host builds one in code and makes it active.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
    public class MadLevelConfiguration
    {
        public const string DefaultGroupName = "(default)";

        static MadLevelConfiguration() { EngineHost.OnReset(() => active = null); }

        /// <summary>Host side: the configuration GetActive returns.</summary>
        public static MadLevelConfiguration active;

        /// <summary>Host side: every level, in configuration order.</summary>
        public readonly List<Level> levels = new List<Level>();

        public static MadLevelConfiguration GetActive() { return active; }

        /// <summary>The group of that name, or null when no level is in it.</summary>
        public Group FindGroupByName(string groupName)
        {
            foreach (Level level in levels) if (level.groupName == groupName) return new Group(this, groupName);
            return null;
        }

        public class Level
        {
            public string name;
            public string groupName;
            /// <summary>Whether the level is locked until the profile sets it otherwise.</summary>
            public bool lockedByDefault = true;

            public Level(string name) : this(name, DefaultGroupName) { }

            public Level(string name, string groupName)
            {
                this.name = name;
                this.groupName = groupName;
            }
        }

        public class Group
        {
            readonly MadLevelConfiguration configuration;

            public readonly string name;

            internal Group(MadLevelConfiguration configuration, string name)
            {
                this.configuration = configuration;
                this.name = name;
            }

            /// <summary>The group's levels, in configuration order.</summary>
            public List<Level> GetLevels()
            {
                return configuration.levels.FindAll(l => l.groupName == name);
            }
        }
    }
}
