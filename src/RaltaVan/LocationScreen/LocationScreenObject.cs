/*
 * Loads an animated location-screen object from an XML description in Resources under Data/,
 * builds its frame animations from a texture atlas, and records state changes in the shared game
 * state. The static factory attaches the component and stores the atlas manager. It then builds
 * the animation handler and subscribes to the enter-frame dispatcher, and only then parses,
 * because ParseXML needs both the atlas manager and ActAnimationHandler. Each unpaused frame
 * advances the handler; when an animation ends it replays ActStateID at once or, after SetDelay,
 * once the delay has passed. Dispose undoes both subscriptions where it can still find the
 * dispatcher.
 */
using System.Xml.Linq;
using UnityEngine;
using System.Collections.Generic;
using RaltaVan.Animation;
using RaltaVan.Starling;
using RaltaVan.GameState;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;

namespace RaltaVan.LocationScreen
{
	public class LocationScreenObject : GeneralGameObject
	{
		/// <summary>
		/// Created in SetupSprite at 12 fps; ParseXML registers the state animation and its layers
		/// on it under actStateDefinitionID.
		/// </summary>
		public AnimationHandler ActAnimationHandler;
		private string actDescFileName;
		private string textAtlasFileName;
		private Rect triggerRect;
		private TextureAtlas actTextureAtlas;
		/// <summary>
		/// Key replayed whenever an animation reaches its end; SetStateWithKey sets it.
		/// </summary>
		public string ActStateID;
		
		private LocationScreenObject(string gDescFileName,LSAtlasManager gAM)
		{
		
		}

		private LocationScreenObject ()
		{

		}

		private bool parsing = false;
		private string actStateDefinitionID;
		private LSAtlasManager actAtlasManager;
		/// <summary>
		/// When hasDelay is true, an ended animation waits delayInSeconds before replaying;
		/// currTime counts up only while waitingForDelay is true.
		/// </summary>
		private bool hasDelay = false;
		private float delayInSeconds;
		private float currTime;
		private bool waitingForDelay;

		public static LocationScreenObject CreateAndAddLocationScreenObject( GameObject owner,string gDescFileName,LSAtlasManager gAM )
		{
			
			LocationScreenObject tLSO = (LocationScreenObject) owner.AddComponent(typeof(LocationScreenObject));
			tLSO.Init("na");
			
			// Must be set before parsing, since ParseXML fetches the texture atlas through it.
			tLSO.actAtlasManager = gAM;
			
			// SetupSprite has to run before ParseDescriptionFile because ParseXML adds animations
			// to ActAnimationHandler, which SetupSprite creates.
			tLSO.SetupSprite();
			tLSO.ParseDescriptionFile(gDescFileName);
			tLSO.currTime = 0.0f;
			return tLSO;
		}

		public void SetupSprite()
		{			
		
			// create AnimationHandler object with 12fps
			ActAnimationHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"),12);
			// This listener drives the replay loop: every end of an animation goes through
			// AnimationReachedEnd.
			ActAnimationHandler.AddEventListener<AnimationControlEvent>("animationReachedEnd", AnimationReachedEnd);
			this.AddChild(ActAnimationHandler.gameObject, false);	
			GameObject enterframeDispatcher = GameObject.FindGameObjectWithTag("EnterFrameDispatcher");
			// Without this subscription the handler would never receive frame time and nothing
			// would animate; Dispose removes it.
			enterframeDispatcher.GetComponent<DispatchEnterFrame>().EnterFrameEvent += OnEnterFrameHandler;
		}

		private void AnimationReachedEnd(AnimationControlEvent e)
		{
			// With a delay, the animation is stopped and OnEnterFrameHandler restarts it later;
			// otherwise it restarts at once.
			if(hasDelay) {
				waitingForDelay = true;
				this.ActAnimationHandler.StopCurrentAnimation();
			} else {
				ActAnimationHandler.PlayAnimationWithKey(ActStateID,true,false);
			}
		}

		/// <summary>
		/// Nothing in this class clears hasDelay, so once set, every later loop waits gDelay
		/// seconds.
		/// </summary>
		public void SetDelay(float gDelay)
		{
			hasDelay = true;
			delayInSeconds = gDelay;
		}
	
