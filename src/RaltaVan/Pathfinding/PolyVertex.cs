using System;
using UnityEngine;

namespace RaltaVan.Pathfinding{
	[Serializable]
	public class PolyVertex {

		/// <summary>
		/// x and y are views onto Position, so writing x or y changes Position.
		/// </summary>
		public int VID; //helper variable for easier identification use VIDs much easier then the actuall positions
		public bool IsConcave;
		public bool IsTemporary;

		public Vector2 Position;


		public PolyVertex(float gx = 0, float gy = 0, bool gTemp = false) {

			x = gx;
			y = gy;
			IsTemporary = gTemp;
		}

		public float x {
			get { return Position.x; }
			set { Position.x = value; }
		}
		
		public float y {
			get { return Position.y; }
			set { Position.y = value; }
		}
	}
}
