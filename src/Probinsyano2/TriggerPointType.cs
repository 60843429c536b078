namespace Probinsyano2
{
    /// <summary>
    /// What the player does on reaching a sector trigger point.
    /// </summary>
    public enum TriggerPointType
    {
        StopPoint,
        RunPoint,
        EndPoint
    }
}
