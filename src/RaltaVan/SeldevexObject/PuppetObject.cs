/*
 * Builds a puppet character from a text animation file. A factory adds the component, runs three
 * Init steps and hooks up events; SetAtlasName then loads the file, and ParseAnimFile turns its
 * lines into PuppetAnimation objects registered on the animation handler, each made of PuppetClips
 * from the atlas with per-frame property tracks. Parsing keeps its progress in fields (current
 * animation, clip, fps, loop flag, layer parent) that ParseProperty reads, so line order in the
 * file matters. At run time the end of each animation is reported to RcvAnimationHandlerEvent,
 * which picks the follow-up animation and, for sideways moves, records a side in shared game data.
 */
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.Interface;
using RaltaVan.LocationScreen;
using RaltaVan.Starling;

namespace RaltaVan.SeldevexObject
{
	public class PuppetObject : CharacterObject {
		[SerializeField]
		private string atlasName;
		[SerializeField]
		private int animFPS;
		[SerializeField]
		private string pAnimName;
		[SerializeField]
		private PuppetClip pPuppetClip;
		[SerializeField]
		private PuppetAnimation pAnim;
		[SerializeField]
		private bool pFirstProp;
		[SerializeField]
		private bool pDoesLoop;
		[SerializeField]
		private string pLayerFather;
		
		public PuppetAnimation FirstPA;
		
		public string WheelPos;
		public string LeverPos;

		protected PuppetObject(LSAtlasManager gAtlasMgr, string gObjID, string gWheelPos = null, string gLeverPos = null) : base(gObjID) {
		}

		protected PuppetObject() {
		}
		
		/// <summary>
		/// Order matters: the third Init creates the animation handler that AddEventListener
		/// subscribes to, and stores the atlas manager that SetAtlasName needs later. The wheel and
		/// lever positions are kept only if both are given.
		/// </summary>
		public static PuppetObject CreateAndAndPuppetObject(GameObject owner, LSAtlasManager manager, string objectId,
			string wheelPosition = null, string leverPosition = null) {
			var po = owner.AddComponent<PuppetObject>();
			po.Init(objectId);
			po.Init();
			po.Init(manager, wheelPosition, leverPosition);
			po.AddEventListener();
			return po;
		}
		
		/// <summary>
		///   Passes a SpriteObject to the assigned animation if existing,
		///   which is necessary if a texture has to be replaced on the fly
		/// </summary>
		public void SetSpriteObjectForAnimation(string gAnimName, SeldevexSprite gObject)
		{
			//parse animation handler for specified animation
			var anim = ActAnimationHandler.GetAnimByKey(gAnimName) as PuppetAnimation;
			// An unknown key, or an animation that is not a PuppetAnimation, makes the cast yield
			// null, so nothing is set.
			if (anim != null)
			{
				anim.SetSpriteObject(gObject);
			}
		}

		/// <summary>
		/// Passes a SpriteObject to all existing animations that have the same name as the Character
		/// </summary>
		/// <param name="gObject">The SpriteObject that should be set for the animation. (normally the character)</param>
		public void SetSpriteObjectForAllAnimations(SeldevexSprite gObject)
		{
			// Covers every PuppetAnimation in the handler whatever its key; other animation types
			// are skipped.
			foreach (var anim in ActAnimationHandler.animationsDictionary.Values)
			{
				var puppetAnim = anim as PuppetAnimation;

				if (puppetAnim != null)
				{
					puppetAnim.SetSpriteObject(gObject);
				}
			}
		}
		
		public string GetLeverPos() {
			return LeverPos;
		}

		public string GetObjectID()
		{
			return objectID;
		}

		public override void StopTalking ()
		{
			;
		}

