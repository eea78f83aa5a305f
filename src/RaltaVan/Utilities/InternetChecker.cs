using UnityEngine;
using System.Collections;
using System;


namespace RaltaVan.Utilities
{
    public class InternetChecker : MonoBehaviour
    {
        /// <summary>
        /// Invoked once per check, with true only when a ping reply arrived.
        /// </summary>
        public Action<bool>		OnInternetCheckEnded; // The action with the result telling if the check succeded or not

        private const string	pingAddress	    = "8.8.8.8"; // Its public IP address
        private const float		waitingTime	    = 2.0f; // Total time that we are waiting for the ping reply
        private const float		timeBetweenChecks = 3.0f; // Waiting time between two checks
        private float			pingStartTime;

        public bool				allowCarrierDataNetwork = true; // Allow the phone to switch to carrier data network (3G, Edge) in order to reach the internet

        // Method that launches the checking method, it is also possible to return a bool directly instead of using the action
        public void CheckConnectivity()
        {
            // Each call starts its own coroutine, so overlapping calls each report through
            // OnInternetCheckEnded.
            StartCoroutine(CheckConnectivityOnce());
        }

        // First we check if the internet is possilby available with Unity's method, we then
        // Instantiate a ping to the server - and we wait for its answer but with a max time limit
        public IEnumerator CheckConnectivityOnce()
        {
            bool internetPossiblyAvailable = false;

            switch (Application.internetReachability)
            {
                // If we are using netwoer data then result maybe true or false
                // If we are using a 3G, edge or gprs network
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    {
                        internetPossiblyAvailable = allowCarrierDataNetwork;
                        break;
                    }
                // If we are reaching Internet by WiFi, internet is possibly available
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    {
                        internetPossiblyAvailable = true;
                        break;
                    }
                // If we do not have any network access
                case NetworkReachability.NotReachable:
                    {
                        internetPossiblyAvailable = false;
                        break;
                    }
            }

            if (!internetPossiblyAvailable)
            {
                OnInternetCheckEnd(false);
                yield break;
            }

            // Instantiate the ping
            var ping = new Ping(pingAddress);

            // The 3 s wait between checks exceeds the 2 s limit, so the loop yields at most once:
            // the ping is judged about 3 s after it starts, done or not.
            pingStartTime = Time.time;

            // Wait until the ping request is done (we received the reply or the time limit is reached)
            while (!ping.isDone && Time.time - pingStartTime < waitingTime)
                yield return new WaitForSeconds(timeBetweenChecks);

            // Success needs a finished ping with a non-negative round-trip time; anything else
            // reports false.
            if (ping.isDone && ping.time >= 0)
                OnInternetCheckEnd(true);
            else
                OnInternetCheckEnd(false);
        }

        // Method triggering event if we have attached something to it
        private void OnInternetCheckEnd(bool result)
        {
            // With no subscriber the result is dropped silently.
            if (OnInternetCheckEnded != null)
                OnInternetCheckEnded(result);
        }
    }
}
