/*
 * Forwards four named MessageDispatcher messages to UnityEvents set up in the Inspector, ignoring
 * each message's payload. Listeners are added in OnEnable and removed in OnDisable with the same
 * names and handlers, so while the component is disabled none of the events fire.
 */
using UnityEngine;
using com.ootii.Messages;

public class HitEffectHandler : MonoBehaviour
{
    [SerializeField] UnityEngine.Events.UnityEvent OnTakingDamageAura;
    [SerializeField] UnityEngine.Events.UnityEvent OnTakingDamageHitEffect;
    [SerializeField] UnityEngine.Events.UnityEvent OnLastHealth;

    [SerializeField] UnityEngine.Events.UnityEvent OnHealthPackUsed;

    void OnEnable()
    {
        // The names must match the senders' strings exactly; a mismatch just leaves that event
        // silent.
        MessageDispatcher.AddListener("OnTakingDamageAura", TakingDamageAura);
        MessageDispatcher.AddListener("OnTakingDamageHitEffect", TakingDamageHitEffect);
        MessageDispatcher.AddListener("OnLastHealth", LastHealth);

        MessageDispatcher.AddListener("FirstAidUsed", HealthPackUsed);
    }

    void OnDisable()
    {
        MessageDispatcher.RemoveListener("OnTakingDamageAura", TakingDamageAura);
        MessageDispatcher.RemoveListener("OnTakingDamageHitEffect", TakingDamageHitEffect);
        MessageDispatcher.RemoveListener("OnLastHealth", LastHealth);

        MessageDispatcher.RemoveListener("FirstAidUsed", HealthPackUsed);
    }

    void TakingDamageAura(IMessage msg)
    {
        OnTakingDamageAura.Invoke();
    }

    void TakingDamageHitEffect(IMessage msg)
    {
        OnTakingDamageHitEffect.Invoke();
    }

    void LastHealth(IMessage msg)
    {
        OnLastHealth.Invoke();
    }

    void HealthPackUsed(IMessage msg)
    {
        OnHealthPackUsed.Invoke();
    }
}