		/// <summary>
		/// Chains animations: when one ends, its name picks the next, e.g. "down" ends and "out"
		/// starts. The names are distinct, so at most one branch runs, and unlisted names start
		/// nothing.
		/// </summary>
		public virtual void RcvAnimationHandlerEvent (AnimationHandlerEvent gEvent)
		{
			if (gEvent.AnimName == "down")
			{
				PlayAnimationWithGivenKey ("out");
			}
			if (gEvent.AnimName == "up")
			{
				PlayAnimationWithGivenKey("idle");
			}

			if (gEvent.AnimName == "move_out")
			{
				PlayAnimationWithGivenKey("out");
			}
			if (gEvent.AnimName == "move_in")
			{
				PlayAnimationWithGivenKey("in");
			}
			// The stored side is the one the puppet ends up on: right_in leaves it right,
			// right_out puts it back left, and the left cases mirror this.
			if (gEvent.AnimName == "right_in") {
				GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fosFosPos", "right");
				PlayAnimationWithGivenKey("right");
			}
			if (gEvent.AnimName == "right_out") {
				GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fosFosPos", "left");
				PlayAnimationWithGivenKey("out");
			}
			if (gEvent.AnimName == "left_in") {
				GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fosFosPos", "left");
				PlayAnimationWithGivenKey("left");
			}
			if (gEvent.AnimName == "left_out") {
				GameState.GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fosFosPos", "right");
				PlayAnimationWithGivenKey("out");
			}

			if (gEvent.AnimName == "action")
			{
				PlayAnimationWithGivenKey("out");
			}

			if (gEvent.AnimName == "JumpUp_1" || gEvent.AnimName == "JumpUp_2" || gEvent.AnimName == "JumpUp_3" ||
				gEvent.AnimName == "JumpDown_1" || gEvent.AnimName == "JumpDown_2" || gEvent.AnimName == "JumpDown_3") {
				PlayAnimationWithGivenKey ("out");
			}
		}
		
		/// <summary>
		/// ParseAnimFile reads AtlasMgr for every '#' line, so Init with a manager must have run
		/// first; the manager reference is dropped once parsing ends.
		/// </summary>
		public void SetAtlasName(string gAtlas, string gFileName)
		{
			atlasName = gAtlas;
			ParseAnimFile(gFileName);
			AtlasMgr = null;
		}
		
		/// <summary>
		/// The handler is built with animFPS as it stands now, before any '+' line of the file can
		/// change it.
		/// </summary>
		protected void Init (LSAtlasManager manager, string gWheelPos = null, string gLeverPos = null) {
			AtlasMgr = manager;

			var animObject = new GameObject("AnimationHandler");
			ActAnimationHandler = AnimationHandler.CreateAndAddAnimationHandler(animObject, animFPS);
			AddChild(animObject);

			if (gWheelPos != null && gLeverPos != null) {
				WheelPos = gWheelPos;
				LeverPos = gLeverPos;
			}
		}
		
		protected void AddEventListener()
		{
			// Removing before adding keeps repeated calls, from the factory and from Awake, from
			// registering the handler twice.
			ActAnimationHandler.RemoveListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);
			ActAnimationHandler.AddEventListener<AnimationHandlerEvent> ("animHandlerAnimREnd", RcvAnimationHandlerEvent);

			// FindGameObjectWithTag returns null when nothing carries the tag, so GetComponent is
			// called only on a found object.
			var t_dispatchGameObject = GameObject.FindGameObjectWithTag("EnterFrameDispatcher");
			var t_dispatchObject = t_dispatchGameObject != null ? t_dispatchGameObject.GetComponent<DispatchEnterFrame>() : null;

			if (t_dispatchObject == null) {
				return;
			}

			t_dispatchObject.EnterFrameEvent -= OnEnterFrameHandler;
			t_dispatchObject.EnterFrameEvent += OnEnterFrameHandler;
		}

		/// <summary>
		/// Registers only when a handler is already present; the factory registers explicitly after
		/// Init has created one.
		/// </summary>
		private void Awake()
		{
			if (ActAnimationHandler != null) {
				AddEventListener();
			}
		}
		
