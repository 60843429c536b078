namespace Probinsyano2
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Shared per-actor spawn and behaviour settings.
    /// </summary>
    public abstract class DistinctActor {
        public GameObject prefab;
        public PointOfInterest spawnPoint;
        public float delay;
        public ItemDropTable dropTable;
        public List<PointOfInterest> pointsOfInterest;
        public string onKilledEvent;
    }
}
