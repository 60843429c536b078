/*
 * Jumps the ObjectivesBar tween to its end state when called, doing nothing when no bar is set or
 * the tween is already complete.
 */
using UnityEngine;
using DG.Tweening;

namespace Probinsyano2
{
public class TweenComplete : MonoBehaviour {
    public ObjectivesBar ob;

    public void CompleteTween()
    {
        if(ob == null)
        {
            return;
        }

        if(ob.tween.IsComplete())
        {
            return;
        }

        ob.tween.Complete();
    }
}
}