        /// <summary>
        /// Splits the file on '\n' and dispatches on the first character: '+' starts an animation,
        /// '$' creates and registers a named PuppetAnimation, '#' builds a clip from an atlas
        /// texture, '&gt;' and '&lt;' set and clear the layer parent, and any other line containing
        /// '/' is a property track. A missing texture stops the loop, yet the method still returns
        /// true.
        /// </summary>
        private bool ParseAnimFile(string gAnimFile)
		{
			var t_text = Resources.Load<TextAsset>(gAnimFile).text;

			if (t_text.Length == 0) {
				Debug.LogError ("PuppetObject: TextFile is empty!");
				return false;
			}

			var t_lines = t_text.Split (new char[]{'\n'});
			
			if (t_text.Length == 0) {
				Debug.LogError ("Can't find the string! " + gAnimFile);
				return false;
			}

			int t_numClicks = 0;
			
			for (int i = 0; i < t_lines.Length; ++i) {
				var t_line = t_lines [i];

				if(t_line.Length == 0)
				{
					continue;
				}

				if (t_line.StartsWith ("+")) {
					//new Animation
					t_numClicks = 0;
					var t_split = t_line.Substring (1).Split (new char[]{ ':' });
					// For "+walk:24" the fps becomes 24; clips and property tracks created
					// afterwards use it.
					animFPS = int.Parse (t_split [1]);
				} else if (t_line.StartsWith ("$")) {
					var t_split = t_line.Substring (1).Split (new char[]{ ':' });
					pAnimName= t_split[0];
					t_numClicks++;
					// The third ':' field, trimmed, must be "yes" or "no"; anything else logs an
					// error and keeps the current loop flag.
					string t_testVariable = t_split [2];
					t_testVariable = t_testVariable.Trim ();

					if (t_testVariable == "yes") {
						pDoesLoop = true;
					}

					else if (t_testVariable == "no") {
						pDoesLoop = false;
					}
					else {
						Debug.LogError ("something went wrong");
					}

					var t_animObject= new GameObject ("PuppetAnimation");
					pAnim = PuppetAnimation.CreateAndAddPuppetAnimation (t_animObject, pDoesLoop);
					ActAnimationHandler.AddChild(t_animObject);
					// The loop flag is reset after use, so it never carries over to the next '$'
					// line. FirstPA is overwritten on each '$' line and holds the most recently
					// declared animation.
					pDoesLoop = false;
					ActAnimationHandler.AddAnimation(pAnim, pAnimName);
					this.FirstPA = pAnim; 

				} else if (t_line.StartsWith ("#")) {
					//new puppetclip
					var t_split = t_line.Substring (1).Split (new char[]{ ':' });
					var t_textureName = t_split [0];
					t_textureName = t_textureName.Trim ();
					
					// A name matching more than one atlas texture becomes a MovieClip at a fixed
					// 12 fps wrapped in a PuppetClip; a single texture is used directly.
					if (AtlasMgr.GetAtlasByName (atlasName).GetTextures (t_textureName).Count > 1 ) 
					{  
						var t_movieClipObject = new GameObject ("Movie Clip");
						
						var t_mclip = MovieClip.CreateAndAddMovieClip (t_movieClipObject, AtlasMgr.GetAtlasByName (atlasName).GetTextures(t_textureName), 12);
						AddChild(t_movieClipObject);

						if (t_mclip == null) {
							Debug.LogError ("AFPuppetObject: ERROR! Texture could not be found in " + atlasName + ": " + t_split [0]);
							break;
						}

						var t_pClipObject = new GameObject ("PuppetClip");

						pPuppetClip = PuppetClip.CreateAndAddPuppetClip (t_pClipObject, null, animFPS, t_textureName, t_mclip);
						AddChild(t_pClipObject);
					}
					
					else
					{
						
						var t_tex = AtlasMgr.GetAtlasByName (atlasName).GetTexture (t_textureName);
						if (t_tex == null) {
							Debug.LogError ("AFPuppetObject: ERROR! Texture could not be found in " + atlasName + ": " + t_split [0]);
							break;
						}

						var t_pClipObject = new GameObject ("PuppetClip");

						pPuppetClip = PuppetClip.CreateAndAddPuppetClip (t_pClipObject, t_tex, animFPS, t_textureName, null);
						AddChild(t_pClipObject);
					}

					// The clip is attached to the current animation lazily, by the first property
					// line that follows.
					pFirstProp = true;
					
				}
				
				else if(t_line.StartsWith(">"))
				{
					var t_split = t_line.Substring (1).Split (new char[]{ ':' });
					var t_name = t_split [0];
					t_name = t_name.Trim ();
					// Clips attached while this is set go under this layer name until a '<' line
					// clears it.
					pLayerFather = t_name;

				}
				
				else if(t_line.StartsWith("<"))
				{
					if (pLayerFather != null) 
					{
						pLayerFather = null;
					}
				}
				
				else 
				{
					// For example "Rotation/0:15:30" yields property "Rotation" and the values 0,
					// 15, 30; lines without '/' are ignored.
					var t_split = t_line.Split (new char[]{ '/' });

					if (t_split.Length > 1) {
						var t_split2 = t_split [1].Split (new char[]{ ':' });
						ParseProperty (t_split [0], t_split2);
					}
				}
				
			}

			return true;
        }

