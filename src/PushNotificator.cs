/*
 * Receives push registration results and payloads as string callbacks and only logs them; Start
 * only logs that push setup applies to mobile builds.
 */
using UnityEngine;
 
public class PushNotificator: MonoBehaviour {

	void Start () {
		
		Debug.Log("PushWoosh has only to be initialized for mobile builds!");
}
    void OnRegisteredForPushNotifications(string token) {
        Debug.Log("Received token: \n" + token);
    }
     
    void OnFailedToRegisteredForPushNotifications(string error) {
        Debug.Log("Error ocurred while registering to push notifications: \n" + error);
    }

    void OnPushNotificationsReceived(string payload) {
        Debug.Log("Received push notificaiton: \n" + payload);
    }
}
