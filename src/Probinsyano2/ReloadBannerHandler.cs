/*
 * Shows and hides the DoozyUI reload banner in response to dispatcher messages. Normal show and
 * hide requests, and the sector and mission finish messages, are ignored in the tutorial level.
 * The tutorial shows the banner through its own message, which makes the reload button clickable.
 * The normal show leaves the button unclickable.
 */
using com.ootii.Messages;
using DG.Tweening;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

namespace Probinsyano2
{
    public class ReloadBannerHandler : MonoBehaviour
    {
        [SerializeField] private Button reloadButton;
        [SerializeField] private Image buttonImage;

        // Use this for initialization
        private void Start()
        {
        }

        /// <summary>
        /// Listeners are added on each enable and removed on disable; OnDestroy removes them again.
        /// </summary>
        private void OnEnable()
        {
            MessageDispatcher.AddListener(Probinsyano2.MessageEvents.SHOW_RELOAD, this.OnShowReload);
            MessageDispatcher.AddListener(Probinsyano2.MessageEvents.HIDE_RELOAD, this.OnHideReload);
            MessageDispatcher.AddListener(Probinsyano2.MessageEvents.SHOW_TUTORIAL_RELOAD, this.OnShowTutorialReload);
            MessageDispatcher.AddListener(Probinsyano2.MessageEvents.SECTOR_FINISHED, this.OnHideReload);
            MessageDispatcher.AddListener(Probinsyano2.MessageEvents.MISSION_FINISHED, this.OnHideReload);
        }

        private void OnDisable()
        {
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.SHOW_RELOAD, this.OnShowReload);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.HIDE_RELOAD, this.OnHideReload);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.SHOW_TUTORIAL_RELOAD,
                this.OnShowTutorialReload);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.SECTOR_FINISHED, this.OnHideReload);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.MISSION_FINISHED, this.OnHideReload);
        }

        private void OnDestroy()
        {
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.SHOW_RELOAD, this.OnShowReload);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.HIDE_RELOAD, this.OnHideReload);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.SHOW_TUTORIAL_RELOAD,
                this.OnShowTutorialReload);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.SECTOR_FINISHED, this.OnHideReload);
            MessageDispatcher.RemoveListener(Probinsyano2.MessageEvents.MISSION_FINISHED, this.OnHideReload);
        }

        /// <summary>
        /// Outside the tutorial the banner is display only: the button is non-interactable and its
        /// image stops catching raycasts, so taps pass through it.
        /// </summary>
        private void OnShowReload(IMessage msg)
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
            {
                return;
            }

            UIManager.ShowUiElement("Banner", "Reload");
            reloadButton.interactable = false;
            buttonImage.raycastTarget = false;
        }

        /// <summary>
        /// Handles HIDE_RELOAD, SECTOR_FINISHED and MISSION_FINISHED alike; in the tutorial it
        /// returns early, so this handler never hides a banner shown there.
        /// </summary>
        private void OnHideReload(IMessage msg)
        {
            if (MadLevelManager.MadLevel.currentLevelName == "Tutorial")
            {
                return;
            }

            UIManager.HideUiElement("Banner", "Reload");
        }

        /// <summary>
        /// Runs in any level and turns back on the interactivity and raycasting that OnShowReload
        /// switches off.
        /// </summary>
        private void OnShowTutorialReload(IMessage msg)
        {
            UIManager.ShowUiElement("Banner", "Reload");
            reloadButton.interactable = true;
            buttonImage.raycastTarget = true;
        }
    }
}
