/*
 * Turns interactive area data stored in a ScriptableObject into runtime areas held by an added
 * InteractiveAreaContainer, once at Awake unless already initialized. When selected in the editor,
 * it draws each area's polygon as cyan gizmos.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RaltaVan.Interface {
	public class InteractiveAreaContainerComponent : MonoBehaviour {
		
		[SerializeField] bool initialized = false;

		[SerializeField] RaltaVan.LocationScreen.InteractiveAreaDataSO iaDataSO;		
		public RaltaVan.LocationScreen.InteractiveAreaContainer iaContainer;
		
		// only in the editor available to display
		[SerializeField] Transform mgContainer;
		
		/// <summary>
		/// Draws each edge between consecutive points plus a closing edge from the first to the
		/// last point, offset by mgContainer's position. A polygon with no points throws at index
		/// 0.
		/// </summary>
		void OnDrawGizmosSelected(){
			
			Gizmos.color = Color.cyan;

			foreach(InteractiveArea iaSO in iaDataSO.interactiveZoneListSO ){
			
				for(int j = 1; j < iaSO.actPolygon.polyPoints.Length; j++){		
									
					Vector2 from = new Vector2(iaSO.actPolygon.polyPoints[j - 1].x, iaSO.actPolygon.polyPoints[j - 1].y );
					Vector2 to = new Vector2( iaSO.actPolygon.polyPoints[j].x ,iaSO.actPolygon.polyPoints[j].y );
					Gizmos.DrawLine( (Vector3)from + mgContainer.position, (Vector3)to + mgContainer.position );
				}
				
				Vector2 beginFrom = new Vector2(iaSO.actPolygon.polyPoints[0].x, iaSO.actPolygon.polyPoints[0].y );
				Vector2 beginTo = new Vector2( iaSO.actPolygon.polyPoints[iaSO.actPolygon.polyPoints.Length - 1].x ,iaSO.actPolygon.polyPoints[iaSO.actPolygon.polyPoints.Length -1].y );
				Gizmos.DrawLine( (Vector3)beginFrom + mgContainer.position, (Vector3)beginTo + mgContainer.position );
			}
			
		}
		
		/// <summary>
		/// Each call adds a new container component and copies every stored area into it; Awake
		/// calls this only while initialized is false.
		/// </summary>
		public void Init(){
			initialized = true;

			iaContainer = gameObject.AddComponent<RaltaVan.LocationScreen.InteractiveAreaContainer>();
			
			// Convert all the StaticData to actual data
			List<InteractiveArea> iaArray = new List<InteractiveArea>();
			foreach( InteractiveArea iaSO in iaDataSO.interactiveZoneListSO ){
				iaArray.Add( new InteractiveArea(iaSO) );
			}
			
			iaContainer.Init( iaArray );
		}
		
		void Awake(){
			if( !initialized ){
				Init();
			}
		}
	}

}
