/*
 * Serializable base data for one spawned actor: its prefab, spawn point, delay, drop table, points
 * of interest and onKilledEvent name.
 */
namespace Probinsyano2
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    [Serializable]
    public abstract class DistinctActor {
        public GameObject prefab;
        public PointOfInterest spawnPoint;
        public float delay;
        public ItemDropTable dropTable;
        public List<PointOfInterest> pointsOfInterest;
        public string onKilledEvent;
    }
}
