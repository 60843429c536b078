/*
 * Shows a set of breakable pieces and fires one randomly chosen destruction trigger on an
 * animator. Reset and DisableBreakables hide the pieces again, and Reset also sends the animator
 * an idle trigger. If dissociateFromParent is set, the first play moves every piece up one level
 * in the hierarchy. The isDissociated flag keeps that move from happening on later plays.
 */
using UnityEngine;

public class DestructibleEffect : MonoBehaviour
{
    public GameObject[] destructibleElements;
    public string[] destroyAnimTriggers;
    public Animator myAnimator;
    public bool dissociateFromParent;
    public string idleTrigger = "Idle";
    bool isDissociated;

    public void PlayDestructible()
    {
        if(dissociateFromParent && !isDissociated)
        {
            DissociateFromParent();
        }
        SetElementsActive(true);

        // Integer Random.Range leaves out the upper bound, so with three triggers the index is 0,
        // 1 or 2.
        int destroyRandomizer = Random.Range(0, destroyAnimTriggers.Length);

        myAnimator.SetTrigger(destroyAnimTriggers[destroyRandomizer]);
    }

    public void Reset()
    {
        SetElementsActive(false);
        if (myAnimator != null)
            myAnimator.SetTrigger(idleTrigger);
    }

    void DissociateFromParent()
    {
        foreach(GameObject obj in destructibleElements)
        {
            // Each piece moves up one level, once: later plays find the pieces already lifted.
            // A piece already at the root has no grandparent.
            obj.transform.parent = obj.transform.parent.parent;
        }
        isDissociated = true;
    }

    void SetElementsActive(bool isActive)
    {
        foreach (GameObject obj in destructibleElements)
        {
            obj.SetActive(isActive);
        }
    }

    public void DisableBreakables()
    {
        SetElementsActive(false);
    }
}
