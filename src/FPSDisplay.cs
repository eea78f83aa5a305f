/*
 * Shows a smoothed frame time and frame rate in the top-left corner in debug builds, and destroys
 * itself in other builds.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    private float deltaTime ;  

    void Awake()
    {
        if (UnityEngine.Debug.isDebugBuild){
            GameObject.DontDestroyOnLoad(gameObject);
        }else{
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // Exponential moving average: each frame moves the stored time 10% toward the newest frame
        // time, e.g. 0.016 followed by a 0.026 s frame gives 0.017.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);

    
    }
}
