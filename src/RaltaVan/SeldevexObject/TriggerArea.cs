/*
 * Wraps an InteractiveAreaPolygon built from the given points and identifier and answers hit tests
 * through it; new areas start enabled but not activated, and SetActive changes only the activated
 * flag.
 */
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Interface;

namespace RaltaVan.SeldevexObject 
{
	[System.Serializable]
	public class TriggerArea
	{

		public bool activated;
		public bool enabled;
		public InteractiveAreaPolygon actPolygon;
		public string UID;

		public TriggerArea (List<Vector2> gPoints, string gUID) {
			UID = gUID;
			actPolygon = new InteractiveAreaPolygon (gPoints, UID);
			enabled = true;
			activated = false;
		}

		public bool ContainsPoint (Vector2 gPoint  ) {
			return actPolygon.CheckIfPointIsInPoly (gPoint);
		}

		public void SetActive (bool gState) {
			activated = gState;
		}
	}
}
