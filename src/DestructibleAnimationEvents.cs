using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Event hooks for the Animations attached to a destructible arrangement.
/// </summary>
public class DestructibleAnimationEvents : MonoBehaviour
{
    /// <summary>
    /// Wire the listeners that should run once the destruction animation ends.
    /// </summary>
    public UnityEvent onDestructionFinished;

    /// <summary>
    /// Called by an animation event, so the clip must name this method exactly as written.
    /// </summary>
    public void OnDestructionFinished()
    {
        onDestructionFinished.Invoke();
    }
}
