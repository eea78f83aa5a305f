/*
 * Counts time from Start and writes it every frame to the Text on the same object as hours,
 * minutes and seconds with hundredths.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.SeldevexObject;

public class ShowTimeCode : MonoBehaviour {

    bool isRunning = false;
    float currentSeconds = 0;
    Text uiText = null;
	
	// Use this for initialization
	void Start () {
        isRunning = true;
        currentSeconds = 0;
        uiText = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {

		if (isRunning)
        {
            currentSeconds += Time.deltaTime;
            UpdateUI();
        }
    }

    void UpdateUI ()
    {
        if (uiText != null)
        {
            // Example: 3725.5 seconds is shown as TC 01:02:05.50.
            uiText.text = "TC " + Mathf.Floor(currentSeconds / (60 * 60)).ToString("00") + ":" + Mathf.Floor((currentSeconds / 60) % 60).ToString("00") + ":" + (currentSeconds % 60).ToString("00.00");
        }
    }
}
