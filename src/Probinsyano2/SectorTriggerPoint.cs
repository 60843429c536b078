/*
 * Acts as a waypoint along a sector path. On enable, every point except an EndPoint broadcasts its
 * position as NEW_TRIGGER_POINT. When a collider on the "PlayerTriggerLoader" layer enters, the
 * point writes its type into the PlayerMover on that collider's root object. A RunPoint also
 * passes on where to run to. An EndPoint does nothing on entry.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using com.ootii.Messages;

namespace Probinsyano2
{
    public class SectorTriggerPoint : MonoBehaviour
    {
        [SerializeField]
        TriggerPointType type;

        [SerializeField]
        Transform endPoint;

        // Use this for initialization
        void Start()
        {

        }

        void OnEnable()
        {
            if (type != TriggerPointType.EndPoint)
            {
                MessageDispatcher.SendMessageData(MessageEvents.NEW_TRIGGER_POINT, transform.position);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (LayerMask.LayerToName(other.gameObject.layer) != "PlayerTriggerLoader")
            {
                return;
            }

            if (type == TriggerPointType.StopPoint)
            {
                // The PlayerMover must sit on the root of the entering collider's hierarchy, not
                // on the collider itself.
                other.transform.root.GetComponent<PlayerMover>().currentPointType = TriggerPointType.StopPoint;
            }
            else if (type == TriggerPointType.RunPoint)
            {
                other.transform.root.GetComponent<PlayerMover>().currentPointType = TriggerPointType.RunPoint;
                // The endPoint transform must be assigned on every RunPoint.
                other.transform.root.GetComponent<PlayerMover>().endPoint = endPoint.position;
            }
        }
    }
}
