/*
 * Sends an object and its text to a target. After the delay, both move to the target position and
 * shrink to zero scale over the same duration. When the object's move finishes, both are
 * deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Probinsyano2
{
    public class MysterBoxDisplayHandler : MonoBehaviour
    {
        public GameObject objectToMove;
        public Transform targetLocation;

        public TextMeshProUGUI text;

        [SerializeField]
        float duration;

        [SerializeField]
        float delay;

        public void MoveStar()
        {
            // Only this tween's completion disables both objects; the other three tweens share its
            // delay and duration.
            objectToMove.transform.DOMove(targetLocation.position, duration).SetDelay(delay).OnComplete(DisableObject);
            text.transform.DOMove(targetLocation.position, duration).SetDelay(delay);
            objectToMove.transform.DOScale(0, duration).SetDelay(delay);
            text.transform.DOScale(0, duration).SetDelay(delay);
        }

        void DisableObject()
        {
            objectToMove.SetActive(false);
            text.gameObject.SetActive(false);
        }

    }
}
