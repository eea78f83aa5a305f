/*
 * Holds a location screen's interactive areas and keeps their active flags in step with the shared
 * game-state data. Init takes the list, then for each area either reads its saved active state or
 * records the area's current state as the first entry. The lookup and setter methods then find
 * areas by UID. ClearData releases the areas and nulls the list, so Init must run again before any
 * further lookup.
 */
using UnityEngine;
using RaltaVan.GameState;
using RaltaVan.Interface;
using System.Collections.Generic;
using System;

namespace RaltaVan.LocationScreen
{
    public class InteractiveAreaContainer : MonoBehaviour
    {
        public List<InteractiveArea> interactiveZoneList;

        float deviceMultiplier;

        public void Init(List<InteractiveArea> ias)
        {
            interactiveZoneList = ias;

            foreach (InteractiveArea ia in interactiveZoneList)
            {
                string iaUID = ia.UID; //IA ID;
                // The set key is the part of the UID before the first '.', then its second
                // '_'-separated piece: "S_12.door" gives "S_12", then "12", then set "LS12". A
                // first segment without '_' throws IndexOutOfRangeException.
                string[] uidComps = iaUID.Split('.');
                string sceneID = uidComps[0];
                string[] sceneComps = sceneID.Split('_'); 
                string larSceneID = sceneComps[1];

                int iaCheck = GameStates.GetSharedGameDataInstance().GetLSSetForID("LS" + larSceneID).CheckStatusOfObject(GameStateLSSet.LS_OBJ_IA, iaUID);

                // Once saved state exists it wins over the area's default; the first visit stores
                // the default so that later visits read it back.
                if (iaCheck != GameStateLSSet.LS_GS_UNDEFINED)
                {
                    ia.isActive = GameStates.GetSharedGameDataInstance().GetLSSetForID("LS" + larSceneID).GetActiveStatusForID(iaUID);
                }
                else
                {
                    // INTERACTIVEARZEA not yet in Game State Data LSSet!
                    GameStates.GetSharedGameDataInstance().GetLSSetForID("LS" + larSceneID).SetIAWithID(iaUID, ia.isActive);
                } // End check for IA in GSD

                deviceMultiplier = SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
            }// End loop through interactive areas
        }

        public InteractiveArea GetInteractiveAreaByID(string gID)
        {
            foreach (InteractiveArea ia in interactiveZoneList)
            {
                if (ia.UID == gID)
                {
                    return ia;
                }
            }

            return null;
        }

        public bool SetHotspotPoint(Vector2 gPoint, string gString)
        {
            InteractiveArea iaToSet = GetInteractiveAreaByID(gString);
            if (iaToSet == null)
            {
               
                return false;
            }
            
            // Coordinates are rounded to whole units, e.g. (3.6, 2.4) becomes (4, 2).
            iaToSet.SetHotspotPointAtX(Mathf.RoundToInt(gPoint.x), Mathf.RoundToInt(gPoint.y));
            return true;
        }

        public bool SetDescription(string gDesc, string gString)
        {
            InteractiveArea iaToSet = GetInteractiveAreaByID(gString);
            if (iaToSet == null)
            {
                return false;
            }

            iaToSet.SetDescription(gDesc);
            return true;
        }

        public void ClearData()
        {
            foreach (InteractiveArea ia in interactiveZoneList)
            {
                ia.ClearData();
            }
            interactiveZoneList.Clear();
            interactiveZoneList = null;
        }
    }// End class
}// End namespace
