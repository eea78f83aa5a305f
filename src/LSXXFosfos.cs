/*
 * Restores a location-screen character from the shared game state when Setup is called; Awake does
 * nothing. Setup creates or refreshes the character's record in the active location screen's set,
 * then sets which layers of the idle animation are visible. On a fresh record it hides the four
 * verzottelt layers and saves them as hidden; otherwise it applies the saved hidden list to all
 * eight layers. Last it subscribes the inherited frame handler to the tagged dispatcher, so Setup
 * needs a handler that already holds these layers, as LSXXFosfosBuilder builds them.
 */
using UnityEngine;

using RaltaVan.Events;
using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.GameState.Objects;
using RaltaVan.Starling;
using RaltaVan;

public class LSXXFosfos : CharacterObject
{
	private void Awake ()
	{
	}

	public void Setup ()
	{
		Debug.LogWarning ("make sure the objectID is set in the inspector!");
		// LS_GS_UNDEFINED means the active screen's set has no record for this objectID yet.
		int lXBlobData = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).CheckStatusOfObject (GameStateLSSet.LS_OBJ_CHAR, this.objectID);
		if (lXBlobData == GameStateLSSet.LS_GS_UNDEFINED) {
			// First visit: the record is created at this object's x and y, with empty layer and
			// skin, the idle animation, and on-screen set.
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).SetCharObjectWithID (this.objectID, new Vector2 (this.x, this.y), string.Empty, "idle", true, string.Empty);
		}
		else {
			// Existing record: it is rewritten with the current position, and its stored layer,
			// playing animation, on-screen flag and skin are kept.
			RaltaVan.GameState.Objects.CharObject rCharObj = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID);
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).SetCharObjectWithID (this.objectID, new Vector2 (this.x, this.y), rCharObj.CurrLayer, rCharObj.PlayingAnim, rCharObj.OnScreen, rCharObj.currentSkin);
		}
		this.DepthPoint = new Vector2 (0f, 0f);

		// This check reads the set with the fixed ID LSXX, while the rest of Setup uses the active
		// screen's ID, so the check and the writes refer to the same record only while LSXX is
		// active; the record must exist there, as there is no null check.
		if (GameStates.GetSharedGameDataInstance ().GetLSSetForID ("LSXX").GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").GsState == GameStateGeneralObject.LS_GS_FRESH) {
			// Each verzottelt layer is hidden on screen and its name is added to the stored hidden
			// list, so the else branch can restore the same visibility later.
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z1_verzottelt", false);
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").AddHiddenLayerName ("Z1_verzottelt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z2_verzottelt", false);
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").AddHiddenLayerName ("Z2_verzottelt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z3_verzottelt", false);
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").AddHiddenLayerName ("Z3_verzottelt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z4_verzottelt", false);
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").AddHiddenLayerName ("Z4_verzottelt");
		}
		else {
			// A layer is shown exactly when its name is not in the stored hidden list; for
			// example, a list holding only Z1_verzottelt hides that layer and shows the other
			// seven, including all four glatt layers.
			bool lXHLayer = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").CheckForHiddenLayer ("Z1_verzottelt");
			ActAnimationHandler.SetLayerOfAnim("idle", "Z1_verzottelt", !lXHLayer);

			lXHLayer = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").CheckForHiddenLayer ("Z2_verzottelt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z2_verzottelt", !lXHLayer);

			lXHLayer = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").CheckForHiddenLayer ("Z3_verzottelt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z3_verzottelt", !lXHLayer);

			lXHLayer = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").CheckForHiddenLayer ("Z4_verzottelt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z4_verzottelt", !lXHLayer);

			lXHLayer = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").CheckForHiddenLayer ("Z1_glatt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z1_glatt", !lXHLayer);

			lXHLayer = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").CheckForHiddenLayer ("Z2_glatt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z2_glatt", !lXHLayer);

			lXHLayer = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").CheckForHiddenLayer ("Z3_glatt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z3_glatt", !lXHLayer);

			lXHLayer = GameStates.GetSharedGameDataInstance ().GetLSSetForID (GameContainer.GetGC ().ActLS.lsID).GetCharObjectWithID (this.objectID).GetLayerPropForAnimID ("idle").CheckForHiddenLayer ("Z4_glatt");
			this.ActAnimationHandler.SetLayerOfAnim ("idle", "Z4_glatt", !lXHLayer);
		}
		// FindGameObjectWithTag returns null when no object has the tag, and the GetComponent call
		// then throws; each call to Setup adds the handler once more, so a second call makes it
		// run twice per event.
		GameObject.FindGameObjectWithTag ("EnterFrameDispatcher").GetComponent<DispatchEnterFrame> ().EnterFrameEvent += OnEnterFrameHandler;
	}
}
