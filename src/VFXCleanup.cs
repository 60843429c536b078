/*
 * Returns a pooled particle effect to PoolBoss in one of three ways. It can go on a timer of the
 * particle system's main duration plus 0.05 seconds, when its tiedObject becomes inactive, or on a
 * ManualCleanup call if isManualCleanup is set. The timer starts on each enable, only for effects
 * that are not manual and have a system, and stops on disable.
 */
using DarkTonic.CoreGameKit;
using System.Collections;
using UnityEngine;

public class VFXCleanup : MonoBehaviour
{

    private float duration;
    public ParticleSystem mySystem;
    public bool isManualCleanup;
    public GameObject tiedObject;

    private void OnEnable()
    {
        if(isManualCleanup == false && mySystem != null)
        {
            // A system with a 2-second duration waits 2.05 seconds.
            duration = mySystem.main.duration + 0.05f;
            StartCoroutine("WaitThenCleanup");
        }
    }

    private void OnDisable()
    {
        StopCoroutine("WaitThenCleanup");
    }

    private void Update()
    {
        if(tiedObject != null)
        {
            // activeSelf ignores parents, so a tied object hidden only through an inactive parent
            // does not start the cleanup.
            if(tiedObject.activeSelf == false)
            {
                CleanupVFX();
            }
        }
    }

    IEnumerator WaitThenCleanup()
    {
        yield return new WaitForSeconds(duration);
        CleanupVFX();
    }

    public void ManualCleanup()
    {
        if(isManualCleanup)
        {
            CleanupVFX();
        }
    }

    void CleanupVFX()
    {
        if(name.ToUpper().Contains("SPARKLE"))
        {
            Debug.Log("attempt to cleanup sparkle");
        }
        PoolBoss.Despawn(transform);
    }
}
