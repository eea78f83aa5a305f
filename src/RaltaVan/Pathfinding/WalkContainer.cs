/*
 * Keeps one CharacterWalkContainer per character, keyed by objectID, and tracks one of them as the
 * active container. SetWalkData creates or reconfigures a character's container, and
 * SetActCharacter can then make it active. Public methods resolve a charId with GetContainerToUse,
 * falling back to the active container. Update advances every moving container while the game is
 * unpaused and draws debug lines. Container callbacks are turned into WalkEvents dispatched from
 * this object.
 */
using UnityEngine;
using System.Collections.Generic;
using RaltaVan.Pathfinding;
using RaltaVan.LocationScreen;
using RaltaVan.SeldevexObject;

namespace RaltaVan.Pathfinding{
public class WalkContainer : SeldevexSprite { 
	

	private CharacterWalkContainer actCharWalkContainer;

	/// <summary>
	/// Keyed by objectID; entries are added by SetWalkData and never removed here.
	/// </summary>
	private Dictionary<string, CharacterWalkContainer> containers = new Dictionary<string, CharacterWalkContainer>();

	public Transform gfxContainer;

	/// <summary>
	/// Set true again in Start, so the debug drawing in Update runs every frame.
	/// </summary>
	private bool debug = true;

	public const string EVENT_WA_LOADING_COMPLETE = "waLoadedComplete";

	public WalkContainer(){

	}



	//_______________________________________________________________________________________________________
	//_______________________________________________________________________________________________________
	//unitys core functions
	//_______________________________________________________________________________________________________
	//_______________________________________________________________________________________________________

	void Start () {
		debug = true;
	}

	void OnDestroy(){
	}


	/// <summary>
	/// Does nothing unless both arguments are non-null. The reset runs first, then data, character
	/// and setup are applied in that order. The callbacks are assigned, not added, so repeated
	/// calls do not stack handlers.
	/// </summary>
	public void SetWalkData(WalkContainerData data, PlayerSprite character){

		if(character != null && data != null){
			string key = character.objectID;

			if(!containers.ContainsKey(character.objectID)){
				containers.Add(key, new CharacterWalkContainer());
			}

			CharacterWalkContainer container = containers[key];

			container.ResetPathFinding();
		
			container.SetWalkContainerData(data);
			container.SetActCharacter(character);
			container.SetupCharacterWalkData();
		
			container.OnArrivedEvent = this.SendArrivedEvent;
			container.OnTriggerEvent = this.SendTriggerEvent;
		} 

	}

	/// <summary>
	/// Only characters already registered through SetWalkData can become active; for an unknown
	/// objectID the active container is left unchanged.
	/// </summary>
	public void SetActCharacter(PlayerSprite player){

		if(containers.ContainsKey(player.objectID)){
			actCharWalkContainer = containers[player.objectID];
			actCharWalkContainer.SetActCharacter(player);
		}
	}

	void Update(){
		// While paused, no character moves and nothing is drawn.
		if(!SeldevexContainer.GetTheSeldevex().isPaused){

		foreach(KeyValuePair<string,CharacterWalkContainer> kvp in containers){

			if(kvp.Value.MovingCharacter) {
				// Every moving container advances by this frame's Time.deltaTime, not only the
				// active one.
				kvp.Value.MoveCharacter(Time.deltaTime);	
				if(debug)
					kvp.Value.DrawPath(this.gfxContainer.position);
			}
		}


		if(debug){
			DrawPolys();
		}

		}
	}


	//_______________________________________________________________________________________________________
	//_______________________________________________________________________________________________________
	//Public API functions

	public LSEntryPoint GetEntryPointWithID(string gEPID, string charId){
		
		LSEntryPoint result = null;

		// With no matching or active container, the result stays null.
		CharacterWalkContainer container = GetContainerToUse(charId);
		
		if(container != null){

			result = container.GetEntryPointWithID (gEPID);
 		}
		
		return result;
	}

	public bool HasTriggerAreas(string charId){
		bool result = false;
		
		CharacterWalkContainer container = GetContainerToUse(charId);
		
		if(container != null){
			result = container.HasTriggerAreas;
		}

		return result;
	}

