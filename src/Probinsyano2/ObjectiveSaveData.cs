/*
 * A serializable value struct holding one objective's waiting flag, overall and per-play progress,
 * and completed flag; its constructor takes progress before playProgress.
 */
using UnityEngine;

namespace Probinsyano2
{
    [System.Serializable]
    internal struct ObjectiveSaveData
    {
        public bool isWaiting;
        public int playProgress;
        public int progress;
        public bool completed;

        public ObjectiveSaveData(bool isWaiting, int progress, int playProgress, bool completed)
        {
            this.isWaiting = isWaiting;
            this.playProgress = playProgress;
            this.progress = progress;
            this.completed = completed;
        }
    }
}
