/*
 * Inspector buttons for exercising the subscription profile and client API by hand. The two clear
 * methods blank a stored identity and then call ReloadPrefs on the profile. Subscribe and
 * Unsubscribe run only when the profile is registered, and they report the outcome through four
 * private callbacks that only log. Start and Update are empty.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using Subscription;
using Subscription.Internal;

namespace GarleLin {
	public class SubscriptionDemo : MonoBehaviour {
		// Use this for initialization
		void Start() {

		}
	
		// Update is called once per frame
		void Update() {
	
		}

		[EasyEditor.Inspector]
		public void ClearMobileNumber() {
			SubscriptionProfileManager.instance.profile.MobileNumber = string.Empty;
			SubscriptionProfileManager.instance.profile.ReloadPrefs();
		}

		[EasyEditor.Inspector]
		public void ClearFacebook() {
			SubscriptionProfileManager.instance.profile.FacebookId = string.Empty;
			SubscriptionProfileManager.instance.profile.ReloadPrefs();
		}

		[EasyEditor.Inspector]
		public void SetDailyReward() {
			// Sets DailyReward to a fixed 7 and, unlike the clear methods, does not call
			// ReloadPrefs afterwards.
			SubscriptionProfileManager.instance.profile.DailyReward = 7;
		}

		[EasyEditor.Inspector]
		public void Subscribe() {
			// An unregistered profile returns here without calling the API, so no callback runs
			// and nothing is logged.
			if (SubscriptionProfileManager.instance.profile.IsRegistered) {
				SubscriptionClientAPI.Subscribe(new SubscriptionClientAPI.SubscribeCallback(OnSubscribeSuccess), new ErrorCallback(OnSubscribeFailed));
			}
		}

		/// <summary>
		/// The result object is not inspected; the callback only logs that the call succeeded.
		/// </summary>
		private void OnSubscribeSuccess(Subscription.ClientModels.SubscribeResult result) {
			Debug.Log("Subscribe Success");
		}

		private void OnSubscribeFailed(SubscriptionError error) {
			Debug.Log("Subscribe Failed");
		}

		private void OnUnsubscribeSuccess(Subscription.ClientModels.UnsubscribeResult result) {
			Debug.Log("Un-Subscribe Success");
		}

		private void OnUnsubscribeFailed(SubscriptionError error) {
			Debug.Log("Un-Subscribe Failed");
		}

		[EasyEditor.Inspector]
		public void Unsubscribe() {
			// As with Subscribe, an unregistered profile skips the call and logs nothing.
			if (SubscriptionProfileManager.instance.profile.IsRegistered) {
				SubscriptionClientAPI.Unsubscribe(new SubscriptionClientAPI.UnsubscribeCallback(OnUnsubscribeSuccess), new ErrorCallback(OnUnsubscribeFailed));
			}
		}
	}
}