	public void CheckForScaleBounds(string charId){

		CharacterWalkContainer container = GetContainerToUse(charId);

		if(container != null){
			container.CheckForScaleBounds();
		}
	}

	public float CalculateCharacterScaleAtGivenY(float y, string charId){

		CharacterWalkContainer container = GetContainerToUse(charId);
		// Falls back to 0 when no container resolves.
		float result = 0;

		if(container != null){
			result = container.CalculateCharacterScaleAtGivenY(y);
		}

		return result;
	}

	/// <summary>
	/// Acts on the active container only, clearing its path state and its moving flag.
	/// </summary>
	public void ChangeCharacterDirection(){
		if(actCharWalkContainer != null) {
			actCharWalkContainer.ResetPathFinding();
			actCharWalkContainer.PathFound = false;
			actCharWalkContainer.MovingCharacter = false;

		}
	}

	public void SetDestinationPoint(Vector2 gPoint, string charId){
		CharacterWalkContainer container = GetContainerToUse(charId);
		
		if(container != null){
			container.SetDestinationPoint(gPoint);
		}else{
			Debug.LogWarning("No active char walkcontainer or with the given id found!");
		}
	}

	/// <summary>
	/// Stops any walk in progress, sets the new destination, stores fromScript in WalkingByScript
	/// and then runs FindPath.
	/// </summary>
	public void OnDestination(Vector2 gDest, string charId, bool fromScript){

		CharacterWalkContainer container = GetContainerToUse(charId);


		if(container != null){
			container.PathFound = false;
		
			if(container.MovingCharacter){	
				container.StopCharacter(true);
			}
		
			container.SetDestinationPoint(gDest);
			container.WalkingByScript = fromScript;
			container.FindPath();

		}
	}

	/// <summary>
	/// Unlike OnDestination, this only stops the character and sets the destination; no path search
	/// is started here.
	/// </summary>
	public void MoveCharacterToLocation(Vector2 gDest, string charId){
		
		CharacterWalkContainer container = GetContainerToUse(charId);
		if(container != null){
			container.PathFound = false;
			
			if(container.MovingCharacter){	
				container.StopCharacter(true);
			}
			
			container.SetDestinationPoint(gDest);
			
		}
	}

	public void StopCharacter(string charId){

		CharacterWalkContainer container = GetContainerToUse(charId);

		if(container != null){
			container.StopCharacter(true);
		}
	}

	public bool IsCharacterMoving(string charId){
		CharacterWalkContainer container = GetContainerToUse(charId);
		bool result = false;
		if(container != null){
			result = container.MovingCharacter;
		}

		return result;
	}

	public void TurnCharacterToPosition(Vector2 position, string charId){
		CharacterWalkContainer container = GetContainerToUse(charId);
		
		// Stops the character only when it is moving.
		if(container != null && container.MovingCharacter){
			container.StopCharacter(true);
		}
	}

	//_______________________________________________________________________________________________________
	//_______________________________________________________________________________________________________
	//Helperfunctions

	private CharacterWalkContainer GetContainerToUse(string charId){
		
		// An empty charId, or one with no container, falls back to the active container, which may
		// itself be null; callers check for that.
		CharacterWalkContainer container = null;
		
		if(charId != string.Empty && this.containers.ContainsKey(charId)){
			container = containers[charId];
		}else if(this.actCharWalkContainer != null){
			container = actCharWalkContainer;
		}

		return container;
	}

	
	//_______________________________________________________________________________________________________

