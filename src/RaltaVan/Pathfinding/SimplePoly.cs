using System;
using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan.Pathfinding{
	[Serializable]
	public class SimplePoly {
		/// <summary>
		/// list of all PolyVertices in between a polygon
		/// </summary>
		public List<PolyVertex> vertices;
	
		public SimplePoly(List<PolyVertex> gArray) {
			this.vertices = gArray;
		}
	}
}
