/*
 * Marks a scene location with a cover type and exposes its transform's position, rotation and
 * scale as read-only values.
 */
using UnityEngine;


namespace Probinsyano2 {

    public class PointOfInterest : MonoBehaviour {

        [SerializeField]
        CoverType cover;

        static Color orange = new Color( 1f, 0.2705882f, 0f );

        public CoverType Cover { get { return cover; } }
        public Vector3 Position { get { return transform.position; } }
        public Quaternion Rotation { get { return transform.rotation; } }
        public Vector3 LocalScale { get { return transform.localScale; } }
    }
}
