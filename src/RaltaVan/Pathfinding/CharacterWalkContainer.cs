/*
 * Models a walkable area made of outer polygons and holes, builds a visibility graph over its
 * corners, and walks one character along paths through it. SetWalkContainerData must run before
 * SetupCharacterWalkData, which scales the raw data, fills the limiter, entry point and trigger
 * collections, builds the graph and links every pair of mutually visible vertices. To walk,
 * SetDestinationPoint (through OnDestination or MoveCharacterToLocation) places a temporary start
 * and end vertex, and FindPath or FindDirectPath fills FoundPath. Each MoveCharacter call steps
 * toward FoundPath[1], drops reached points, rescales the character by height and raises trigger
 * events. StopCharacter and ResetPathFinding remove the temporary nodes again, and arrivals and
 * trigger changes are reported through OnArrivedEvent and OnTriggerEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace RaltaVan.Pathfinding
{
	public class CharacterWalkContainer // : MonoBehaviour
	{
		//class local variables
		public bool MovingCharacter { get; set; }
		/// <summary>
		/// Receives the objectID of ActCharacter when a walk ends, or when a requested walk is too
		/// short to start.
		/// </summary>
		public Action<string> OnArrivedEvent { get; set; }
		/// <summary>
		/// Receives "enter" or "leave", a bubbles flag this class always passes as true, and the
		/// UID of the trigger area.
		/// </summary>
		public Action<string, bool, string> OnTriggerEvent { 
			get; set; 
		}


		/// <summary>
		/// Raw, unscaled source data; only SetupCharacterWalkData reads it.
		/// </summary>
		private WalkContainerData CharWalkContainerData;
		public List<ScaleRegionLimiter> ScaleRegionLimitersArray { get; private set; }
		public Dictionary<string, RaltaVan.LocationScreen.LSEntryPoint> EntryPointsDict { get; private set; }
		public ComplexPoly ComplexPolygon { get; set; }
		public RaltaVan.LocationScreen.PlayerSprite ActCharacter { get; set; }
		/// <summary>
		/// Position the movement maths works in; MoveCharacter advances it and copies it into the
		/// transform, so both agree after each step.
		/// </summary>
		public Vector3 ActCharacterAStarPos { get; set; }
		/// <summary>
		/// A single reused instance, overwritten by SetDestinationPoint and zeroed by
		/// ResetPathFinding, so reference comparisons and Graph.IndexOf can find it.
		/// </summary>
		private PolyVertex startVertex = new PolyVertex (0.0f, 0.0f, false);
		/// <summary>
		/// A new instance per destination and null after a reset, so SetDestinationPoint has to run
		/// before FindPath or FindDirectPath.
		/// </summary>
		private PolyVertex endVertex;
		public Vector2 characterSpeed { get; set; }
		public float ActGradient { get; set; }
		public float ActOffset { get; set; }
		/// <summary>
		/// If the summed path length is below this, FindPath treats the target as already reached,
		/// unless WalkingByScript is set.
		/// </summary>
		public const float MIN_WALK_DISTANCE = 75.0f;
		//AStar Variables
		public System.Collections.Generic.List<PolyVertex> Graph { get; set; }
		private WalkGraph CurrentWalkGraph { get; set; }
		private List<PolyVertex> FoundPath { get; set; }
		public bool PathFound { get; set; }
		public List<RaltaVan.SeldevexObject.TriggerArea> TriggerAreas  { get; private set; }
		public bool HasTriggerAreas { get; set; }


		/// <summary>
		/// True only after a graph search added temporary start and end nodes; ResetPathFinding
		/// removes those nodes only when it is set.
		/// </summary>
		private bool HasSearchedPath {
			get;
			set;
		}

		/// <summary>
		/// Skips the MIN_WALK_DISTANCE check in FindPath; StopCharacter clears it.
		/// </summary>
		public bool WalkingByScript { get; set; }

		//Stuck Logic
		public Vector3 PrevStartVertex { get; set; }
		/// <summary>
		/// Set by FindDirectPath when a search fails twice from the same transform position; the
		/// next FindDirectPath call then forces a straight two-point path.
		/// </summary>
		public bool CharacterStuck { get; set; }

		~CharacterWalkContainer(){
			OnArrivedEvent = null;
			OnTriggerEvent = null;
			if (ScaleRegionLimitersArray != null) {
				ScaleRegionLimitersArray.Clear ();
			}
			if (EntryPointsDict != null) {
				EntryPointsDict.Clear ();
			}
			if (Graph != null) {
				Graph.Clear ();
			}
			if (TriggerAreas != null) {
				TriggerAreas.Clear ();
			}
			if (FoundPath != null) {
				FoundPath.Clear ();
			}
		}
		/// <summary>
		/// Creates fresh, empty collections, so calling it again discards anything a previous setup
		/// added; SetupCharacterWalkData fills these lists.
		/// </summary>
		public void SetWalkContainerData(WalkContainerData data)
		{
			ScaleRegionLimitersArray = new List<ScaleRegionLimiter>();
			TriggerAreas = new List<RaltaVan.SeldevexObject.TriggerArea>();
			EntryPointsDict = new Dictionary<string, RaltaVan.LocationScreen.LSEntryPoint>();
			characterSpeed = new Vector2(0f, 0f);
			CharWalkContainerData = data;
		}

		/// <summary>
		/// Syncs the working position with the sprite so the first movement step starts where the
		/// sprite actually stands.
		/// </summary>
		public void SetActCharacter(RaltaVan.LocationScreen.PlayerSprite playerCharacter){
			ActCharacter = playerCharacter;
			ActCharacterAStarPos = playerCharacter.transform.localPosition;
		}

		public void SetupCharacterWalkData()
		{
			ComplexPolygon = new ComplexPoly ();
			List<PolyVertex> thePoly;
			PolyVertex vertex;
			for (int i = 0; i < CharWalkContainerData.OuterPolyCount; i++) {
				thePoly = new List<PolyVertex>();
				for (int j = 0; j < CharWalkContainerData.OuterPolys[i].vertices.Count; j++) {
					float xVal;
					float yVal;
					// Coordinates are multiplied by DeviceMultiplier and rounded to whole units,
					// e.g. 101.4 with a multiplier of 1.5 gives 152.1, which is stored as 152.
					xVal = Mathf.RoundToInt(CharWalkContainerData.OuterPolys[i].vertices[j].x * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
					yVal = Mathf.RoundToInt(CharWalkContainerData.OuterPolys[i].vertices[j].y * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
					bool concave = CharWalkContainerData.OuterPolys[i].vertices [j].IsConcave;
					vertex = new PolyVertex (xVal, yVal, false);
					vertex.IsConcave = concave;
					thePoly.Add (vertex);
				}
				ComplexPolygon.AddOuterPoly(thePoly);
			}

			for (int k = 0; k < CharWalkContainerData.innerHoleCount; k++)
			{
				thePoly = new List<PolyVertex>();
				for (int j = 0; j < CharWalkContainerData.InnerHoles[k].vertices.Count; j++) {
					float xVal;
					float yVal;
					xVal = Mathf.RoundToInt (CharWalkContainerData.InnerHoles[k].vertices[j].x * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
					yVal = Mathf.RoundToInt (CharWalkContainerData.InnerHoles[k].vertices[j].y * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);
					bool concave = CharWalkContainerData.InnerHoles[k].vertices [j].IsConcave;
					vertex = new PolyVertex (xVal, yVal, false);
					vertex.IsConcave = concave;
					thePoly.Add (vertex);
				}
				ComplexPolygon.AddHolePoly(thePoly);
			}

			for (int l = 0; l < CharWalkContainerData.scaleRegionLimitersCount; l++) {
				// YPos is scaled and rounded while ScaleFactor is kept unchanged; data order is
				// preserved, which CheckForScaleBounds and MoveCharacter rely on.
				ScaleRegionLimitersArray.Add (new ScaleRegionLimiter(Mathf.RoundToInt(CharWalkContainerData.scaleRegionLimiters[l].YPos * SeldevexContainer.GetTheSeldevex().DeviceMultiplier),
					CharWalkContainerData.scaleRegionLimiters[l].ScaleFactor));
			}

			for (int m = 0; m < CharWalkContainerData.entryPointsCount; m++) {
				RaltaVan.LocationScreen.LSEntryPoint newEP = null;
				// Entry point coordinates are not scaled; entries without a direction vector get
				// -1 for both pointB coordinates.
				if (CharWalkContainerData.entryPoints[m].hasVector) {
					newEP = new RaltaVan.LocationScreen.LSEntryPoint (CharWalkContainerData.entryPoints [m].epID,
						CharWalkContainerData.entryPoints [m].pointA.x,
						CharWalkContainerData.entryPoints [m].pointA.y,
						CharWalkContainerData.entryPoints [m].pointB.x,
						CharWalkContainerData.entryPoints [m].pointB.y);
				} else {
					newEP = new RaltaVan.LocationScreen.LSEntryPoint (CharWalkContainerData.entryPoints [m].epID,
						CharWalkContainerData.entryPoints [m].pointA.x,
						CharWalkContainerData.entryPoints [m].pointA.y,
						-1f,
						-1f);
				}

				// Indexer assignment, so a later entry with the same epID replaces an earlier one
				// instead of throwing.
				EntryPointsDict [newEP.epID] = newEP;
			}

			if (CharWalkContainerData.triggerAreaCount > 0) {
				for (int n = 0; n < CharWalkContainerData.triggerAreaCount; n++) {
					List<Vector2> polyList = new List<Vector2>();
					for (int p = 0; p < CharWalkContainerData.triggerArea[n].actPolygon.polyPoints.Length; p++) {
						// Trigger polygon points are scaled like the walk polygons but not
						// rounded.
						float xVal = CharWalkContainerData.triggerArea [n].actPolygon.polyPoints [p].x * SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
						float yVal = CharWalkContainerData.triggerArea [n].actPolygon.polyPoints [p].y * SeldevexContainer.GetTheSeldevex().DeviceMultiplier;

						Vector2 vect = new Vector2 (xVal, yVal);
						polyList.Add (vect);
					}
					RaltaVan.SeldevexObject.TriggerArea newTriggerArea = new RaltaVan.SeldevexObject.TriggerArea(polyList, CharWalkContainerData.triggerArea[n].UID);
					TriggerAreas.Add (newTriggerArea);
					// Only becomes true when at least one area is added; MoveCharacter checks it
					// before testing areas.
					HasTriggerAreas = true;
				}
			}

			// BuildGraph has to come first, because DrawLineOfSights adds neighbours to the
			// CurrentWalkGraph it creates.
			BuildGraph ();
			DrawLineOfSights ();
		}

		/// <summary>
		/// Only hole vertices flagged IsConcave enter the graph. The vertex objects are the ones
		/// held by ComplexPolygon, added by reference.
		/// </summary>
		public void BuildGraph()
		{
			Graph = new System.Collections.Generic.List<PolyVertex>();
		
			//add points from outer polys
			for (int i = 0; i < ComplexPolygon.OuterPolys.Count(); i++) {
				var act = ComplexPolygon.OuterPolys [i];
				for (int j = 0; j < act.vertices.Count (); j++) {
					var point = act.vertices [j];
					Graph.Add (act.vertices [j]);
				}
			}

			//add concave points from hole polys
			for (int i = 0; i < ComplexPolygon.HolePolys.Count(); i++) {
				var act = ComplexPolygon.HolePolys [i];
				for (int j = 0; j < act.vertices.Count (); j++) {
					var point = act.vertices [j];
					if (point.IsConcave) {
						Graph.Add (act.vertices [j]);
					}
				}
			}

			CurrentWalkGraph = new WalkGraph (Graph);
		}

		/// <summary>
		/// Returns null and logs a warning for an unknown id; a null id makes
		/// Dictionary.TryGetValue throw.
		/// </summary>
		public RaltaVan.LocationScreen.LSEntryPoint GetEntryPointWithID(string gEPID)
		{
			RaltaVan.LocationScreen.LSEntryPoint foundEP;
			if (EntryPointsDict.TryGetValue(gEPID, out foundEP))
			{
				return foundEP;
			}

			Debug.LogWarning(string.Format("WalkContainer::GetEntryPoint for {0} was unsuccesful!", gEPID));
			return null;
		}


		public void FindPath()
		{
			// When the straight segment crosses no polygon side, a two-point path is used and no
			// nodes are added to the graph, so HasSearchedPath stays false.
			if (ComplexPolygon.CheckForCrossingSide (startVertex.Position, endVertex.Position) == false) {
				//start and end have direct contact. No need to look for a path
				HasSearchedPath = false;
				FoundPath = new List<PolyVertex> ();
				FoundPath.Add (startVertex);
				FoundPath.Add (endVertex);
			} else {
				HasSearchedPath = true;
				//first add start end end vertex
				CurrentWalkGraph.AddStartNodeToGraph (startVertex);
				DrawLOSForPoint (startVertex);
				CurrentWalkGraph.AddEndNodeToGraph (endVertex);
				DrawLOSForPoint (endVertex);

				//get the path
				var path = CurrentWalkGraph.SearchPath ();
				FoundPath = new List<PolyVertex> ();

				// The start vertex is prepended, and each search result is mapped back to its
				// Graph vertex through GraphIndex.
				FoundPath.Add (startVertex);
				for (int i = 0; i < path.Count; i++) {
					FoundPath.Add (Graph [path [i].GraphIndex]);
				}
			}
			// Only the start vertex is left when the search returned nothing; the character stops,
			// arrival is reported, and the temporary nodes are cleared.
			if (FoundPath.Count <= 1)
			{
				StopCharacter(true);
				CallArrivedEventDelegate();
				ResetPathFinding();
			}
			else
			{
				// Sums the segment lengths starting at ActCharacterAStarPos. For example, from
				// (0,0) along (0,0), (30,40), (30,100) the total is 0 + 50 + 60 = 110, which is at
				// least 75, so walking begins.
				float totalPathDistance = 0.0f;
				if (!WalkingByScript) {
					var previousVertexPosition = (Vector2)ActCharacterAStarPos;
					for (int i = 0; i < FoundPath.Count; i++) {
						var foundPathVertexPosition = FoundPath [i].Position;
						float deltaX = Mathf.Abs (foundPathVertexPosition.x - previousVertexPosition.x);
						float deltaY = Mathf.Abs (foundPathVertexPosition.y - previousVertexPosition.y);
						previousVertexPosition = foundPathVertexPosition;
						totalPathDistance += Mathf.Sqrt (deltaX * deltaX + deltaY * deltaY);
					}
				}

				// For scripted walks the sum stays 0, but the check is skipped, so even a very
				// short scripted walk starts.
				if (!WalkingByScript && totalPathDistance < MIN_WALK_DISTANCE) {
					CallArrivedEventDelegate ();
					ResetPathFinding ();
					StopCharacter ();
				} else {
					MovingCharacter = true;
					// On non-mobile builds, touch triggers are disabled while walking;
					// StopCharacter enables them again.
					if (!SeldevexContainer.GetTheSeldevex ().IsMobile) {
						GameContainer.GetGC ().ActLS.actInterfaceManager.SetTouchTriggers (false);
					}
				}
			}
		}

		/// <summary>
		/// Same search as FindPath, but without the minimum distance check and without stopping the
		/// character on failure, and with stuck detection added.
		/// </summary>
		public void FindDirectPath()
		{
			if (ComplexPolygon.CheckForCrossingSide (startVertex.Position, endVertex.Position) == false || CharacterStuck) {
				//start and end have direct contact. No need to look for a path
				CharacterStuck = false;
				HasSearchedPath = false;
				FoundPath = new List<PolyVertex> ();
				FoundPath.Add (startVertex);
				FoundPath.Add (endVertex);
				MovingCharacter = true;
			} else {
				HasSearchedPath = true;
				//first add start end end vertex
				CurrentWalkGraph.AddStartNodeToGraph (startVertex);
				DrawLOSForPoint (startVertex);
				CurrentWalkGraph.AddEndNodeToGraph (endVertex);
				DrawLOSForPoint (endVertex);

				//get the path
				var path = CurrentWalkGraph.SearchPath ();
				FoundPath = new List<PolyVertex> ();

				FoundPath.Add (startVertex);
				for (int i = 0; i < path.Count; i++) {
					FoundPath.Add (Graph [path [i].GraphIndex]);
				}
	
				if (FoundPath.Count <= 1) {
					// Compares against the position recorded at the end of the previous call, so
					// two failed searches from one spot mark the character as stuck.
					if (ActCharacter.transform.position == PrevStartVertex) {
						CharacterStuck = true;
					}
					CallArrivedEventDelegate ();
					ResetPathFinding ();
				} else {
					MovingCharacter = true;
				}
			}
			PrevStartVertex = ActCharacter.transform.position;
		}

		/// <summary>
		/// Checks every ordered pair, so the cost is n squared crossing tests. The midpoint test
		/// rejects segments that cross no side yet run outside the area, such as straight across a
		/// hole.
		/// </summary>
		public void DrawLineOfSights()
		{
			
			for (int i = 0; i < Graph.Count; i++) {
				//create temporary list for line of sights
				List<int> graphLOS = new List<int> ();
				for (int j = 0; j < Graph.Count; j++) {
					if (j != i && ComplexPolygon.CheckForCrossingSide (Graph [i].Position, Graph [j].Position) == false) {
						//check whether linesegment centerpoint is in the complex poly
						var lineCenter = Vector2.Lerp (Graph [i].Position, Graph [j].Position, 0.5f);
						if (ComplexPolygon.PointInComplexPolygon (lineCenter)) {
							graphLOS.Add (j);
							CurrentWalkGraph.AddNeighbourToNode (i, j);
						} else if ((j - i == 1) || (i - j == 1)) {
							//check whether it is a consecutive line of the outer poly
							graphLOS.Add (j);
							CurrentWalkGraph.AddNeighbourToNode (i, j);
						}
					}
				}
			}
		}

		/// <summary>
		/// Links the point in both directions and tests the midpoint with InsidePolyWithTolerance
		/// rather than PointInComplexPolygon.
		/// </summary>
		public void DrawLOSForPoint(PolyVertex gPoint)
		{
			int graphIndex = Graph.Count - 1; //sometimes the vertex is not in the Graph.. then we index the already added wrong

			for (int i = 0; i < Graph.Count; i++) {
				if (Graph [i] != gPoint && ComplexPolygon.CheckForCrossingSide (gPoint.Position, Graph [i].Position) == false) {
					//check whether linesegment centerpoint is in the complex poly
					var lineCenter = Vector2.Lerp (gPoint.Position, Graph [i].Position, 0.5f);
					if (ComplexPolygon.InsidePolyWithTolerance (lineCenter, true)) {
						CurrentWalkGraph.AddNeighbourToNode (graphIndex, i);
						CurrentWalkGraph.AddNeighbourToNode (i, graphIndex);
					}
				}
			}
		}

		public void ResetPathFinding()
		{
			// Does nothing when FoundPath is null or empty, so repeated calls after a reset are
			// harmless.
			if (FoundPath != null && FoundPath.Count > 0) {
				//reset pointvertex indizes
				FoundPath.Clear ();
		
				//remove start and end vertex from walk graph
				if (HasSearchedPath) {
					if (Graph.IndexOf (startVertex) != -1) {
						Graph.RemoveAt (Graph.IndexOf (startVertex));
					}
					if (Graph.IndexOf (endVertex) != -1) {
						Graph.RemoveAt (Graph.IndexOf (endVertex));
					}

					CurrentWalkGraph.RemoveTemporaryNodesFromGraph ();
					// startVertex is kept for reuse and only zeroed, while endVertex is dropped
					// and recreated by the next SetDestinationPoint.
					startVertex.x = 0;
					startVertex.y = 0;
					endVertex = null;

					CurrentWalkGraph.ResetNodeData ();
				}
			}
		}

		/// <summary>
		/// time scales the step length; nothing moves unless FoundPath holds at least two points.
		/// </summary>
		public void MoveCharacter(float time)
		{
			if (FoundPath.Count > 1) {
				Vector2 nextPoint = FoundPath [1].Position;

				float deltaX;
				float deltaY;

				deltaX = nextPoint.x - ActCharacterAStarPos.x;
				deltaY = nextPoint.y - ActCharacterAStarPos.y;

				float distance = Mathf.Sqrt (deltaX * deltaX + deltaY * deltaY);
				float theta = Mathf.Atan2 (deltaY, deltaX);
				// Within 7 units of FoundPath[1], that point counts as reached and is removed
				// without moving in this call; the next call aims at the following point.
				if (distance > 7.0f) {
					//front
					if (theta < 0f) {
						if (theta > -0.393) {
							ActCharacter.SetOrientationTo (2);
							ActCharacter.WalkLeft ();
						} else if (theta <= -0.393 && theta > -1.178) {
							ActCharacter.SetOrientationTo (2);
							ActCharacter.WalkQuarterLowerLeft ();
						} else if (theta <= -1.178 && theta > -1.963) {
							ActCharacter.WalkFront ();
						} else if (theta <= -1.963 && theta > -2.749) {
							ActCharacter.SetOrientationTo (1);
							ActCharacter.WalkQuarterLowerLeft ();
						} else {
							ActCharacter.SetOrientationTo (1);
							ActCharacter.WalkLeft ();
						}
					//back
					} else if (theta < 0.393) {
						ActCharacter.SetOrientationTo (2);
						ActCharacter.WalkLeft ();
					} else if (theta >= 0.393 && theta < 1.178) {
						ActCharacter.SetOrientationTo (2);
						ActCharacter.WalkQuarterUpperLeft ();
					} else if (theta >= 1.178 && theta < 1.963) {
						ActCharacter.WalkBack ();
					} else if (theta >= 1.963 && theta < 2.749) {						
						ActCharacter.SetOrientationTo (1);
						ActCharacter.WalkQuarterUpperLeft ();
					} else {
						ActCharacter.SetOrientationTo (1);
						ActCharacter.WalkLeft ();
					}
				
					// Step equals speed times the cosine or sine times the absolute scale times
					// time, e.g. speed 200, scale 0.5, time 0.02 and theta 0 give an x step of 2.
					// The unclamped values are stored on the sprite.
					float newXSpeed = ActCharacter.actCharacterSpeed * Mathf.Cos (theta) * Mathf.Abs (ActCharacter.ActScale);
					newXSpeed *= time;
					ActCharacter.actXSpeed = newXSpeed;
					float newYSpeed = ActCharacter.actCharacterSpeed * Mathf.Sin (theta)  * Mathf.Abs (ActCharacter.ActScale);
					newYSpeed *= time;
					ActCharacter.actYSpeed = newYSpeed;

					// Clamps each axis separately so the step cannot overshoot, e.g. an x step of
					// 2 with only 1.5 left becomes 1.5.
					if (Mathf.Abs (newXSpeed) > Mathf.Abs (deltaX)) {
						newXSpeed = deltaX;
					}

					if (Mathf.Abs (newYSpeed) > Mathf.Abs (deltaY)) {
						newYSpeed = deltaY;
					}

					ActCharacterAStarPos = ActCharacterAStarPos + new Vector3 (newXSpeed, newYSpeed, 0);
					// z is derived from y for every character except CH_20: normally z = max(y,
					// -1990); when PCRobert.isFlipped is set, z is -600 at y <= -415 and -1980
					// otherwise.
					if (ActCharacter.objectID != "CH_20") {//Robert is affected by the flip
						if (!PCRobert.isFlipped) {
							ActCharacterAStarPos = new Vector3 (ActCharacterAStarPos.x, ActCharacterAStarPos.y, Mathf.Max(ActCharacterAStarPos.y, -1990));
						}
						else {
							if (ActCharacterAStarPos.y <= - 415) {
								ActCharacterAStarPos = new Vector3 (ActCharacterAStarPos.x, ActCharacterAStarPos.y, -600);
							}
							else{
								ActCharacterAStarPos = new Vector3 (ActCharacterAStarPos.x, ActCharacterAStarPos.y, -1980);
							}
						}
					}
					ActCharacter.transform.localPosition = ActCharacterAStarPos;
				} else {
					if (FoundPath.Count > 1) {
						FoundPath.RemoveAt (1);
					}
				}


				//scale the character according to its vertical position
				if (ScaleRegionLimitersArray != null && ScaleRegionLimitersArray.Count > 0) {
					// YPos is stored positive and compared against negated y. Below the first
					// limiter a fixed factor applies; above it, the scale is interpolated between
					// limiters.
					var limiter = ScaleRegionLimitersArray [0];
					if (ActCharacter.transform.localPosition.y < -limiter.YPos) {
						//we are in the flat scale area
						ActCharacter.SetScaleToValue (limiter.ScaleFactor);
					} else {
						//we are in the scale area for a complex poly..CheckForScaleBounds
						CheckForScaleBounds ();
						ActCharacter.SetScaleToValue (CalculateCharacterScaleAtGivenY (ActCharacter.transform.localPosition.y));	
					}
				}

				//collission with a trigger area
				if (HasTriggerAreas) {
					// Only the current player's walk updates trigger areas; the activated flag
					// makes each enter and leave fire once per crossing.
					if (ActCharacter.objectID == GameContainer.TheGC.ActLS.actPlayer.objectID) {
						foreach (var triggerArea in TriggerAreas) {
							if (triggerArea.ContainsPoint (ActCharacter.transform.localPosition)) {
								//turn on and send trigger event
								if (!triggerArea.activated) {
									triggerArea.SetActive (true);
									CallTriggerEventDelegate ("enter", true, triggerArea.UID);
								}
							} else {
								//turn off and send trigger event
								if (triggerArea.activated) {
									triggerArea.SetActive (false);
									CallTriggerEventDelegate ("leave", true, triggerArea.UID);
								}
							}
						}
					}
				}
			} else {
				// The sprite stands still unless this is the controller version, the walker is the
				// player, and no walk to a location is in progress.
				StopCharacter(!SeldevexContainer.GetTheSeldevex().IsControllerVersion || ActCharacter.objectID != GameContainer.GetGC().ActLS.actPlayer.objectID || GameContainer.GetGC().ActLS.isWalkingToLocation);
				CallArrivedEventDelegate();
			}
		}

		/// <summary>
		/// Calls ResetPathFinding so the temporary nodes are gone before the next search; the poly
		/// containment check only logs.
		/// </summary>
		public void StopCharacter(bool standStill = true)
		{
			ResetPathFinding ();
			PathFound = false;
			MovingCharacter = false;
			WalkingByScript = false;
			if (standStill) {
				ActCharacter.StandStill ();
			}
			
			if (!ComplexPolygon.InsidePolyWithTolerance ((Vector2)ActCharacterAStarPos, true)) {
				Debug.Log ("ERROR! Charcter is NOT in POLY!");
			}
			if (!SeldevexContainer.GetTheSeldevex ().IsMobile) {
				GameContainer.GetGC ().ActLS.actInterfaceManager.SetTouchTriggers (true);
			}
		}

		/// <summary>
		/// position is used as a direction offset, not an absolute point. It uses the same sectors
		/// as MoveCharacter, but does nothing for straight front or back.
		/// </summary>
		public void TurnCharacterToPosition(Vector2 position) {
			float deltaX = position.x;
			float deltaY = position.y;
			float theta = Mathf.Atan2 (deltaY, deltaX);
			//front
			if (theta < 0f) {
				if (theta > -0.393) {
					ActCharacter.TurnTo (false, false);
				} else if (theta <= -0.393 && theta > -1.178) {
					ActCharacter.TurnTo (false, false);
				} else if (theta <= -1.178 && theta > -1.963) {
					//facing front, no turn needed
				} else if (theta <= -1.963 && theta > -2.749) {
					ActCharacter.TurnTo (false, true);
				} else {
					ActCharacter.TurnTo (false, true);
				}
				//back
			} else if (theta < 0.393) {
				ActCharacter.TurnTo (true, false);
			} else if (theta >= 0.393 && theta < 1.178) {
				ActCharacter.TurnTo (true, false);
			} else if (theta >= 1.178 && theta < 1.963) {
				//facing back, no turn needed
			} else if (theta >= 1.963 && theta < 2.749) {						
				ActCharacter.TurnTo (true, true);
			} else {
				ActCharacter.TurnTo (true, true);
			}
		}



		//Scaling functions
		public void CheckForScaleBounds()
		{
			// Placeholder limiters with YPos 0 and scale 0 mean "none" to
			// CalculateScaleFuncWithGivenSRL.
			ScaleRegionLimiter limiter1 = new ScaleRegionLimiter(0, 0f);
			ScaleRegionLimiter limiter2 = new ScaleRegionLimiter(0, 0f);

			// In list order, limiter1 ends as the last limiter above the character and limiter2 as
			// the first one below it. limiter2 is passed as the first point.
			for (int i = 0; i < ScaleRegionLimitersArray.Count; i++) {
				ScaleRegionLimiter lim = ScaleRegionLimitersArray [i];
				if (ActCharacter.transform.localPosition.y > -lim.YPos) {
					limiter1 = lim;
				}
				if (ActCharacter.transform.localPosition.y < -lim.YPos) {
					limiter2 = lim;
					break;
				}
			}
			CalculateScaleFuncWithGivenSRL (limiter2, limiter1);
		}

		public void CalculateScaleFuncWithGivenSRL(ScaleRegionLimiter gP1, ScaleRegionLimiter gP2)
		{
			float p1Scale;
			int p1YPos ;
			// A missing lower point defaults to scale 1 at 0, and a missing upper point to scale 1
			// at 2000.
			if (gP1 == null || (gP1.YPos == 0 && gP1.ScaleFactor == 0f)) {
				p1Scale = 1f;
				p1YPos = 0;
			}
			else {
				p1Scale = gP1.ScaleFactor;
				p1YPos = gP1.YPos;
			}
			float p2Scale;
			int p2YPos ;
			if (gP2 == null || (gP2.YPos == 0 && gP2.ScaleFactor == 0f)) {
				p2Scale = 1f;
				p2YPos = 2000;
			}
			else {
				p2Scale = gP2.ScaleFactor;
				p2YPos = gP2.YPos;
			}

			// Straight line through both points. For example, (100, 0.5) and (300, 1.0) give a
			// gradient of 0.5 / 200 = 0.0025 and an offset of 1.0 - 0.75 = 0.25.
			ActGradient = (p2Scale - p1Scale) / (p2YPos - p1YPos);
			ActOffset = p2Scale - (ActGradient * p2YPos);
		}

		public float CalculateCharacterScaleAtGivenY(float gPos)
		{
			// Uses the absolute value because positions are negative while YPos is positive; with
			// the values above, y = -200 gives 0.0025 * 200 + 0.25 = 0.75.
			float scale = ActGradient * Mathf.Abs(gPos) + ActOffset;
			return scale;
		}

		/// <summary>
		/// Stops any running walk first, so its temporary nodes are removed before the new search
		/// adds fresh ones.
		/// </summary>
		public void OnDestination(Vector2 gDest)
		{
			PathFound = false;
			if (MovingCharacter) {
				StopCharacter ();
			}

			SetDestinationPoint (gDest);
			FindPath ();
		}

		/// <summary>
		/// Only prepares the start and end vertex; the caller then runs FindPath or FindDirectPath.
		/// </summary>
		public void MoveCharacterToLocation(Vector2 gDest)
		{
			PathFound = false;
			if (MovingCharacter) {
				StopCharacter ();
			}

			SetDestinationPoint (gDest);
		}

		//setting up start and end vertex for the A* graph
		public void SetDestinationPoint(Vector2 gPoint)
		{
			ActCharacterAStarPos = ActCharacter.transform.localPosition;
			//set start Point
			Vector2 startPoint = ActCharacter.transform.localPosition;
			// A start outside the area is moved to the closest inside point while the transform
			// stays put, so the first path segment runs from ActCharacterAStarPos to this point.
			if (!ComplexPolygon.PointInComplexPolygon (startPoint)) {
				bool isInHole = ComplexPolygon.PointInHole (startPoint);
				startPoint = ComplexPolygon.GetClosestPointInPoly (startPoint, isInHole);
			}
			startVertex.x = startPoint.x;
			startVertex.y = startPoint.y;
			startVertex.IsConcave = false;
			startVertex.IsTemporary = true;//normally isTemporary is false for the poly points

			//SeldeVex_DVL-513
			if (ComplexPolygon.PointInComplexPolygon (gPoint)) {
				//endpoint is directly in poly
				endVertex = new PolyVertex (gPoint.x, gPoint.y, gTemp:true);
				endVertex.VID = -2;
			} else {
				bool isInHole = ComplexPolygon.PointInHole (gPoint);
				Vector2 endPointHoleShape = ComplexPolygon.GetClosestPointInPoly (gPoint, isInHole);

				// SeldeVex_DVL : 108
				endVertex = new PolyVertex (endPointHoleShape.x, endPointHoleShape.y, gTemp:true);
				endVertex.VID = -2; //so that we can not work with uninitialized VID's in the dict
			}
		}



		//For debug visualisation
		public void DrawPath(Vector3 gfxContainerPos)
		{
			// Draws the path as green segments shifted by gfxContainerPos; Debug.DrawLine only
			// shows in the editor views.
			for (int i = 0; i < FoundPath.Count - 1; i++) {
				Debug.DrawLine ((Vector3)FoundPath [i].Position + gfxContainerPos, (Vector3)FoundPath [i + 1].Position + gfxContainerPos, Color.green);
			}
		}

		//returns id of arrived character
		private void CallArrivedEventDelegate()
		{
			// A null check, so having no subscriber is allowed.
			if (OnArrivedEvent != null) {
				OnArrivedEvent (ActCharacter.objectID);
			}
		}

		private void CallTriggerEventDelegate(string eventName, bool bubbles, string gId)
		{
			if (OnTriggerEvent != null) {
				OnTriggerEvent (eventName, bubbles, gId);
			}
		}
	}
}
