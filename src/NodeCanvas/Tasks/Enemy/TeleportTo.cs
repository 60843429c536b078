/*
 * Action that teleports the agent to a point of interest chosen by poiIndex. On start it clears
 * the active point on the owner blackboard and plays the blackboard's scale effect in reverse.
 * After timeToReveal seconds the action ends. The move happens in OnStop, which places and rotates
 * the agent at the point, sets the animator's cover parameters, plays the scale effect forward and
 * publishes the point as active.
 */
namespace NodeCanvas.Tasks.Enemy
{
    using NodeCanvas.Framework;
    using ParadoxNotion.Design;

    using Probinsyano2;
    
    using System.Collections.Generic;
    using UnityEngine;

    [Category("AP2/Enemies")]
	public class TeleportTo : ActionTask {
		public BBParameter<int>	poiIndex;
		public BBParameter<List<PointOfInterest>> pointsOfInterest;
		public BBParameter<float> angularSpeed;

		public float timeToReveal = 2;
		public bool faceDestination = true;

		private PointOfInterest pointOfInterest;
		private Animator animator;
		private SpawnScaleEffect scalerEffect;

		private const string bbActivePointOfInterest = "ActivePointOfInterest";
		private const string coverHeightParam = "CoverHeight";
		private const string coverDirectionParam = "CoverDirection";
		private const string bbScalerEffect = "ScalerEffect";

		protected override string info {
			get {
				return string.Format("Teleport to point of interest {0}", poiIndex);
			}
		}

		protected override void OnExecute() {
			pointOfInterest = pointsOfInterest.value[poiIndex.value];

			scalerEffect = ownerBlackboard.GetValue<SpawnScaleEffect>(bbScalerEffect);

			if (animator == null) {
				animator = agent.GetComponent<Animator>();
			}

			ownerBlackboard.SetValue(bbActivePointOfInterest, null);
			scalerEffect.PlayScaleEffectReverse();
		}

		protected override void OnUpdate() {
			if (elapsedTime < timeToReveal) {
				return;
			}

			EndAction();
		}

		/// <summary>
		/// This runs whenever the action stops, not only after timeToReveal, so an interrupted
		/// teleport still lands the agent at the point.
		/// </summary>
		protected override void OnStop() {
			ownerBlackboard.SetValue(bbActivePointOfInterest, pointOfInterest);
			agent.transform.position = pointOfInterest.Position;
			agent.transform.rotation = pointOfInterest.Rotation;
			AssignAnimatorCoverParams(animator, pointOfInterest.Cover);
			scalerEffect.PlayScaleEffect();
		}

		/// <summary>
		/// Cover maps to two floats. Height is 0 for none, 1 for low and 2 for either high corner.
		/// Direction is -1 for the left corner, 1 for the right and 0 otherwise. Any other cover
		/// value leaves both parameters unchanged.
		/// </summary>
		private void AssignAnimatorCoverParams(Animator animator, CoverType cover) {
            switch (cover) {
            case CoverType.None:
                animator.SetFloat(coverHeightParam, 0);
				animator.SetFloat(coverDirectionParam, 0);
                break;
            case CoverType.Low:
				animator.SetFloat(coverHeightParam, 1);
				animator.SetFloat(coverDirectionParam, 0);
                break;
            case CoverType.HighLeftCorner:
				animator.SetFloat(coverHeightParam, 2);
				animator.SetFloat(coverDirectionParam, -1);
                break;
            case CoverType.HighRightCorner:
				animator.SetFloat(coverHeightParam, 2);
				animator.SetFloat(coverDirectionParam, 1);
                break;
            }
        }

	}

}
