/*
 * Editor helper that previews parallax on a location screen. InitStartPos records the position of
 * each background, middle-ground and foreground object under its object name. After that, every
 * Inspector change moves those objects horizontally from their recorded x. Background and
 * foreground objects move by scrollPos times their own scroll factor times rightBorder, and
 * middle-ground objects move by scrollPos times rightBorder. Until InitStartPos has run,
 * OnValidate does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;


public class ParallaxTester : MonoBehaviour {

    [SerializeField]
    private LocationScreen lsRef;

    [SerializeField]
    private float leftBorder;

    [SerializeField]
    private float rightBorder;

    [SerializeField]
    private bool scrollsVertical;

    [SerializeField]
    [Range(0f, 1f)]
    private float scrollPos;

    private Dictionary<string, Vector3> startPos;


    private void OnValidate()
    {
        // Stays inactive until InitStartPos has filled the dictionary.
        if (startPos == null)
        {
            return;
        }

        for (int i = 0; i < lsRef.bgGfxArray.Count; i++)
        {

            LocationScreenBackgroundGFX g = lsRef.bgGfxArray[i].GetComponent<LocationScreenBackgroundGFX>();
            if (g != null)
            {
                g.gameObject.transform.position = new Vector3(GetValueInRange(startPos[g.name].x, (scrollPos * g.ScrollFactor)), g.gameObject.transform.position.y, g.gameObject.transform.position.z);  
                    
            }
        }

        for (int i = 0; i < lsRef.mgGfxArray.Count; i++)
        {
            GeneralGameObject g = lsRef.mgGfxArray[i].GetComponent<GeneralGameObject>();
            if (g != null)
            {
                g.gameObject.transform.position = new Vector3(GetValueInRange(startPos[g.name].x, (scrollPos)), g.gameObject.transform.position.y, g.gameObject.transform.position.z);
            }
        }

        for (int i = 0; i < lsRef.fgGfxArray.Count; i++)
        {
            LocationScreenBackgroundGFX g = lsRef.fgGfxArray[i].GetComponent<LocationScreenBackgroundGFX>();
            if (g != null)
            {
                g.gameObject.transform.position = new Vector3(GetValueInRange(startPos[g.name].x, (scrollPos * g.ScrollFactor)), g.gameObject.transform.position.y, g.gameObject.transform.position.z);
            }
        }
    }

    private float GetValueInRange(float startPos, float gVal)
    {
        // Example: start x 100, scrollPos 0.5, scroll factor 0.4 and rightBorder -500 give 100 +
        // 0.2 × -500 = 0.
        return startPos + (gVal * rightBorder);
    }

    public void InitStartPos()
    {
        startPos = new Dictionary<string, Vector3>();
        for (int i = 0; i < lsRef.bgGfxArray.Count; i++)
        {
            LocationScreenBackgroundGFX g = lsRef.bgGfxArray[i].GetComponent<LocationScreenBackgroundGFX>();
            // Keys are object names, so names must be unique across all three layers; a duplicate
            // name makes Dictionary.Add throw.
            startPos.Add(g.gameObject.name, g.gameObject.transform.position);
            Debug.Log("added:" + g.gameObject.transform.position);
        }
        for (int i = 0; i < lsRef.mgGfxArray.Count; i++)
        {
            GeneralGameObject g = lsRef.mgGfxArray[i].GetComponent<GeneralGameObject>();
            startPos.Add(g.gameObject.name, g.gameObject.transform.position);
            Debug.Log("added:" + g.gameObject.transform.position);
        }
        for (int i = 0; i < lsRef.fgGfxArray.Count; i++)
        {
            LocationScreenBackgroundGFX g = lsRef.fgGfxArray[i].GetComponent<LocationScreenBackgroundGFX>();
            startPos.Add(g.gameObject.name, g.gameObject.transform.position);
            Debug.Log("added:" + g.gameObject.transform.position);
        }
    }
}
