/*
 * Keeps the player's health bar in step with the player's Killable. Each player-hit message sets
 * the bar from currentHitPoints, and a first-aid message fills it to the full hitPoints value.
 * Listeners are removed on both disable and destroy.
 */
using UnityEngine;
using DarkTonic.CoreGameKit;
using com.ootii.Messages;


namespace Probinsyano2
{
    public class HealthBarHandler : MonoBehaviour
    {
        [SerializeField] EnergyBar bar;

        [SerializeField] Killable playerKillable;

        int previousHP;

        // Use this for initialization
        void Start()
        {
            previousHP = 0;
        }
        void OnEnable()
        {
            MessageDispatcher.AddListener(MessageEvents.PLAYER_HIT, UpdateBar);
            MessageDispatcher.AddListener(MessageEvents.FIRST_AID_USED, OnFirstAidUsed);
        }

        void OnDisable()
        {
            MessageDispatcher.RemoveListener(MessageEvents.PLAYER_HIT, UpdateBar);
            MessageDispatcher.RemoveListener(MessageEvents.FIRST_AID_USED, OnFirstAidUsed);
        }
        void OnDestroy()
        {
            MessageDispatcher.RemoveListener(MessageEvents.PLAYER_HIT, UpdateBar);
            MessageDispatcher.RemoveListener(MessageEvents.FIRST_AID_USED, OnFirstAidUsed);
        }

        void UpdateBar(IMessage msg)
        {
            // The first hit, and any hit where currentHitPoints is not below the last shown value,
            // displays currentHitPoints minus one; only a drop displays currentHitPoints itself.
            // For example, after showing 4, currentHitPoints 4 displays 3, while 3 displays 3.
            if (previousHP == 0)
            {
                bar.SetValueCurrent(playerKillable.currentHitPoints - 1);
            }
            else if (playerKillable.currentHitPoints >= previousHP)
            {
                bar.SetValueCurrent(playerKillable.currentHitPoints - 1);
            }
            else
            {
                bar.SetValueCurrent(playerKillable.currentHitPoints);
            }

            // This stores what the bar now shows, not the Killable's value, and the next hit
            // compares against it.
            previousHP = bar.valueCurrent;
        }

        void OnFirstAidUsed(IMessage msg)
        {
            bar.SetValueCurrent(playerKillable.hitPoints.Value);
        }
    }
}
