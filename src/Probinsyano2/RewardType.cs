namespace Probinsyano2
{
    /// <summary>
    /// What a scored event gives: combo points or streak.
    /// </summary>
    public enum RewardType
    {
        COMBO_POINTS,
        STREAK
    }
}
