/*
 * Describes a clickable region of a location: a polygon, or a rectangle when the polygon is null,
 * plus a hotspot point and walk-to positions. Its active flag is kept in step with the shared game
 * state: both constructors read the stored flag for the UID or register the current one, and
 * SetActiveStateTo writes changes back. The location set is found by taking the UID text before
 * its first '.', then the part after its first '_', and prefixing "LS".
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RaltaVan.GameState;

namespace RaltaVan.Interface
{
    [Serializable]
    public class InteractiveArea
    {
        public bool isActive;
        public Rect actRect;
        public InteractiveAreaPolygon actPolygon;
        public Vector2 hotspotPoint;
        public string UID;
        public bool isAnExit;
        public string description;
        public string layer;
        public List<Vector2> walkToPosArray;
        public Feedback iaInteractionType;

        /// <summary>
        /// A new area starts active. Example: UID "a_120.door" gives "a_120", then "120", then set
        /// "LS120". The UID needs a '_' before its first '.'; otherwise LSPart[1] is out of range
        /// and an exception is thrown.
        /// </summary>
        public InteractiveArea (List<Vector2> gPoints, string gUID, List<Vector2> gArray)
        {

            this.UID = gUID;
            this.actPolygon = new InteractiveAreaPolygon (gPoints, this.UID);
            this.isActive = true;

            string[] splitUID = gUID.Split('.');
            string[] LSPart = splitUID [0].Split ('_');
            string strLSPart = LSPart [1];

            int result = GameStates.GetSharedGameDataInstance().GetLSSetForID("LS"+strLSPart).CheckStatusOfObject(GameStateLSSet.LS_OBJ_IA, this.UID);

            // A status already stored for this UID wins over the default; otherwise the default
            // true is stored so that later reads find it.
            if (result != GameStateLSSet.LS_GS_UNDEFINED) 
            {
                this.isActive = GameStates.GetSharedGameDataInstance().GetLSSetForID("LS"+strLSPart).GetActiveStatusForID (this.UID);
            } 
            else 
            {
                GameStates.GetSharedGameDataInstance().GetLSSetForID("LS"+strLSPart).SetIAWithID (this.UID, this.isActive);
            }
            this.walkToPosArray = gArray;
        }

        /// <summary>
        /// Copies another area, building a new polygon and a new walk-to list, so the source's
        /// walkToPosArray must not be null. The copy's active flag is then replaced by the stored
        /// status when one exists, so it can differ from the source's flag.
        /// </summary>
        public InteractiveArea (InteractiveArea other)
        {
            // The following are shallow copies as long as nothing changes on the vectors.
            this.isActive = other.isActive;
            this.actRect = other.actRect;
            this.actPolygon = new InteractiveAreaPolygon (other.actPolygon);
            this.hotspotPoint = other.hotspotPoint;
            this.UID = other.UID;
            this.isAnExit = other.isAnExit;
            this.description = other.description;
            this.layer = other.layer;
            this.walkToPosArray = new List<Vector2> (other.walkToPosArray.Count);
            foreach (var vector2 in other.walkToPosArray) {
                this.walkToPosArray.Add (new Vector2 (vector2.x, vector2.y));
            }

            this.iaInteractionType = other.iaInteractionType;

            string[] splitUID = this.UID.Split('.');
            string[] LSPart = splitUID[0].Split('_');
            string strLSPart = LSPart[1];

            int result = GameStates.GetSharedGameDataInstance().GetLSSetForID("LS" + strLSPart).CheckStatusOfObject(GameStateLSSet.LS_OBJ_IA, this.UID);

            if (result != GameStateLSSet.LS_GS_UNDEFINED) {
                this.isActive = GameStates.GetSharedGameDataInstance().GetLSSetForID("LS" + strLSPart).GetActiveStatusForID(this.UID);
            }
            else {
                GameStates.GetSharedGameDataInstance().GetLSSetForID("LS" + strLSPart).SetIAWithID(this.UID, this.isActive);
            }
        }

        /// <summary>
        /// Writes the flag both here and into the game-state set, so areas or copies built later
        /// for the same UID start with it.
        /// </summary>
        public void SetActiveStateTo(bool gState)
        {
            this.isActive = gState;

            string[] splitUID = this.UID.Split('.');
            string[] LSPart = splitUID[0].Split('_');
            string strLSPart = LSPart[1];

            GameStates.GetSharedGameDataInstance().GetLSSetForID("LS"+strLSPart).SetIAWithID (this.UID, this.isActive);
        }

        /// <summary>
        /// Falls back to the rectangle when the polygon is null, as after ClearData, and logs that.
        /// </summary>
        public bool ContainsPoint(Vector2 gPoint)
        {
            if (this.actPolygon != null)
            {
                return this.actPolygon.CheckIfPointIsInPoly(gPoint);
            } else
            {
                Debug.Log("actpoly is null");
                return this.actRect.Contains(gPoint);
            }
        }

        public void SetDescription(string gDesc)
        {
            this.description = gDesc;
        }

        public void SetHotspotPointAtX(int gX, int gY)
        {
            // Scales by the device multiplier and rounds. Mathf.Round sends halves to the even
            // integer, so 101 with a multiplier of 1.5 gives 151.5, which becomes 152.
            this.hotspotPoint = new Vector2((Mathf.Round(gX * SeldevexContainer.GetTheSeldevex().DeviceMultiplier)), (Mathf.Round(gY * SeldevexContainer.GetTheSeldevex().DeviceMultiplier)));
        }

        public void SetLayerName(string gLayerName)
        {
            this.layer = gLayerName;
        }

        /// <summary>
        /// Nulls only the reference fields; the flags, rectangle and hotspot point keep their
        /// values, and ContainsPoint then uses the rectangle.
        /// </summary>
        public void ClearData()
        {
            this.actPolygon = null;
            this.UID = null;
            this.description = null;
            this.layer = null;
            this.walkToPosArray = null;
        }
    }
}
