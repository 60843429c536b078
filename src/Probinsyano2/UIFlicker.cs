/*
 * Flashes an image by tweening its alpha with DOTween. FadeInStay flashes at once and then repeats
 * on a loopable timer every flickerTimeInterval seconds. The repeats continue until ResetFlicker
 * clears the timer, fades the image out and deactivates the object. PlayFlickerImage gives a
 * single fade in followed by a fade out.
 */
using DG.Tweening;
using Timers;
using UnityEngine;
using UnityEngine.UI;

namespace Probinsyano2
{
public class UIFlicker : MonoBehaviour
{
    [SerializeField] private Image imageToFlicker;
    [SerializeField] private float flickerDuration;
    [SerializeField] private float flickerTimeInterval;
    [SerializeField] private float fadeInDuration;
    [SerializeField] private float fadeOutDuration;
    [SerializeField] private float fadeInToFadeOutDelay;

    private bool isTimeUp;
    private float timeRemaining;
    private bool isFlickerCalled = false;

    // Use this for initialization
    private void Start()
    {
        // A zero-duration fade sets alpha to 0 at once, so the first flash starts from
        // transparent.
        imageToFlicker.DOFade(0, 0);
        this.TurnOffImage();
    }

    public void FadeInStay()
    {
        FlickerImage();
        TimersManager.SetLoopableTimer(this, flickerTimeInterval, this.FlickerImage);
    }

    private void FadeIn()
    {
        imageToFlicker.DOFade(1, fadeInDuration).OnComplete(this.FadeOut);
    }

    private void FadeOut()
    {
        imageToFlicker.DOFade(0, fadeOutDuration);
    }

    private void FadeOutDelay()
    {
        imageToFlicker.DOFade(0, 0.3f);
    }

    public void TurnOnImage()
    {
        gameObject.SetActive(true);
    }

    public void TurnOffImage()
    {
        gameObject.SetActive(false);
    }

    public void PlayFlickerImage()
    {
        this.gameObject.SetActive(true);
        this.FadeIn();
    }

    private void FlickerImage()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(imageToFlicker.DOFade(1, fadeInDuration));
        // The fade-out is inserted at the one-second mark of the sequence whatever fadeInDuration
        // is, with fadeInToFadeOutDelay set on it.
        sequence.Insert(1, imageToFlicker.DOFade(0, fadeOutDuration).SetDelay(fadeInToFadeOutDelay));
    }

    public void ResetFlicker()
    {
        TimersManager.ClearTimer(FlickerImage);
        imageToFlicker.DOFade(0, fadeOutDuration).OnComplete(TurnOffImage);
    }
}
}
