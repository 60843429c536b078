// Replacement for plyGame (plyGame): Actor - a character or item of the game, with its actor class (attributes, XP and level) and its name.
using UnityEngine;

namespace plyGame
{
    /// <summary>
    /// An actor. actorClass holds its attributes; when the scene does not assign one, the actor takes the
    /// ActorClass on its GameObject (or a child) at Start. Name() is actorName, or the GameObject's name
    /// while actorName is empty.
    /// </summary>
    public class Actor : MonoBehaviour
    {
        public ActorClass actorClass;
        public string actorName = "";

        void Start()
        {
            if (actorClass == null) actorClass = GetComponentInChildren<ActorClass>(true);
        }

        public string Name()
        {
            return string.IsNullOrEmpty(actorName) ? name : actorName;
        }
    }
}
