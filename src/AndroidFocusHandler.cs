/*
 * Shows the assigned notification whenever the application loses focus, unless
 * NotificationShown.isShown says one is already up.
 */
using GarleLin;
using Timers;
using UnityEngine;

public class AndroidFocusHandler : MonoBehaviour {

    public NotificationShowHide notif;

	void Start () {
		
	}
	
    void OnApplicationFocus(bool hasFocus) {
        if(NotificationShown.isShown) {
            return;
        }

        if(!hasFocus) {
            notif.Show();
        }
    }
}
