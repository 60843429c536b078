namespace Probinsyano2
{
    /// <summary>
    /// What an objective counts. The order is kept: objective assets store the value.
    /// </summary>
    public enum ObjectiveType
    {
        AbsorbArmorPowerup,
        DefeatBoss,
        DefeatCardoPistol,
        DefeatComboBullets,
        DefeatEnemies,
        DefeatSpecialWeapon,
        DeflectBullets,
        DestroyShields,
        GetHeadShots,
        GetMultiKill,
        NoHit,
        RemoveKevlars,
        RescueHostages,
        UsePowerup
    }
}
