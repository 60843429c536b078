// Replacement for plyGame (plyGame): GameGlobal.SaveGameSession - saves the base values of every started actor class into PlayerPrefs.
namespace plyGame
{
    /// <summary>
    /// SaveGameSession writes each started ActorClass's attribute base values under its key (see ActorClass);
    /// a class takes them back at its Start. Levels need no saving: an actor's level always follows its XP.
    /// </summary>
    public static class GameGlobal
    {
        public static void SaveGameSession() { ActorClass.SaveAll(); }
    }
}
