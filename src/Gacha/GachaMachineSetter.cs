/*
 * Raises OnSet with the machine id set in the Inspector, so a UI event can pass a fixed id on to
 * listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Gacha {
    public class GachaMachineSetter : MonoBehaviour{
        public SetEvent OnSet;

        [SerializeField] string gachaMachineId;

        public void Set(){
            if (OnSet != null) {
                OnSet.Invoke (gachaMachineId);
            }
        }

        [Serializable]
        public class SetEvent : UnityEvent<string>{
        }
    }
}
