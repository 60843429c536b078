/*
 * Actor data for hostages that adds no fields of its own.
 */
namespace Probinsyano2
{
    using System;

    [Serializable]
    public class DistinctHostage : DistinctActor {}
}
