/*
 * Grants the rank-up reward for the player's current level and animates it. Start caches the actor
 * class from the object tagged PlyData. UpdateText then either adds a coin reward to both the
 * Coins world variable and the stored coins funds and fires OnAnimationStart, or fires OnHPReward.
 * PlayAnimation flies the reward image and text into the counter, and the image tween's completion
 * calls AnimationFinish with the old and new coin totals.
 */
using plyGame;
using DarkTonic.CoreGameKit;
using DG.Tweening;
using GarleLin;
using SIS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEvents;

namespace Probinsyano2
{
    public class RankUpHandler : MonoBehaviour
    {
        [SerializeField] private RankRewardData coinRewards;
        [SerializeField] private GameObject coinsText;
        [SerializeField] private GameObject hpText;
        [SerializeField] private UnityEvent OnAnimationStart;
        [SerializeField] private II OnAnimationFinish;
        [SerializeField] private UnityEvent OnHPReward;
        /// <summary>
        /// Set by UpdateText and read by PlayAnimation and AnimationFinish, so UpdateText must run
        /// first.
        /// </summary>
        [SerializeField] private int totalReward;
        [SerializeField] private int totalCoins;
        [SerializeField] private float animationDuration;
        [SerializeField] private float animationDelay;

        [SerializeField] private Image rewardImage;
        [SerializeField] private FormattedText rewardText;
        [SerializeField] private Transform rewardCounterTransform;

        private ActorClass actor;
        [SerializeField] private TMPro.TextMeshProUGUI counterText;

        // Use this for initialization
        private void Start()
        {
            // actor stays null when there is no PlyData object or no actor class, and UpdateText
            // then does nothing.
            if (GameObject.FindGameObjectWithTag("PlyData") != null &&
                GameObject.FindGameObjectWithTag("PlyData").GetComponent<Actor>().actorClass != null)
            {
                actor = GameObject.FindGameObjectWithTag("PlyData").GetComponent<Actor>().actorClass;
            }
        }

        public void UpdateText()
        {
            if (actor != null)
            {
               
                // Levels not divisible by 5 give coins and the rest give HP: level 7 gives 7 % 5 =
                // 2, so coin entry 6; level 10 gives 0, so the HP event fires.
                if (actor.currLevel % 5 > 0)
                {
                    totalCoins = DBManager.GetFunds("coins");
                    counterText.text = totalCoins.ToString();
                    coinsText.SetActive(true);
                    hpText.SetActive(false);

                    var worldCoin = WorldVariableTracker.GetWorldVariable("Coins");
                    int prevCoins = worldCoin.CurrentIntValue;
                    // coinRewards needs at least currLevel entries, since level n reads index n -
                    // 1.
                    int reward = coinRewards.coinRewards[actor.currLevel - 1];
                    int currCoins = prevCoins + reward;
                    totalReward = reward;
                    worldCoin.SetIntValueIfAllowed(currCoins);
                    DBManager.SetFunds("coins", currCoins);
                    OnAnimationStart.Invoke();
                }
                else
                {
                    OnHPReward.Invoke();
                }
            }
        }

        public void PlayAnimation()
        {
            rewardText.SetText(totalReward.ToString());
            rewardImage.transform.DOMove(rewardCounterTransform.position, animationDuration).SetDelay(animationDelay)
                .OnComplete(AnimationFinish);
            rewardText.transform.DOMove(rewardCounterTransform.position, animationDuration).SetDelay(animationDelay);
            rewardImage.transform.DOScale(0, animationDuration).SetDelay(animationDelay);
            rewardText.transform.DOScale(0, animationDuration).SetDelay(animationDelay);
        }

        public void AnimationFinish()
        {
            // Passes the coin total read in UpdateText and that total plus the reward, for example
            // 100 and 150 for a reward of 50.
            OnAnimationFinish.Invoke(totalCoins,totalCoins + totalReward);
        }
    }
}