		/// <summary>
		/// Turns one property line into one or two PuppetData tracks with one frame per ':' value
		/// and attaches them to the current clip.
		/// </summary>
		private void ParseProperty(string gPropName, string[] gValues)
		{
			PuppetData pData = null;
			PuppetData pData2 = null;
			
			// Requires that a '$' and a '#' line came earlier, so that pAnim and pPuppetClip are
			// set.
			if(pFirstProp)
			{
				pAnim.AddClip(pPuppetClip, 0, 0, pLayerFather);
				pFirstProp = false;
			}
			
			// Values are "x=y"; x is negated and both are scaled by the device multiplier, so
			// "10=20" with multiplier 2 gives pivotX -20 and pivotY 40. An entry without '=' ends
			// the loop.
			if (gPropName == "Anchor Point" || gPropName == "Ankerpunkt") 
			{

				pData = new PuppetData("pivotX", animFPS);
				pData2 = new PuppetData("pivotY", animFPS);
				
				for (int i = 0; i < gValues.Length; ++i)
				{
					var t_split = gValues [i].Split (new char[]{ '=' });
					
					if(t_split.Length < 2)
					{
						break;
					}
					var t_x = float.Parse (t_split [0]);
					
					//Device multiplier!
					float t_mul = SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
					
					t_x = -t_x * t_mul;
					pData.AddFrame (t_x);
					
					var t_y = float.Parse (t_split [1]);
					t_y *= t_mul;
					pData2.AddFrame (t_y);
				}
			}

			else if (gPropName == "Rotation" || gPropName == "Drehung")
			{
				pData = new PuppetData ("rotation", animFPS);
				
				for (int i = 0; i < gValues.Length; ++i)
				{
					var t_rot = float.Parse (gValues [i]);
					pData.AddFrame (t_rot);
				}
			}

			else if (gPropName == "Opacity" || gPropName == "Deckkraft")
			{
				pData = new PuppetData ("alpha", animFPS);

				for (int i = 0; i < gValues.Length; ++i) 
				{
					// Opacity is a percentage: 50 becomes alpha 0.5.
					var t_alpha = float.Parse (gValues [i]) * 0.01f;
					pData.AddFrame (t_alpha);
				}
			}
			
			else if (gPropName == "Position") 
			{
				// Here y is negated instead of x: "10=20" with multiplier 2 gives x 20 and y -40.
				pData = new PuppetData("x", animFPS);
				pData2 = new PuppetData("y", animFPS);
				
				for (int i = 0; i < gValues.Length; ++i)
				{
					var t_split = gValues [i].Split (new char[]{ '=' });
					var t_xPos = float.Parse (t_split [0]) * SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
					pData.AddFrame (t_xPos);

					var t_yPos = -float.Parse (t_split [1]) * SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
					pData2.AddFrame (t_yPos);
				}
			}
			
			else if (gPropName =="Scale" || gPropName == "Skalierung")
			{
				pData = new PuppetData("scaleX", animFPS);
				pData2 = new PuppetData("scaleY", animFPS);
				
				for (int i = 0; i < gValues.Length; ++i) 
				{
					var t_split = gValues [i].Split (new char[]{ '=' });
					// Scale is a percentage per axis: "50=200" gives scaleX 0.5 and scaleY 2.
					var t_scaleX = float.Parse (t_split [0]) / 100;
					pData.AddFrame (t_scaleX);
					var t_scaleY = float.Parse (t_split [1]) / 100;
					pData2.AddFrame (t_scaleY);
				}
			}
	
			// Tracks with no frames are dropped. An unknown property name leaves both tracks null,
			// so only the pending clip attachment takes effect.
			if(pData != null)
			{
				if(pData.DataSetLength != 0)
				{
					pPuppetClip.AddPuppetData(pData);
					pAnim.SetPuppetClipListenerForPC(pPuppetClip);
				}
			}
			
			if(pData2 != null)
			{
				if(pData2.DataSetLength != 0)
				{
					pPuppetClip.AddPuppetData(pData2);
				}
			}


		}
    }
}
