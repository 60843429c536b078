/*
 * Resets the coins display to unit scale, then plays a short DOTween punch-scale pulse on it.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using DG.Tweening;

public class CoinsDisplayHandler : MonoBehaviour
{

    [SerializeField] GameObject coinsDisplay;
    
    void Start()
    {

    }

    public void Pulse()
    {
        coinsDisplay.transform.DOScale(1f, 0f);
        coinsDisplay.transform.DOPunchScale(new Vector3(1.0001f, 1.0001f, 1), 0.2f, 0);
    }
}
