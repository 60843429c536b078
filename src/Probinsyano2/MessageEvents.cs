/*
 * Names of the messages that MessageDispatcher routes by string, so senders and listeners only
 * meet when the value matches exactly. The identifier is not what matters. The enemy dispatcher
 * sends ENEMY_KILLED, and the example host sends HOSTAGE_RESCUED and MISSION_FINISHED and waits on
 * SECTOR_FINISHED.
 */
namespace Probinsyano2
{
    /// <summary>
    /// Names of the messages sent through MessageDispatcher. Some are also written as literals
    /// elsewhere (e.g. "ArmorUsed", "OnBulletDeflected"), so these values must stay as they are.
    /// The OBJECTIVE_ power-up names equal ObjectiveData.powerupName.
    /// </summary>
    public static class MessageEvents
    {
        public const string ARMOR_DEACTIVATED = "ArmorDeactivated";
        public const string ARMOR_HIT = "ArmorHit";
        public const string ARMOR_USED = "ArmorUsed";
        public const string BOSS_ESCAPED = "BossEscaped";
        public const string BOSS_HIT = "BossHit";
        public const string BOSS_KILLED = "BossKilled";
        public const string BOSS_SPAWNED = "BossSpawned";
        /// <summary>
        /// The value differs from the constant's name, so a listener that writes the literal has to
        /// use "OnBulletDeflected".
        /// </summary>
        public const string BULLET_DEFLECTED = "OnBulletDeflected";
        public const string COMBO_BULLETS_DEACTIVATED = "ComboBulletsDeactivated";
        public const string COMBO_BULLETS_USED = "ComboBulletsUsed";
        public const string DESTRUCTIBLE_HIT = "DestructibleHit";
        /// <summary>
        /// Wave tasks also use the literal "EnemyKilled" as a per-enemy event name.
        /// </summary>
        public const string ENEMY_KILLED = "EnemyKilled";
        public const string FIRST_AID_USED = "FirstAidUsed";
        public const string HIDE_RELOAD = "HideReload";
        public const string HOSTAGE_KILLED = "HostageKilled";
        public const string HOSTAGE_RESCUED = "HostageRescued";
        public const string MISSION_FINISHED = "MissionFinished";
        public const string NEW_TRIGGER_POINT = "NewTriggerPoint";
        public const string OBJECTIVE_ARMOR = "Armor";
        public const string OBJECTIVE_COMBOBULLETS = "ComboBullets";
        public const string OBJECTIVE_COMPLETED = "ObjectiveCompleted";
        public const string OBJECTIVE_FIRSTAID = "FirstAid";
        public const string OBJECTIVE_GRENADE = "Grenade";
        public const string PLAYER_ARRIVED_RUN = "PlayerArrivedRun";
        public const string PLAYER_ARRIVED_STOP = "PlayerArrivedStop";
        public const string PLAYER_HIT = "PlayerHit";
        public const string PLAYER_RUN = "PlayerRun";
        public const string POWERUP_ACTIVATED = "PowerupActivated";
        /// <summary>
        /// The example host waits for this message once the player runs to the end point.
        /// </summary>
        public const string SECTOR_FINISHED = "SectorFinished";
        public const string SHOW_RELOAD = "ShowReload";
        public const string SHOW_TUTORIAL_RELOAD = "ShowTutorialReload";
    }
}