	public void DrawPolys(){

		// Nothing is drawn before a character has been made active.
		if(actCharWalkContainer == null)
		{
			return;
		}

		SimplePoly gPoly;

		// Draws outer edges white, hole edges red and trigger areas cyan, each closed back to its
		// first vertex. All points are offset by gfxContainer's position so they line up with the
		// graphics.
		for(int i = 0; i < actCharWalkContainer.ComplexPolygon.OuterPolys.Count; i++){
			gPoly = actCharWalkContainer.ComplexPolygon.OuterPolys[i];
			
			for(int j = 0; j < gPoly.vertices.Count; j++){
				if( j != (gPoly.vertices.Count - 1)){
					Debug.DrawLine(	(Vector3)gPoly.vertices[j].Position + this.gfxContainer.position, 
					               (Vector3)gPoly.vertices[j+1].Position + this.gfxContainer.position, Color.white);
				}else{
					Debug.DrawLine(	(Vector3)gPoly.vertices[j].Position + this.gfxContainer.position, 
					               (Vector3)gPoly.vertices[0].Position + this.gfxContainer.position, Color.white);
				}
			}
		}

		for(int j = 0; j < actCharWalkContainer.ComplexPolygon.HolePolys.Count; j++){
			gPoly = actCharWalkContainer.ComplexPolygon.HolePolys[j];
			
			for(int k = 0; k < gPoly.vertices.Count; k++){
				if( k != (gPoly.vertices.Count - 1)){
					Debug.DrawLine(	(Vector3)gPoly.vertices[k].Position + this.gfxContainer.position, 
					               (Vector3)gPoly.vertices[k+1].Position + this.gfxContainer.position, Color.red);
				}else{
					Debug.DrawLine(	(Vector3)gPoly.vertices[k].Position + this.gfxContainer.position, 
					               (Vector3)gPoly.vertices[0].Position + this.gfxContainer.position, Color.red);
				}
			}
		}

		for(int i = 0; i < this.actCharWalkContainer.TriggerAreas.Count; i++){

			TriggerArea lTA = actCharWalkContainer.TriggerAreas[i];
			
			for(int j = 0; j < lTA.actPolygon.polyPoints.Length; j++){
				if( j != (lTA.actPolygon.polyPoints.Length - 1)){
					Debug.DrawLine(	(Vector3)lTA.actPolygon.polyPoints[j] + this.gfxContainer.position, 
					               (Vector3)lTA.actPolygon.polyPoints[j+1] + this.gfxContainer.position, Color.cyan);
				}else{
					Debug.DrawLine(	(Vector3)lTA.actPolygon.polyPoints[j] + this.gfxContainer.position, 
					               (Vector3)lTA.actPolygon.polyPoints[0] + this.gfxContainer.position, Color.cyan);
				}
			}
		}

		// A 150-unit upward ray marks the active character's A* position.
		Debug.DrawRay(actCharWalkContainer.ActCharacterAStarPos + this.gfxContainer.position, Vector3.up *150, Color.cyan);

	}

	public void OnTouch(Vector2 pos){

		if(actCharWalkContainer != null ){
			//reset initial variables
			actCharWalkContainer.PathFound = false;
			//check if were allready did some walking
			if(actCharWalkContainer.MovingCharacter){	
				// Passes false to StopCharacter, where the other stop calls here pass true.
				actCharWalkContainer.StopCharacter(false);
			}
 
			// string.Empty makes SetDestinationPoint fall back to the active container.
			this.SetDestinationPoint(pos, string.Empty);
			actCharWalkContainer.FindPath();
		}
	}

	public void OnAxisMove(Vector2 position){

		if(actCharWalkContainer != null ){
			//reset initial variables
			actCharWalkContainer.PathFound = false;

			// Resets path finding instead of stopping, then uses FindDirectPath rather than
			// FindPath.
			actCharWalkContainer.ResetPathFinding();
			
			this.SetDestinationPoint(position, string.Empty);
			actCharWalkContainer.FindDirectPath();
		}

	}

	private void SendArrivedEvent(string charId){
		// Arrival is always dispatched as a bubbling walkArrived event with an empty id; the
		// character travels in charId.
		WalkEvent lWE = new WalkEvent("walkArrived", true, string.Empty);
		lWE.charId = charId;
		this.DispatchEvent(lWE);
	}

	private void SendTriggerEvent(string eventName, bool bubbles, string gId){
		WalkEvent lWE = new WalkEvent(eventName, bubbles, gId);
		this.DispatchEvent(lWE);
	}
}
}
