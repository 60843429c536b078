/*
 * Plays the ProCamera2D shake preset named "PlayerHit" through the shared shake instance.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
    public void ShakeCamera()
    {
        ProCamera2DShake.Instance.Shake("PlayerHit");
    }
}
