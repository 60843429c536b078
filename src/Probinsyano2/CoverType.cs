namespace Probinsyano2
{
    /// <summary>
    /// The cover an enemy takes at a point of interest.
    /// </summary>
    public enum CoverType
    {
        None,
        Low,
        HighLeftCorner,
        HighRightCorner
    }
}
