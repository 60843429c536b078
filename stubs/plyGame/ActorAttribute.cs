// Replacement for plyGame (plyGame): ActorAttribute and its definition - a base value plus a simple bonus, named by ident, screen name and short name.
using System;
using UnityEngine;

namespace plyGame
{
    /// <summary>What an attribute is: ident (the name scripts look it up by), the names shown, and its sprites.</summary>
    [Serializable]
    public class ActorAttributeDef
    {
        public string ident = "";
        public string screenName = "";
        public string shortName = "";
        public Sprite[] sprites = new Sprite[0];
    }

    /// <summary>
    /// One attribute of an actor class. Value is baseValue plus the simple bonus; the base value is what
    /// GameGlobal.SaveGameSession saves, the bonus (from equipment and the like) is not saved.
    /// </summary>
    [Serializable]
    public class ActorAttribute
    {
        public ActorAttributeDef def = new ActorAttributeDef();
        public float baseValue;
        [SerializeField] float simpleBonus;

        public ActorAttribute() { }

        /// <summary>Host side: an attribute with its ident (also its screen and short name until set) and base value.</summary>
        public ActorAttribute(string ident, float baseValue)
        {
            def.ident = def.screenName = def.shortName = ident;
            this.baseValue = baseValue;
        }

        public float Value { get { return baseValue + simpleBonus; } }

        public void ChangeBaseValueBy(float amount) { baseValue += amount; }

        public void SetSimpleBonus(float bonus) { simpleBonus = bonus; }

        public void ChangeSimpleBonus(float amount) { simpleBonus += amount; }
    }
}