		/// <summary>
		/// Both the animation and the delay timer freeze while the game is paused. Example: with a
		/// 2.0 s delay and PassedTime near 0.0167, about 120 frames pass before the replay, and any
		/// time beyond 2.0 is dropped when currTime resets to 0.
		/// </summary>
		public void OnEnterFrameHandler ( EnterFrameEvent e ){
			if(!SeldevexContainer.GetTheSeldevex().isPaused) {
				ActAnimationHandler.AdvanceTime(e.PassedTime);
				if(waitingForDelay) {
					currTime += e.PassedTime;
					if(currTime >= delayInSeconds) {
						waitingForDelay = false;
						currTime = 0.0f;
						ActAnimationHandler.PlayAnimationWithKey(ActStateID,true,false);
					}
				}
			}

		}
		
		/// <summary>
		/// Attaches sound file gSF to frame gFN of the animation registered under gState; an
		/// unknown state only logs an error.
		/// </summary>
		public void AddSoundFile(string gSF,string gState,int gFN)
		{
			GeneralAnimation tAAH = ActAnimationHandler.GetAnimByKey(gState);
			if(tAAH != null)
			{
				tAAH.PlaySoundWithFileName(gSF,gFN);
			}else
			{
				Debug.LogError("!---> CRITICAL ERROR!: AFLocationScreenObject anim "+gState+" on objectID "+objectID+" not found!");
			}
		}
		
		
		public void SetStateWithKey(string gKey)
		{
			// The "remove" key changes neither the animation nor the stored game state.
			if(gKey=="remove")
			{
				return;
			}
			this.ActAnimationHandler.PlayAnimationWithKey(gKey,false,false);
			ActStateID = gKey;
			//update the game state
			int tCheckbackVal = GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).CheckStatusOfObject(GameStateLSSet.LS_OBJ_GO,objectID);
			// An object not yet in the game state is stored with zero position and an empty layer;
			// an existing entry keeps its current position, stored layer and on-screen flag, and
			// only the state ID changes.
			if(tCheckbackVal == GameStateLSSet.LS_GS_UNDEFINED)
			{
				GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).SetLSObjectWithID(objectID,Vector3.zero,"",ActStateID,false);
			}else
			{
				GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).SetLSObjectWithID(objectID,transform.position,GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetLSObjectObjectWithID(objectID).CurrLayer,ActStateID,GameStates.GetSharedGameDataInstance().GetLSSetForID(GameContainer.GetGC().ActLS.lsID).GetLSObjectObjectWithID(objectID).OnScreen);
			}
		}
		
		
		public void ParseDescriptionFile(string gDescFileName)
		{
			
			if( string.IsNullOrEmpty(gDescFileName) )
			{
				return;
			}
			// Resources.Load takes the path without extension, so "npc1" loads the text asset
			// Data/npc1 from a Resources folder.
			string url = "Data/" + gDescFileName;
			
			TextAsset txt = Resources.Load<TextAsset>( url );
			if(!txt)
			{
				Debug.LogError("!*CRIT-ERROR: LocationScreenObject -> Could not find file: "+gDescFileName);
				return;
			}
			ParseXML( txt.text );
		}
		
		public void ParseXML( string  xmlString)
		{
			// XElement.Parse throws on malformed XML, and an explicit (int) cast of a missing
			// attribute throws, so a required attribute left out stops the parse.
			XElement ad = XElement.Parse(xmlString);
			
			
			// The object ID comes from the npcID attribute of the root element.
			this.objectID = (string) ad.Attribute("npcID");
			
			textAtlasFileName = (string) ad.Attribute("textureAtlasFile");
			
			actTextureAtlas = actAtlasManager.GetAtlasByName(textAtlasFileName);
			

			
			XElement  stateDefNode =   ad.Element ("stateDefinition");    
			
			actStateDefinitionID  = (string) stateDefNode.Attribute("stateID");
			
			XElement mcDef =  stateDefNode.Element ("movieClipDefinition");
			
			string tFrameSuffixString = (string) mcDef.Attribute("frameSuffix");
			int tFromInt = (int) mcDef.Attribute("from");
			int tToInt = (int) mcDef.Attribute("to");
			// A "Flag" suffix returns here, before any animation, trigger rect or depth point is
			// built.
			if(tFrameSuffixString == "Flag")
			{
				return;
			}

			
			MovieClip tMovieClip;
			
			string tFrameNrString;
			string tFrameNameToProcess;
			
			// from >= 0 builds numbered frames of four digits: suffix "walk" with from 3 to 5 loads
			// "walk0003", "walk0004", "walk0005"; 12 gives "walk0012".
			if(tFromInt >=0)
			{
				tFrameNrString = tFromInt.ToString("0000");
				tFrameNameToProcess = tFrameSuffixString+tFrameNrString;
				
				tMovieClip = MovieClip.CreateAndAddMovieClip (new GameObject("MovieClip"),actTextureAtlas.GetTextures(tFrameNameToProcess),1*12);
				
				for (int i = tFromInt+1; i <= tToInt; i++)
				{
					
					tFrameNrString = i.ToString("0000");
					
					tFrameNameToProcess = tFrameSuffixString+tFrameNrString;
					
					tMovieClip.AddFrame(actTextureAtlas.GetTexture(tFrameNameToProcess),null,-1);
				}
			}
			else if(tFromInt != -999)
			{
				tMovieClip =   MovieClip.CreateAndAddMovieClip (new GameObject("MovieClip"),actTextureAtlas.GetTextures(tFrameSuffixString),12);
			}else
			{
				
				 GameObject tgo = new GameObject("MovieClip");
				List<StarlingImageSO> tMovieClipTextureList =  new List<StarlingImageSO>();
				tMovieClipTextureList.Add(actTextureAtlas.GetTexture(tFrameSuffixString));
				tMovieClip = MovieClip.CreateAndAddMovieClip( tgo, tMovieClipTextureList, 1*12);
			}
			
			// create a NPC characteranimation from moveclip or movieclips
			CharacterAnimation tNPCAnim =  CharacterAnimation.CreateAndAddCharacterAnimation (new GameObject("CharacterAnimation"),tMovieClip,0,0,false);
			ActAnimationHandler.AddChild(tNPCAnim.gameObject, false);
			ActAnimationHandler.AddAnimation(tNPCAnim,actStateDefinitionID);
			
		
			// Only children named movieClipLayer become extra layers of the same state; other
			// child elements are skipped.
			if(mcDef.HasElements)
			{
				foreach (XElement mcLayerDef in mcDef.Elements())
				{
					
					if(mcLayerDef.Name == "movieClipLayer")
					{	
						tFrameSuffixString = (string) mcLayerDef.Attribute("frameSuffix");
						tFromInt = (int) mcLayerDef.Attribute("from");
						tToInt = (int) mcLayerDef.Attribute("to");
						
						
						if(tFromInt >=0)
						{
							tFrameNrString = tFromInt.ToString("0000");
							tFrameNameToProcess = tFrameSuffixString+tFrameNrString;
							
							tMovieClip = MovieClip.CreateAndAddMovieClip (new GameObject("MovieClip"),actTextureAtlas.GetTextures(tFrameNameToProcess),1*12);
							
							for (int i = tFromInt+1; i <= tToInt; i++)
							{
								
								tFrameNrString = i.ToString("0000");
								
								tFrameNameToProcess = tFrameSuffixString+tFrameNrString;
								
								tMovieClip.AddFrame(actTextureAtlas.GetTexture(tFrameNameToProcess),null,-1);
							}
						}
						else if(tFromInt != -999)
						{
							tMovieClip =   MovieClip.CreateAndAddMovieClip (new GameObject("MovieClip"),actTextureAtlas.GetTextures(tFrameSuffixString),12);
						}
						ActAnimationHandler.AddAnimationLayer(tMovieClip,actStateDefinitionID,0,0,"test");
					}
				}
			}
		
			int tWidthVal =  (int) ad.Element("triggerRectDefinition").Attribute("width");
			int tHeightVal =  (int) ad.Element("triggerRectDefinition").Attribute("height");
			// The trigger area's origin is 0,0; only its width and height come from the XML.
			triggerRect = new Rect(0,0,tWidthVal,tHeightVal);
			
			int DepthX =  (int) ad.Element("depthPointDefinition").Attribute("x");
			int DepthY =  (int) ad.Element("depthPointDefinition").Attribute("y");
			// The depth point is read from depthPointDefinition as whole numbers.
			this.DepthPoint = new Vector2(DepthX,DepthY);
		}
		
		/// <summary>
		/// The dispatcher lookup is checked for null here, so disposal still detaches the animation
		/// listener when the dispatcher object is gone.
		/// </summary>
		public override void Dispose()
		{
			RemoveChildren();
			GameObject tgo = GameObject.FindGameObjectWithTag("EnterFrameDispatcher");
			if (tgo != null)
			{
				DispatchEnterFrame dispatcher = tgo.GetComponent<DispatchEnterFrame>();
				if (dispatcher != null)
				{
					dispatcher.EnterFrameEvent -= OnEnterFrameHandler;
				}
			}
			ActAnimationHandler.RemoveListener<AnimationControlEvent>("animationReachedEnd", AnimationReachedEnd);
			base.Dispose ();
		}
	}
}
