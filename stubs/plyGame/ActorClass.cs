// Replacement for plyGame (plyGame): ActorClass - an actor's attributes, its XP attribute and the level reached by XP; plyGameObjectIdentifyingType.
using System.Collections.Generic;
using UnityEngine;

namespace plyGame
{
    /// <summary>How GetAttribute reads its string: name looks for the attribute's ident, then for its screen name.</summary>
    public enum plyGameObjectIdentifyingType { name = 1 }

    /// <summary>
    /// The class of an actor: its attributes, one of which (ident xpAttribute, "xp" by default) is the XP.
    /// The level is worked out from XP.Value each time it is read: the highest level whose XP (LevelToXP)
    /// is reached, at least 1 and at most maxLevel. levelXP gives the XP needed to reach level 1, 2, 3 ...
    /// (entry 0 is level 1); each level past the list (or every level past 1 when the list is empty) costs
    /// xpPerLevel more. At Start the class takes back the base values saved under its key
    /// ("plyGame.<key>.<ident>" in PlayerPrefs; the key is saveKey, or the GameObject's name while saveKey is
    /// empty); GameGlobal.SaveGameSession saves them.
    /// </summary>
    public class ActorClass : MonoBehaviour
    {
        static readonly List<ActorClass> loaded = new List<ActorClass>();

        public List<ActorAttribute> attributes = new List<ActorAttribute>();
        public string xpAttribute = "xp";
        public int maxLevel = 10;
        public List<int> levelXP = new List<int>();
        public int xpPerLevel = 100;
        public string saveKey = "";

        static ActorClass() { EngineHost.OnReset(loaded.Clear); }

        public ActorAttribute XP { get { return GetAttribute(xpAttribute); } }

        public int currLevel
        {
            get
            {
                ActorAttribute xp = XP;
                float value = xp == null ? 0f : xp.Value;
                int level = 1;
                while (level < maxLevel && LevelToXP(level + 1) <= value) level++;
                return level;
            }
        }

        /// <summary>The XP needed to reach the level (0 for level 1 and below when levelXP is empty).</summary>
        public int LevelToXP(int level)
        {
            if (level <= 0) return 0;
            if (level <= levelXP.Count) return levelXP[level - 1];
            int lastLevel = levelXP.Count > 0 ? levelXP.Count : 1;
            int lastXP = levelXP.Count > 0 ? levelXP[levelXP.Count - 1] : 0;
            return lastXP + (level - lastLevel) * xpPerLevel;
        }

        /// <summary>The attribute with this ident, or null.</summary>
        public ActorAttribute GetAttribute(string ident)
        {
            foreach (ActorAttribute a in attributes)
                if (a != null && a.def != null && a.def.ident == ident) return a;
            return null;
        }

        public ActorAttribute GetAttribute(string s, plyGameObjectIdentifyingType identifyType)
        {
            ActorAttribute found = GetAttribute(s);
            if (found != null) return found;
            foreach (ActorAttribute a in attributes)
                if (a != null && a.def != null && a.def.screenName == s) return a;
            return null;
        }

        string Key(ActorAttribute a)
        {
            return "plyGame." + (string.IsNullOrEmpty(saveKey) ? name : saveKey) + "." + a.def.ident;
        }

        void Start()
        {
            foreach (ActorAttribute a in attributes)
            {
                if (a == null || a.def == null) continue;
                string key = Key(a);
                if (PlayerPrefs.HasKey(key)) a.baseValue = PlayerPrefs.GetFloat(key, a.baseValue);
            }
            if (!loaded.Contains(this)) loaded.Add(this);
        }

        void OnDestroy() { loaded.Remove(this); }

        internal static void SaveAll()
        {
            loaded.RemoveAll(c => c == null);
            foreach (ActorClass c in loaded)
            {
                foreach (ActorAttribute a in c.attributes)
                    if (a != null && a.def != null)
                        PlayerPrefs.SetFloat(c.Key(a), a.baseValue);
            }
        }
    }
}
