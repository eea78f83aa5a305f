/*
 * Loads XML descriptions of interactive objects into containers of script blocks, condition blocks
 * and step components, then finds and runs those scripts in response to interactions, queued
 * delays and asynchronous requests. ParseXML turns each GameObject element into a
 * ScriptGameObjectContainer. It stores that container either in a shared dictionary or in one of
 * three per-character dictionaries chosen by character ID. Every lookup tries the shared
 * dictionary before the one picked by SetActiveCharScripts, and keys take the form goID-blockID,
 * the same form saved on condition blocks during parsing. A foreground script is tracked in
 * actScript along with its finish and sequence-mode listeners, while delayed or async scripts run
 * on extra ScriptHandler components added to the same GameObject. Screen changes and credits
 * requested during a script are held in switches and carried out when the script ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Linq;
using RaltaVan;
using RaltaVan.Interface;
using RaltaVan.Script;
using RaltaVan.Script.ScriptElements;
using RaltaVan.Script.ScriptType;

/// <summary>
/// A <c>ScriptHandler</c> class. If you are witing the word <c>my</c>, you mean the one that is currently running
/// It is responsible for the execution of Scripts. An example is to display a movie when a script is called
/// It will store all scripts of the GameObject, wich is has attached to
/// 
/// IMPORTANT:  The desc-file has to be called <c>objectname_desc</c>
///             This desc-file needs to be placed in the directory <c>scripts</c> of GameContainer
/// 
///             The XML-Root has to be a <c>Descriptions</c>
///             Each child is a <c>GameObject</c>. Each gameobject has to contain the attribute <c>goID</c>
///             For each gameobject you can create a <c>Script</c>. This has to end with the <c>_scr</c> suffix. 
///             Each script can contain <c>ScriptType</c> wich reflects the current to-be-executed state.
///             for example: <c>DisplaySoundScript</c> 
/// </summary>
namespace RaltaVan.Script
{
	public class ScriptHandler : SeldevexSprite, Starling.IAnimatable
	{
		#region variables
		/// <summary>
		/// Stores all scripts in a the scriptDictionary
		/// </summary>
        private Dictionary<string, Script> scriptDictionary;

        /// <summary>
        /// Containers parsed from files loaded without a character ID, keyed by goID; every lookup
        /// checks this dictionary first.
        /// </summary>
        private Dictionary<string, ScriptGameObjectContainer> GoContainer;
        /// <summary>
        /// Per-character containers for CH_00, CH_10 and CH_20. ParseXML creates each one the first
        /// time it stores an object for that character, so any of them can still be null.
        /// </summary>
        private Dictionary<string, ScriptGameObjectContainer> robertGoContainer;
        private Dictionary<string, ScriptGameObjectContainer> lauraGoContainer;
        private Dictionary<string, ScriptGameObjectContainer> hackGoContainer;
        /// <summary>
        /// Refers to one of the three per-character dictionaries, set by SetActiveCharScripts. It
        /// is the second place lookups search, and it is null until a character whose file was
        /// already parsed is selected.
        /// </summary>
        private Dictionary<string, ScriptGameObjectContainer> activeCharGoContainer;

        /// <summary>
        /// Pending delayed scripts; AdvanceTime adds time to them and starts each one whose delay
        /// has passed.
        /// </summary>
        private List<ScriptQueuedElement> scriptQueue;
        /// <summary>
        /// True while the location screen has been told to work the queue. EnqueueScript checks it
        /// so the queue is started only once, and StopWorkingQueue acts only when it is set.
        /// </summary>
        public bool WorkingQueue;

		/// <summary>
		/// Foreground script started by HandleScript. CancelScript, SkipScriptStep and FosFosTimer
		/// act on it, and ScriptReachedEnd clears it.
		/// </summary>
		private Script actScript;
		public bool HandlingScript;
		/// <summary>
		/// Set while a running script has switched sequence mode on; CancelScript refuses to cancel
		/// while it is true.
		/// </summary>
		public bool SeqModeOn;
        /// <summary>
        /// When false, the end of the current script leaves the global sequence flag and the skip
        /// button as they are. ScriptReachedEnd resets it to true after one use.
        /// </summary>
        private bool endSeqMode = true;
        /// <summary>
        /// Set by RequestChangeScreenToID to defer a screen change until the current script ends;
        /// savedLSID and savedEP hold the target screen and entry point.
        /// </summary>
        private bool exitSwitch = false;
        /// <summary>
        /// Set when the requested screen is CREDIT, so that ScriptReachedEnd starts the credits
        /// instead of dispatching scriptFinished.
        /// </summary>
        private bool creditSwitch = false;
        /// <summary>
        /// Set when an exit block is started by interaction, so a screen change request is carried
        /// out at once instead of being deferred; it is cleared at script end.
        /// </summary>
        private bool quickExitSwitch = false;

        private string savedLSID;
        private string savedEP;

        #region parsing variables
        /// <summary>
        /// Parsing variables
        /// </summary>
        private bool pGameObjectContainer;
		/// <summary>
		/// Container being filled for the current GameObject element during ParseXML; it is reset
		/// to null after being stored.
		/// </summary>
		private ScriptGameObjectContainer pSGOC;

		private bool pScriptBlock;
		/// <summary>
		/// ID of the ScriptBlock element being parsed. It names each step GameObject and forms the
		/// second half of the goID-blockID key.
		/// </summary>
		private string pScriptBlockID;
		private ScriptBlock actPScriptBlock;

        private bool pConditionBlock;
        private ScriptConditionBlock actPConditionBlock;

		private bool pScript;
		private Script actPScript;
        /// <summary>
        /// loopID read from the current Script element and passed along with the script to its
        /// condition block.
        /// </summary>
        private int pLoopID;

		private bool pSentence;
		private ScriptDisplayBubble actPDisplayBubble;
        private string actParsedText;
        private bool parsingPlainText;

		private string currentStringVal;
		private bool isComplete;

        /// <summary>
        /// Block key held while StartScriptBlockWithIDAndWaitForFeedback waits for the
        /// feedback-removed event.
        /// </summary>
        private string waitingScriptBlockID;

		private Script runningScript;
		/// <summary>
		/// RunningScriptsDictionary for Asyncronous scripts (this dictionary holds the scripts that are currently running)
		/// </summary>
		public Dictionary<string, Script> RunningScriptsDictionary;
        /// <summary>
        /// Name of the description resource actually loaded, including the localization suffix or
        /// the shortened fallback name.
        /// </summary>
        [SerializeField] private string descFile;

        private RewiredExtension.RewiredStack stack;
        /// <summary>
        /// Read from the GameContainer in the parameterless constructor. The fallback paths draw
        /// random quote blocks from sqHandler and read the active player from ls.
        /// </summary>
        private StandardQuoteHandler sqHandler;
        private RaltaVan.LocationScreen.LocationScreen ls;

		#endregion
		#endregion
		
		#region constructor

        private ScriptHandler(string gDescFile = null)
        {
        }

        /// <summary>
        /// Reads the input stack, the standard quote handler and the current location screen
        /// through GameContainer.GetGC() at construction time.
        /// </summary>
        private ScriptHandler()
        {
          this.stack = RewiredExtension.RewiredStack.GetStack();
          GameContainer gc = GameContainer.GetGC();
          this.sqHandler = gc.ActStandardQuoteHandler;
          this.ls = gc.ActLS;
        }

		/// <summary>
		/// Adds a ScriptHandler to owner and prepares it. The dictionaries and the queue are
		/// created before parsing because ParseXML writes into GoContainer. With a null gDescFile
		/// no file is parsed; StartAsyncScriptWithID uses this to create its empty helper handlers.
		/// </summary>
		public static ScriptHandler CreateAndAddScriptHandler(GameObject owner, string gDescFile = null)
        {
			//--> create instance
			ScriptHandler instance = owner.AddComponent<ScriptHandler>();
            instance.InitContainer();

            instance.descFile = gDescFile;
			instance.scriptDictionary = new Dictionary<string, Script>();
            instance.GoContainer = new Dictionary<string, ScriptGameObjectContainer>();
            instance.scriptQueue = new List<ScriptQueuedElement>();

            instance.isComplete = false;
            instance.SeqModeOn = false;
            instance.exitSwitch = false;

            // Holds scripts started by StartAsyncScriptWithID, keyed by their goID-blockID key.
            instance.RunningScriptsDictionary = new Dictionary<string, Script>();

            if (gDescFile != null)
                instance.ParseDescriptionsFile(gDescFile);

			return instance;
		}
		#endregion
		#region XML parsing

        /// <summary>
        /// Accepts only CH_00, CH_10 and CH_20 and ignores any other charId without a message. The
        /// file's objects go into that character's dictionary instead of GoContainer.
        /// </summary>
        public void AddCharDescFile(string xmlFileName, string charId)
        {
            if (charId == "CH_00" ||
                    charId == "CH_10" ||
                    charId == "CH_20")
                {
                    ParseDescriptionsFile(xmlFileName, charId);
                }
        }

		/// <summary>
		/// Points activeCharGoContainer at the dictionary for the named character; unknown names
		/// leave the current choice unchanged. If that character's file has not been parsed yet,
		/// the field becomes null and lookups use only GoContainer.
		/// </summary>
		public void SetActiveCharScripts(string name){
			switch(name){
                case "CH_00":
                    activeCharGoContainer = robertGoContainer;
				break;
				case "CH_10":
					activeCharGoContainer = lauraGoContainer;
				break;
				case "CH_20":
					activeCharGoContainer = hackGoContainer;
				break;
				default:
				break;
			}
		}
        /// <summary>
        /// Resolves a localized resource name and parses it, ignoring null or empty names. The
        /// localization suffix is appended first. If no TextAsset exists under that name, the last
        /// three characters are dropped and loading is tried again. If neither name exists, an
        /// error is logged and descFile keeps its old value.
        /// </summary>
        private void ParseDescriptionsFile(string gDescFileName, string charName = "")
        {
            if (string.IsNullOrEmpty(gDescFileName)) return;
            string locFileName = gDescFileName + SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();
            TextAsset nFile = Resources.Load<TextAsset>(locFileName);
			if (!nFile) { // try load alternative version without script suffix
                // Example: with a three-character suffix, room_desc plus the suffix falls back to
                // room_desc itself.
                locFileName = locFileName.Substring(0, locFileName.Length - 3);
                nFile = Resources.Load<TextAsset>(locFileName);
			}
                        
			if (!nFile) {
                Debug.LogError("!*CRIT-ERROR: ScriptHandler -> Could not find file: " + locFileName);
				return;
			}
            descFile = locFileName; // save current desc file 
            ParseXML(nFile.text, charName);
        }

		/// <summary>
		/// Builds containers from an XML string whose root holds GameObject elements. Each
		/// GameObject must have a Scripts child. Each ConditionBlock in a ScriptBlock becomes a
		/// condition block, and each Script inside it becomes a new child GameObject carrying one
		/// component per step element, in document order. XElement.Parse throws on malformed text,
		/// and casting a missing attribute to int or float throws, so numeric attributes such as
		/// loopID are required.
		/// </summary>
		public void ParseXML(string givenXML, string charName = "") {
			XElement ScriptParser = XElement.Parse(givenXML);

			foreach (XElement currentGameObjectContainer in ScriptParser.Elements("GameObject")) {
                // visibleAtStart goes through GetBoolValFromText, so only YES or yes make the
                // object visible, and a missing attribute gives false.
                pSGOC = new ScriptGameObjectContainer((string)currentGameObjectContainer.Attribute("goID"),
															GetBoolValFromText((string)currentGameObjectContainer.Attribute("visibleAtStart")),
															(string)currentGameObjectContainer.Attribute("description"));
				foreach (XElement currentScriptBlock in currentGameObjectContainer.Element("Scripts").Elements("ScriptBlock")) {
					pScriptBlockID = (string)currentScriptBlock.Attribute("scriptID");
                    actPScriptBlock = new ScriptBlock(pScriptBlockID);
                    
                    // The block ID sets the object's interaction type. When several of use, talk,
                    // exit and take are present, the one parsed last wins; any other ID leaves the
                    // type unchanged.
                    switch (pScriptBlockID)
                    {
                        case "use":
                            pSGOC.InteractionType = Feedback.USE_FEEDBACK;
                            break;
                        case "talk":
                            pSGOC.InteractionType = Feedback.TALK_FEEDBACK;
                            break;
                        case "exit":
                            pSGOC.InteractionType = Feedback.EXIT_FEEDBACK;
                            break;
                        case "take":
                            pSGOC.InteractionType = Feedback.TAKE_FEEDBACK;
                            break;
                        default: break;

                    }
					if (currentGameObjectContainer.Element("Scripts").HasElements) {
						foreach (XElement currentConditionBlock in currentScriptBlock.Elements("ConditionBlock")) {
							// An unknown or missing conditionType logs an error and is treated as
							// Always.
							actPConditionBlock = new ScriptConditionBlock(GetConditionTypeForString((string)currentConditionBlock.Attribute("conditionType")));
							// Only Compare blocks read op, a and b; an unknown op becomes
							// NotDefined without a message.
							if (actPConditionBlock.ConditionType == ConditionType.Compare) {
								actPConditionBlock.SetConditionOperator(GetOperatorTypeForString((string)currentConditionBlock.Attribute("op")), (string)currentConditionBlock.Attribute("a"), (string)currentConditionBlock.Attribute("b"));
							}
							foreach (XElement currentScript in currentConditionBlock.Elements("Script")) {
								// Each Script gets its own GameObject named after the block ID and
								// added as a child of this handler; the step components are
								// attached to it.
								GameObject underTheScriptObject = new GameObject(pScriptBlockID);
								actPScript = Script.CreateAndAddScript(underTheScriptObject, pScriptBlockID);
								AddChild(underTheScriptObject, false);
								pLoopID = (int)currentScript.Attribute("loopID");

								// Each child element is tested against every step name in turn.
								// Names that match nothing are skipped silently, and steps are
								// added in document order.
								foreach (XElement scriptStep in currentScript.Elements()) {
									if (scriptStep.Name == "Sentence") {
										// Sentence takes talkingCharacter and mood from the
										// element, and speechID and text from its Text child. A
										// Sentence without a Text child throws when the speechID
										// is read.
										actPDisplayBubble = ScriptDisplayBubble.CreateAnddAddScriptDisplayBubble(underTheScriptObject, (string)scriptStep.Attribute("talkingCharacter"), null, (string)scriptStep.Attribute("mood"));
										actPDisplayBubble.SetSpeechIDWithString((string)scriptStep.Element("Text").Attribute("speechID"));
										actParsedText = (string)scriptStep.Element("Text");
										actPDisplayBubble.SetText(actParsedText);
                                        actParsedText = null;

										actPScript.AddScriptStep(actPDisplayBubble);
										actPDisplayBubble = null;
									}

									if (scriptStep.Name == "SoundBubble") {
										// The y position is negated, so yPos 120 is passed as
										// -120. speechID is optional and is applied after the step
										// is added.
										var act = ScriptDisplaySoundBubble.CreateAndAddScriptDisplaySoundBubble(underTheScriptObject, (int)scriptStep.Attribute("xPos"), -(int)scriptStep.Attribute("yPos"), (string)scriptStep.Attribute("text"));
										actPScript.AddScriptStep(act);
                                        if (scriptStep.Attribute("speechID") != null) act.SetSpeechIDWithString((string)scriptStep.Attribute("speechID"));
									}

                                    if (scriptStep.Name == "StartDialogue")
									{
										var act = ScriptStartDialogue.CreateAndAddScriptStartDialogue(underTheScriptObject, (string)scriptStep.Attribute("fileName"), (int)scriptStep.Attribute("did"));
										actPScript.AddScriptStep(act);
									}

                                    if (scriptStep.Name == "SetIdlePose")
                                    {
                                        var act = ScriptSetIdlePose.CreateAnddAddScriptSetIdlePose(underTheScriptObject, (string)scriptStep.Attribute("charId"), (string)scriptStep.Attribute("mouth"),
                                                                                                   (string)scriptStep.Attribute("eyes"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ExitScreen"){
                                        var act = ScriptExitScreen.CreateAndAddScriptExitScreen(underTheScriptObject, (string)scriptStep.Attribute("toLoadID"), (string)scriptStep.Attribute("entryPoint"), (string)scriptStep.Attribute("charID"));
                                        // A missing FadeOut keeps the step's own default; NO turns
                                        // fading off and any other value turns it on.
                                        if ((string)scriptStep.Attribute("FadeOut") != null){
                                            if ((string)scriptStep.Attribute("FadeOut") == "NO")
                                                act.fadeOut = false;
                                            else
                                                act.fadeOut = true;
                                        }
                                        actPScript.AddScriptStep(act);
									}

                                    if (scriptStep.Name == "WalkTo"){
                                        // The y coordinate is negated here too: y 300 becomes
                                        // -300.
                                        var act = ScriptWalkto.CreateAndAddScriptWalkto(underTheScriptObject, new Vector2((int)scriptStep.Attribute("x"), -(int)scriptStep.Attribute("y")),(string)scriptStep.Attribute("chID"));
                                        actPScript.AddScriptStep(act);
									}

                                    if (scriptStep.Name == "PlayAni"){

                                        // Optional attributes: isSubAnim defaults to false and
                                        // uses the XML boolean cast (true or 1, so YES would
                                        // throw). mood defaults to empty, and followUp defaults to
                                        // true and accepts YES/yes. wait goes through
                                        // GetBoolValFromText, so a missing wait means false.
                                        bool isSubAnim = false;
                                        XAttribute isSubAnimAttribute = scriptStep.Attribute("isSubAnim");
                                        if (isSubAnimAttribute != null && !string.IsNullOrEmpty(isSubAnimAttribute.Value))
                                        {
                                            isSubAnim = (bool) isSubAnimAttribute;
                                        }

                                        string mood = string.Empty;
                                        XAttribute moodAttribute = scriptStep.Attribute("mood");
                                        if (moodAttribute != null && !string.IsNullOrEmpty(moodAttribute.Value))
                                        {
                                            mood = (string) moodAttribute;
                                        }

                                        bool followUp = true;
                                        XAttribute followUpAttribute = scriptStep.Attribute("followUp");
                                        if (followUpAttribute != null && !string.IsNullOrEmpty(followUpAttribute.Value))
                                        {
                                            followUp = GetBoolValFromText(followUpAttribute.Value);
                                        }

                                        var act = ScriptPlayAnim.CreateAnddAddScriptPlayAnim(underTheScriptObject,
                                                    (string)scriptStep.Attribute("object"),
                                                    (string)scriptStep.Attribute("type"),
                                                    (string)scriptStep.Attribute("extra"),
                                                    mood,
                                                    isSubAnim,
                                                    GetBoolValFromText((string)scriptStep.Attribute("wait")),
                                                    followUp
                                        );

                                        actPScript.AddScriptStep(act);
                                    }

									if (scriptStep.Name == "PlayMovie"){
										ScriptPlayMovie act;
										// hideAfter defaults to false when absent; when present,
										// only YES or yes turn it on.
										if (scriptStep.Attribute("hideAfter") != null)
										{
											act = ScriptPlayMovie.CreateAndAddScriptPlayMovie(
												underTheScriptObject,
												(string)scriptStep.Attribute("fileName"),
												GetBoolValFromText((string)scriptStep.Attribute("hideAfter"))
											);
										}
										else{
											act = ScriptPlayMovie.CreateAndAddScriptPlayMovie(
												underTheScriptObject,
												(string)scriptStep.Attribute("fileName"),
												false
											);
										}
										actPScript.AddScriptStep(act);
									}

									if (scriptStep.Name == "PlaySound"){
										var act = ScriptPlaySound.CreateAndAddScriptPlaySound(underTheScriptObject,
																								(string)scriptStep.Attribute("soundID"),
																								(float)scriptStep.Attribute("delay"));
										actPScript.AddScriptStep(act);
									}

                                    if (scriptStep.Name == "PlaySFX"){
                                        var act = ScriptPlaySFX.CreateAndAddScriptPlaySFX(underTheScriptObject,
                                                                                                    (string)scriptStep.Attribute("sfxFile"), 
                                                                                                    GetBoolValFromText((string)scriptStep.Attribute("wait")));
                                        actPScript.AddScriptStep(act);
                                    }

									if (scriptStep.Name == "SetFlutenose"){
                                        var act = ScriptSetFlutenose.CreateAndAddScriptSetFlutenose(underTheScriptObject, GetBoolValFromText((string)scriptStep.Attribute("active")));
										actPScript.AddScriptStep(act);
									}

                                    if (scriptStep.Name == "HideFlutenose")
                                    {
                                        ScriptHideFlutenose act = ScriptHideFlutenose.Create(underTheScriptObject);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "LearnSong")
                                    {
                                        ScriptLearnSong act = ScriptLearnSong.CreateAndAddScriptLearnSong(underTheScriptObject, (string)scriptStep.Attribute("song"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ModInventory"){
                                        // Any type other than ADD, including a missing one, means
                                        // remove.
                                        ModifyType mt = (((string)scriptStep.Attribute("type") == "ADD")) ? ModifyType.AddItem : ModifyType.RemoveItem;
                                        var act = ScriptModifyInventory.CreateAnddAddScriptModifyInventory(underTheScriptObject, mt, (string)scriptStep.Attribute("itemID"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ModLSGFX"){
                                        // The action follows the same ADD rule. objType CHAR
                                        // selects a character and anything else a graphic, and
                                        // layer is passed only when present, otherwise null.
                                        ObjectAction mt = (((string)scriptStep.Attribute("type") == "ADD")) ? ObjectAction.Add : ObjectAction.Remove;
                                        ObjectType ot = (((string)scriptStep.Attribute("objType") == "CHAR")) ? ObjectType.Char : ObjectType.GFX;

                                        ScriptModifyLsGfx act;
                                        if (scriptStep.Attribute("layer") != null)
                                        {
                                            act = ScriptModifyLsGfx.CreateAndAddScriptModifyLsGfx(underTheScriptObject, (string)scriptStep.Attribute("objectID"), mt, ot, (string)scriptStep.Attribute("layer"));
                                        }
                                        else
                                        {
                                            act = ScriptModifyLsGfx.CreateAndAddScriptModifyLsGfx(underTheScriptObject, (string)scriptStep.Attribute("objectID"), mt, ot, null);
                                        }
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ModLSIA"){
                                        // Only the exact value ENABLE enables; anything else
                                        // disables.
                                        bool enable = (((string)scriptStep.Attribute("type") == "ENABLE"));
                                        var act = ScriptModifyIA.CreateAndAddScriptModifyIa(underTheScriptObject, (string)scriptStep.Attribute("iaID"), enable);
                                        actPScript.AddScriptStep(act);
                                    }

									if (scriptStep.Name == "EnqueueScript") {
										var act = ScriptEnqueue.CreateAndAddScriptEnqueue(
											underTheScriptObject, 
											(string)scriptStep.Attribute("scriptID"), 
											(float)scriptStep.Attribute("delay"),
											(string)scriptStep.Attribute("async") != "NO");
										actPScript.AddScriptStep(act);
									}

                                    if (scriptStep.Name == "EnqueueRand")
                                    {
                                        // The random enqueue takes min and max instead of a fixed
                                        // delay, and both are required.
                                        ScriptEnqueue act = ScriptEnqueueRand.CreateAndAddScriptEnqueueRand(
                                            underTheScriptObject,
                                            (string)scriptStep.Attribute("scriptID"),
                                            (float)scriptStep.Attribute("min"),
                                            (float)scriptStep.Attribute("max"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "SayRand")
                                    {
                                        // SayRand adds the random quote component without passing
                                        // any values, while RandomQuote further down passes
                                        // charId, quoteType and quoteId.
                                        var act = underTheScriptObject.AddComponent<ScriptRandomQuote>();
                                        actPScript.AddScriptStep(act);
                                    }

									if (scriptStep.Name == "StopEnqueuedScript") {
										var act = StopEnqueue.CreateaAndAddStopEnqueue(underTheScriptObject, (string)scriptStep.Attribute("scriptID"));
										actPScript.AddScriptStep(act);
									}

                                    if (scriptStep.Name == "CombineItem"){
                                        var act = ScriptCombineItems.CreateAndAddScriptCombineItems(underTheScriptObject, (string)scriptStep.Attribute("itemA"), (string)scriptStep.Attribute("itemB"), (string)scriptStep.Attribute("resultID"));
										actPScript.AddScriptStep(act);
                                    }

									if (scriptStep.Name == "Seq") {
										var act = ScriptSeqModeChange.CreateAndAddScriptSeqModeChange(underTheScriptObject, (string)scriptStep.Attribute("mode"));
										actPScript.AddScriptStep(act);
									}

									if (scriptStep.Name == "ChangeAnimLayerVis") {
										var act = ScriptSetLayerVisOfAnim.CreateAndAddScriptSetLayerVisOfAnim(underTheScriptObject, (string)scriptStep.Attribute("charID"),
                                                                                                              (string)scriptStep.Attribute("animName"), (string)scriptStep.Attribute("layerName"), 
                                                                                                              GetBoolValFromText((string)scriptStep.Attribute("state")));
										actPScript.AddScriptStep(act);
									}

                                    if (scriptStep.Name == "ModDialogue")
                                    {
                                        bool enable = (((string)scriptStep.Attribute("type") == "ENABLE"));
                                        var act = ScriptModDialogue.CreateAndAddScriptModDialogue(underTheScriptObject, (string)scriptStep.Attribute("topicID"), enable);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "HandleFlute")
                                    {
                                        // glow must be exactly YES to mark the note as glowing,
                                        // and note is a required integer.
                                        bool isGlowNote = ((string)scriptStep.Attribute("glow") == "YES");
                                        ScriptHandleFluteNote act = ScriptHandleFluteNote.CreateAndAddFluteNote(underTheScriptObject, (int)scriptStep.Attribute("note"), isGlowNote);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "SwitchWA")
                                    {
                                        // This step and EnableWalk are created on the handler's
                                        // own GameObject instead of the script's child object.
                                        var act = ScriptSwitchWA.CreateAndAddScriptSwitchWA(gameObject, (string)scriptStep.Attribute("waFile"), (string)scriptStep.Attribute("charID"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "WarpCharacter")
                                    {
                                        // scale stays 0 when the attribute is missing or empty.
                                        // destX and destY are required and, unlike WalkTo, are not
                                        // negated.
                                        var scale = 0f;

                                        if (scriptStep.Attribute("scale") != null && !string.IsNullOrEmpty(scriptStep.Attribute("scale").Value))
                                        {
												scale = (float) scriptStep.Attribute("scale");
                                        }

                                        var act = ScriptWarpCharacter.CreateAndAddScriptWarpCharacter(underTheScriptObject, 
                                                    (string)scriptStep.Attribute("chID"), 
                                                    (int)scriptStep.Attribute("destX"), 
                                                    (int)scriptStep.Attribute("destY"),
                                                    scale);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "EnableWalk")
                                    {
                                        var act = ScriptEnableWalk.Create(gameObject, GetBoolValFromText((string)scriptStep.Attribute("enable")), (string)scriptStep.Attribute("charID"));
                                        actPScript.AddScriptStep(act);   
									}

                                    if (scriptStep.Name == "ModChar")
                                    {
                                        ObjectAction mt = (((string)scriptStep.Attribute("type") == "ADD")) ? ObjectAction.Add : ObjectAction.Remove;
                                        var act = ScriptModifyChar.CreateAndAddScriptModifyChar(underTheScriptObject, (string)scriptStep.Attribute("charID"), mt, (string)scriptStep.Attribute("LS"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ModOrientation")
                                    {
                                        string orientation = (string)scriptStep.Attribute("orientation");
                                        ScriptModOrientation act = ScriptModOrientation.CreateAndAddScriptModOrientation(underTheScriptObject, (string)scriptStep.Attribute("charID"), orientation);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ScrollTo")
                                    {
                                        // animated needs exactly YES, while screenLock also
                                        // accepts yes through GetBoolValFromText.
                                        bool animated = ((string)scriptStep.Attribute("animated") == "YES");
                                        bool screenLock = GetBoolValFromText((string) scriptStep.Attribute("screenLock"));
                                        var act = ScriptScrollTo.Create(underTheScriptObject, 
                                                                        (int)scriptStep.Attribute("coord"), 
                                                                        (int)scriptStep.Attribute("speed"), 
                                                                        animated,
                                                                        screenLock);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "CameraLockAndSave")
                                    {
                                        var act = ScriptCameraLockAndSave.Create(underTheScriptObject, GetBoolValFromText((string) scriptStep.Attribute("ignoreOrientation")));
											actPScript.AddScriptStep(act);
                                    }
                                    if (scriptStep.Name == "CameraFreeAndReset")
                                    {
                                        // reset and wait default to false when missing, but
                                        // duration and delay are required floats.
                                        var act = ScriptCameraFreeAndReset.Create(underTheScriptObject, GetBoolValFromText((string) scriptStep.Attribute("reset")), (float) scriptStep.Attribute("duration"), (float) scriptStep.Attribute("delay"), GetBoolValFromText((string) scriptStep.Attribute("wait")));
											actPScript.AddScriptStep(act);
                                    }
                                    if (scriptStep.Name == "CameraScrollTo")
                                    {
                                        // x and y are passed as written, without the negation
                                        // applied to xPos/yPos in other steps.
                                        var act = ScriptCameraScrollTo.Create(underTheScriptObject, 
                                                (float) scriptStep.Attribute("x"), 
                                                (float) scriptStep.Attribute("y"), 
                                                (float) scriptStep.Attribute("duration"), 
                                                (float) scriptStep.Attribute("delay"), 
                                                GetBoolValFromText((string) scriptStep.Attribute("wait")));
											actPScript.AddScriptStep(act);
                                    }
                                    if (scriptStep.Name == "CameraZoomTo")
                                    {
                                        var act = ScriptCameraZoomTo.Create(underTheScriptObject, 
                                                (float) scriptStep.Attribute("size"), 
                                                (float) scriptStep.Attribute("duration"), 
                                                (float) scriptStep.Attribute("delay"), 
                                                GetBoolValFromText((string) scriptStep.Attribute("wait")));
											actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "Wait")
                                    {
                                        var act = ScriptWait.Create(underTheScriptObject, (float) scriptStep.Attribute("duration"));
											actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "SetScrollAnchor")
                                    {
                                        // As with SoundBubble, yPos is negated before use.
                                        var act = ScriptSetScrollAnchor.CreateAndAddScriptSetScrollAnchor(underTheScriptObject, (int)scriptStep.Attribute("xPos"), -(int)scriptStep.Attribute("yPos"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ExitDialog")
                                    {
                                        // handleExit must be exactly YES.
                                        bool setHandleExit = ((string) scriptStep.Attribute("handleExit") == "YES");
                                        ScriptQuitDialogue act = ScriptQuitDialogue.CreateAndAddDialogue(underTheScriptObject, setHandleExit);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ModInterface")
                                    {
                                        // The interface is shown only when show is SHOW; any other
                                        // value hides it.
                                        bool show = ((string)scriptStep.Attribute("show") == "SHOW");
                                        ScriptModifyInterface act = ScriptModifyInterface.CreateAnddAddScriptModifyInterface(underTheScriptObject, (string)scriptStep.Attribute("interfaceID"), show);
                                        actPScript.AddScriptStep(act);
                                    }

									if (scriptStep.Name == "Text") {
										parsingPlainText = true;
										if (actPDisplayBubble != null){
										    actPDisplayBubble.SetSpeechIDWithString((string)scriptStep.Attribute("speechID"));
                                        }
									}

                                    if (scriptStep.Name == "CustomCode")
                                    {
                                        bool wait = false;
                                        // wait is optional and is false when missing or empty.
                                        if(scriptStep.Attribute("wait") != null && !string.IsNullOrEmpty(scriptStep.Attribute("wait").Value))
                                        {
                                            wait = GetBoolValFromText((string)scriptStep.Attribute("wait"));
                                        }
                                        var act = ScriptCustomCode.CreateAndAddScriptCustomCode(underTheScriptObject, (string)scriptStep.Attribute("codeID"), wait);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "Tutorial")
                                    {
                                        ScriptTutorial act = ScriptTutorial.CreateAndAddScriptTutorial(underTheScriptObject, (string) scriptStep.Attribute("codeID"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "SaveGame")
                                    {
                                        ScriptSaveGame act = underTheScriptObject.AddComponent<ScriptSaveGame>();
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "StopRunningScript")
                                    {
                                        // The step receives the key of the block being parsed. For
                                        // example, goID door and block use give door-use, the same
                                        // form GetScriptWithKey splits.
                                        ScriptStopRunningScript act = ScriptStopRunningScript.CreateAndAddScriptStopRunningScript(underTheScriptObject, pSGOC.GoID + "-" + pScriptBlockID);
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "MovHider")
                                    {
                                        var act = ScriptMovHider.CreateAndAddScriptMovHider(underTheScriptObject, (string)scriptStep.Attribute("movID"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "StartCredits")
                                    {
                                        ScriptStartCredit act = underTheScriptObject.AddComponent<ScriptStartCredit>();
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "UnlockAch")
                                    {
                                        var act = ScriptUnlockAch.CreateAndAddScriptUnlockAch(underTheScriptObject, (string)scriptStep.Attribute("achID"), (float)scriptStep.Attribute("percentage"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ChangeSkin")
                                     {
                                        bool addToOld = false;
                                        // addToOld is optional and needs exactly YES.
                                        if (scriptStep.Attribute("addToOld") != null && !string.IsNullOrEmpty(scriptStep.Attribute("addToOld").Value))
                                        {
                                            addToOld = ((string)scriptStep.Attribute("addToOld") == "YES");
                                        }
                                        var act = ScriptChangeSkin.CreateAnddAddScriptChangeSkin(underTheScriptObject, (string)scriptStep.Attribute("objectName"), (string)scriptStep.Attribute("skinName"), addToOld);
                                            actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "ChangeActChar")
                                    {
                                        var act = ScriptChangeActChar.CreateaAndAddChangeActChar(underTheScriptObject, (string)scriptStep.Attribute("charId"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "LockChar")
                                    {
                                        // toLock uses the XML boolean cast, so it needs true or 1,
                                        // and a missing value throws.
                                        var act = ScriptLockChar.CreateAndAddScriptLockChar(underTheScriptObject, (string)scriptStep.Attribute("charId"), (bool)scriptStep.Attribute("toLock"));
                                        actPScript.AddScriptStep(act);
                                    }

                                    if (scriptStep.Name == "MoveHackTransition")
                                    {
                                        var scale = 0f;
                                        if (scriptStep.Attribute("scale") != null && !string.IsNullOrEmpty(scriptStep.Attribute("scale").Value))
                                        {
                                            scale = (float)scriptStep.Attribute("scale");
                                        }
                                        // fq uses the XML boolean cast and is required; scale
                                        // defaults to 0 as in WarpCharacter.
                                        var act = ScriptMoveHackTransition.CreateAndAddScript(underTheScriptObject, (bool)scriptStep.Attribute("fq"), scale);
                                        actPScript.AddScriptStep(act);
                                    }
                                    if (scriptStep.Name == "SetZPosition") 
                                    { 
                                        var act = ScriptSetZPosition.Create(underTheScriptObject, (int)scriptStep.Attribute("z"), (string)scriptStep.Attribute("charID"));
                                        actPScript.AddScriptStep(act);
                                    }
                                    if (scriptStep.Name == "RandomQuote")
                                    {
                                        // quoteId is empty when missing, while charId and
                                        // quoteType are passed as null when absent.
                                        string quoteId = string.Empty;
                                        XAttribute quoteIdAttrib = scriptStep.Attribute("quoteId");
                                        if(quoteIdAttrib != null && !string.IsNullOrEmpty(quoteIdAttrib.Value))
                                        {
                                            quoteId = (string)quoteIdAttrib;
                                        }

                                        var act = ScriptRandomQuote.CreateAndAddScriptRandomQuote(underTheScriptObject, (string)scriptStep.Attribute("charId"), (string)scriptStep.Attribute("quoteType"), quoteId);
                                        actPScript.AddScriptStep(act);
                                    }
								}
								// The finished script is registered on its condition block with
								// its loopID. The reference is then dropped so the next Script
								// element starts fresh.
								actPConditionBlock.AddScript(actPScript, pLoopID);
								actPScript = null;
							}
							actPScriptBlock.AddCondition(actPConditionBlock);
							// The condition block stores the goID-blockID key; for goID door and
							// block talk that is door-talk.
							actPConditionBlock.SaveCompleteScriptID(pSGOC.GoID + "-" + pScriptBlockID);
							actPConditionBlock = null;
						}
					}
					// The block is stored in the container under its ID, even when it had no
					// condition blocks.
					pSGOC.AddScriptBlock(actPScriptBlock, pScriptBlockID);
					actPScriptBlock = null;
				}
                // An empty charName sends the container to GoContainer, and each of the three
                // character IDs sends it to its own dictionary. Because the indexer assigns, a
                // later GameObject with the same goID replaces the earlier one.
                switch (charName)
                {
                    case "CH_00":
                        if (robertGoContainer == null)
                            robertGoContainer = new Dictionary<string, ScriptGameObjectContainer>();
                        robertGoContainer[pSGOC.GoID] = pSGOC;
                        break;
                    case "CH_10":
                        if (lauraGoContainer == null)
                            lauraGoContainer = new Dictionary<string, ScriptGameObjectContainer>();
                        lauraGoContainer[pSGOC.GoID] = pSGOC;
                        break;
                    case "CH_20":
                        if (hackGoContainer == null)
                            hackGoContainer = new Dictionary<string, ScriptGameObjectContainer>();
                        hackGoContainer[pSGOC.GoID] = pSGOC;
                        break;
                    default:
					    GoContainer[pSGOC.GoID] = pSGOC;
                        break;
                }
				//Set Look description for object
                GameContainer.GetGC().ActLS.SetIADesc(pSGOC.Description, pSGOC.GoID);
				pSGOC = null;
			}
		}

		/// <summary>
		/// Only YES and yes count as true; null, Yes, true and every other value give false.
		/// </summary>
		private bool GetBoolValFromText(string gString) {
			return (gString == "YES" || gString == "yes");
		}

        private ConditionType GetConditionTypeForString(string gString) {
            switch (gString)
            {
                case "ALWAYS":
                    return ConditionType.Always;
                case "COMPARE":
                    return ConditionType.Compare;
                case "ELSE":
                    return ConditionType.Else;
                default:
                    Debug.LogError("!---> ScriptHandler CRITICAL ERROR: Did not recognize Condition Type!");
                    return ConditionType.Always;
            }
        }

        /// <summary>
        /// Unknown or null input returns NotDefined with no log, unlike GetConditionTypeForString,
        /// which logs.
        /// </summary>
        private OperatorType GetOperatorTypeForString(string gString) {
            switch (gString)
            {
                case "GREATER":
                    return OperatorType.Greater;
                case "MINOR":
                    return OperatorType.Minor;
                case "EQUALS":
                    return OperatorType.Equals;
                case "ANDAND":
                    return OperatorType.AndAnd;
                case "OROR":
                    return OperatorType.OrOr;
                default:
                    return OperatorType.NotDefined;
            }
        }
		#endregion

		#region XLMLParsing
        /// <summary>
        /// Stores gScript under gString, replacing any earlier entry; Dispose disposes the scripts
        /// held here.
        /// </summary>
        public void AddScript(Script gScript, string gString) {
			scriptDictionary[gString] = gScript;
		}
        public void AddScriptBlock(ScriptBlock gScriptBlock, string gGOID) {
            Debug.LogError("Reviving dead method. Not so dead after all?");
            Application.Quit();
		}
        #endregion

        #region scriptQueue
        /// <summary>
        /// Adds a delayed start request, and starts queue processing when the queue is idle.
        /// Duplicates are allowed, so the same ID queued twice starts twice.
        /// </summary>
        public void EnqueueScript(string gScriptBlockID, float gDelay = 0f){
            ScriptQueuedElement temp = new ScriptQueuedElement(gScriptBlockID, gDelay);
            scriptQueue.Add(temp);
            if (WorkingQueue == false)
                StartWorkingQueue();
        }
		/// <summary>
		/// Removes every pending entry with that ID and stops queue processing once nothing is
		/// left.
		/// </summary>
		public void StopEnqueueScript(string gScriptBlockID) {
			scriptQueue.RemoveAll(e => e.ScriptID == gScriptBlockID);
			if (scriptQueue.Count <= 0) {
				StopWorkingQueue();
			}
		}
        /// <summary>
        /// If a foreground script exists, this clears any pending screen change and sequence mode,
        /// cancels the script and lets interfaces open again. It then makes the async script stored
        /// under gSID the foreground script. The dictionary indexer throws KeyNotFoundException if
        /// gSID was never started.
        /// </summary>
        public void StopActScript(string gSID)
        {
			if (actScript != null)
			{
                savedLSID = null;
                savedEP = null;
                exitSwitch = false;
				actScript.CancelScript();
                SeqModeOn = false;
                GameContainer.GetGC().ActInterface.noMoreInterfaces = false;
			}
            actScript = RunningScriptsDictionary[gSID];
        }
		/// <summary>
		/// Tells the location screen to start working the queue; the flag keeps EnqueueScript from
		/// starting it twice.
		/// </summary>
		private void StartWorkingQueue() {
			GameContainer.GetGC().ActLS.StartWorkingScriptQueue();
			WorkingQueue = true;
		}
		private void StopWorkingQueue() {
			if (WorkingQueue) {
				GameContainer.GetGC().ActLS.StopWorkingScriptQueue();
				WorkingQueue = false;
			}
		}
        #endregion

        /// <summary>
        /// Forwards the timer to the foreground script and does nothing when none is running.
        /// </summary>
        public void FosFosTimer()
        {
			if (actScript!=null)
				actScript.FosfosTimer();
        }

		/// <summary>
		/// Adds seconds to each queued element and starts those whose PassedTime is strictly
		/// greater than Delay. Removing at i and stepping i back keeps the loop from skipping the
		/// next element. With [A, B] and A due, A is removed and i goes to -1 and then 0, which now
		/// holds B.
		/// </summary>
		public void AdvanceTime(float seconds){
            if (scriptQueue.Count > 0 && WorkingQueue == true)
            {
                ScriptQueuedElement tempElement;
                for (int i = 0; i < scriptQueue.Count; i++)
                {
                    tempElement = scriptQueue[i];
                    tempElement.AddTime(seconds);
                    if (tempElement.PassedTime > tempElement.Delay)
                    {
                        StartAsyncScriptWithID(tempElement.ScriptID);
                        scriptQueue.RemoveAt(i);
                        i--;
                    }
                }
            }
			// Runs even when the queue was not being worked, so an empty queue always ends in
			// StopWorkingQueue, which itself does nothing when not working.
			if (scriptQueue.Count <= 0){
				StopWorkingQueue();
			}
        }

        /// <summary>
        /// Finds the script by its goID-blockID key, marks it async and runs it on a new
        /// ScriptHandler added to this GameObject with no description file. This handler listens
        /// for asyncScriptFinished so it can remove the helper. The script is recorded in
        /// RunningScriptsDictionary so StopActScript can find it. A key that resolves to nothing
        /// only logs a warning.
        /// </summary>
        public void StartAsyncScriptWithID(string gSID){
			Script temp = GetScriptWithKey(gSID);
            if (temp != null){
                temp.IsAsync = true;
                temp.AddEventListener<AsyncScriptEvent>("asyncScriptFinished", AsyncReachedEnd);
                ScriptHandler asyncHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject);
                temp.AsyncHandler = asyncHandler;
                RunningScriptsDictionary[gSID] = temp;
				asyncHandler.HandleCustomScript(temp);					
            }else{
                Debug.LogWarning("ScriptHandler: async with ID " + gSID + " not found");
            }
        }

        /// <summary>
        /// Called when an async script ends; StopsRunning also clears the foreground state. The
        /// helper handler component is destroyed and unlinked, and any deferred screen change is
        /// carried out. The listener is removed last, so this handler stops hearing from that
        /// script.
        /// </summary>
        public void AsyncReachedEnd(AsyncScriptEvent gEvent) {
            if (gEvent.StopsRunning)
            {
                actScript = null;
                HandlingScript = false;
            }
			Script sendingScript = gEvent.Script;
			sendingScript.IsAsync = false;
			GameObject.Destroy(sendingScript.AsyncHandler);
			sendingScript.AsyncHandler = null;
            if (exitSwitch)
            {
                GameContainer.GetGC().ActLS.RequestChangeScreenToID(savedLSID, savedEP);
                exitSwitch = false;
            }
			sendingScript.RemoveListener<AsyncScriptEvent>("asyncScriptFinished", AsyncReachedEnd);
        }
		/// <summary>
		/// Resolves a goID-blockID key to a script without running it; for example, door-use gives
		/// goID door and block use. A missing block whose ID starts with IT makes CH_20 play P_NOPE
		/// and returns null; other players get a random item-combine quote block, and
		/// CombinigOnScene is set. Any other missing block returns null, after ShowInventory is
		/// called if the inventory is up.
		/// </summary>
		public Script GetScriptWithKey(string gKey) {

			// The key is split at '-' and must contain at least one; the goID is looked for in
			// GoContainer first, then in the active character's dictionary.
			string tGOID = gKey.Split('-')[0];
            string tSID = gKey.Split('-')[1];
            ScriptGameObjectContainer tempGoCont;
            if (!GoContainer.TryGetValue(tGOID, out tempGoCont))
            {
                if (activeCharGoContainer == null || !activeCharGoContainer.TryGetValue(tGOID, out tempGoCont))
                {
                    Debug.LogError("ERROR: ScriptHandler => Could not find scriptBLOCK with ID: " + gKey);
                    return null;
                }
            }

			ScriptBlock tempScriptBlock = tempGoCont.GetScriptBlockForKey(tSID);
            if (tempScriptBlock == null){
                Debug.LogWarning("WARNING: ScriptHandler => Could not find scriptBLOCK with ID: " + tSID);
                if (tSID.Substring(0,2) == "IT"){
                    if (ls.actPlayer != null && ls.actPlayer.objectID == "CH_20"){
                        ls.GetPlayerObjectByID("CH_20").PlayAnimationWithGivenKey("P_NOPE", true);
                        return null;
                    }

                    tempScriptBlock = sqHandler.GetRandomScriptBlockForType(RQType.ITCombine, ls.actPlayer.objectID);
                    GameContainer.GetGC().ActInterface.actItemCont.CombinigOnScene = true;
                }
                else{
                    if (GameContainer.GetGC().ActInterface.inventoryIsUp)
                        GameContainer.GetGC().ActInterface.ShowInventory();
                    return null;
                }
            }
			// A null script from the block is logged but still returned.
			Script tempScript = tempScriptBlock.GetScript();
			if (tempScript == null) {
				Debug.LogError("ERROR: ScriptHandler => Could not get script");
			}
			return tempScript;
		}
		/// <summary>
		/// Starts the script for a goID-blockID key in the foreground and returns whether one was
		/// started. A missing IT block plays P_NOPE for CH_20 and returns false. For other players
		/// it runs a random item-combine quote, ends every combination mode and returns true.
		/// </summary>
		public bool StartScriptBlockWithID(string gKey) {
            string tGOID = gKey.Split('-')[0];
            string tSID = gKey.Split('-')[1];
            ScriptGameObjectContainer tempGoCont;
            if (!GoContainer.TryGetValue(tGOID, out tempGoCont))
            {
                if (activeCharGoContainer == null || !activeCharGoContainer.TryGetValue(tGOID, out tempGoCont))
                {
                    if (gKey != "beforeFadeIn" && gKey != "afterFadeIn" && gKey != "beforeFadeOut" && gKey != "afterFadeOut")
                        Debug.LogError("ERROR: ScriptHandler => Could not find scriptBLOCK with ID: " + gKey);
                    return false;
                }
            }

			ScriptBlock tempScriptBlock = tempGoCont.GetScriptBlockForKey(tSID);
            if (tempScriptBlock == null){
                // Missing blocks named beforeFadeIn, afterFadeIn, beforeFadeOut or afterFadeOut
                // are expected and are not logged.
                if (tSID != "beforeFadeIn" && tSID != "afterFadeIn" && tSID != "beforeFadeOut" && tSID != "afterFadeOut")
                    Debug.LogError("ERROR: ScriptHandler => Could not find scriptBLOCK with ID: " + tSID);
                if (tSID.Substring(0,2) == "IT"){
                    if (ls.actPlayer != null && ls.actPlayer.objectID == "CH_20"){
                        ls.GetPlayerObjectByID("CH_20").PlayAnimationWithGivenKey("P_NOPE", true);
                        return false;
                    }

                    tempScriptBlock = sqHandler.GetRandomScriptBlockForType(RQType.ITCombine, ls.actPlayer.objectID);
                    HandleScript(tempScriptBlock.GetScript());
                    GameContainer.GetGC().ActInterface.actItemCont.EndHotspotCombination();
                    GameContainer.GetGC().ActInterface.actItemCont.EndItemCombination();
                    GameContainer.GetGC().ActLS.actInterfaceManager.RemoveAllHotspots();
                    return true;
                }
                else
                {
                    return false;
                }
            }
			// Before a found script starts, item-combine mode ends both combinations, and
			// hotspot-combine mode also removes all hotspots.
			if (GameContainer.GetGC().ActInterface.actItemCont.ItemCombineMode) {
				GameContainer.GetGC().ActInterface.actItemCont.EndHotspotCombination();
				GameContainer.GetGC().ActInterface.actItemCont.EndItemCombination();
			}
			else if (GameContainer.GetGC().ActInterface.actItemCont.IACombineMode) {
				GameContainer.GetGC().ActInterface.actItemCont.EndHotspotCombination();
				GameContainer.GetGC().ActInterface.actItemCont.EndItemCombination();
				GameContainer.GetGC().ActLS.actInterfaceManager.RemoveAllHotspots();
			}

			Script tempScript = tempScriptBlock.GetScript();
			if (tempScript == null) {
				Debug.LogError("ERROR: ScriptHandler => Could not get script");
				return false;
			}
			HandleScript(tempScript);
            return true;
		}

        #region GoContainer has two scriptBlocks with same ID -> solution

			/// <summary>
			/// Starts the block that matches an object's interaction instead of a fixed key. With
			/// gInteract, the container's InteractionType picks use, talk, take or exit. Without
			/// it, look is used, except that exit objects always run exit. When no type applies and
			/// the CH_20 dictionary is active, use replaces look. Example: an object parsed with a
			/// talk block runs talk on interaction and look otherwise.
			/// </summary>
			public void StartScriptBlockWithIDAndInteract(string gID, bool gInteract){
				ScriptGameObjectContainer tempGoCont = null;
				if (!GoContainer.TryGetValue(gID, out tempGoCont)){
					if (activeCharGoContainer == null || !activeCharGoContainer.TryGetValue(gID, out tempGoCont)){
						return;
					}
				}
				string tempScriptID = "look";
				Feedback interactionType;
				if (gInteract || tempGoCont.InteractionType == Feedback.EXIT_FEEDBACK) {
					interactionType = tempGoCont.InteractionType;
				}else{
					interactionType = Feedback.NOT_DEFINED;
				}
				switch (interactionType){
				case Feedback.USE_FEEDBACK:
					tempScriptID = "use";
					break;
				case Feedback.TALK_FEEDBACK:
					tempScriptID = "talk";
					break;
				case Feedback.TAKE_FEEDBACK:
					tempScriptID = "take";
					break;
				case Feedback.EXIT_FEEDBACK:
					tempScriptID = "exit";
					break;
				default:
					if (activeCharGoContainer == hackGoContainer){
						tempScriptID = "use";
					}
					break;
				}
				ScriptBlock tempScriptBlock = tempGoCont.GetScriptBlockForKey(tempScriptID);
				// For a missing block, interaction falls back to a random LSInteract quote and
				// look to a random LSLook quote, while CH_20 plays P_NOPE instead. Any other
				// missing block reached without interaction just returns.
				if (tempScriptBlock == null){
					Debug.LogError("ERROR: ScriptHandler => Could not find scriptBLOCK with ID: " + gID + " mode: " + tempScriptID);
					if (gInteract) {
						if (ls.actPlayer != null && ls.actPlayer.objectID == "CH_20") {
							ls.GetPlayerObjectByID("CH_20").PlayAnimationWithGivenKey("P_NOPE", true);
						} else {
							tempScriptBlock = sqHandler.GetRandomScriptBlockForType(RQType.LSInteract, ls.actPlayer.objectID);
						}
					}
					else if (tempScriptID == "look") {
                         if (ls.actPlayer != null && ls.actPlayer.objectID == "CH_20") {
							ls.GetPlayerObjectByID("CH_20").PlayAnimationWithGivenKey("P_NOPE", true);
						}else { 
                        	tempScriptBlock = sqHandler.GetRandomScriptBlockForType(RQType.LSLook, ls.actPlayer.objectID);
						}
					}
					else{
						return;
					}
					// P_NOPE leaves the block null, so nothing further runs.
					if (tempScriptBlock == null){
						return;
					}
				}
				Script tempScript = tempScriptBlock.GetScript();
				if (tempScript == null){
					Debug.LogError("ERROR: ScriptHandler => Could not get script");
					return;
				}
				// Only an exit started by interaction makes the next screen change request happen
				// at once.
				if (tempScriptID == "exit" && gInteract){
					quickExitSwitch = true;
				}
				HandleScript(tempScript);
			}
		#endregion

		/// <summary>
		/// Uses the same lookup order as the key-based methods and returns null when neither
		/// dictionary has the goID.
		/// </summary>
		public ScriptGameObjectContainer GetGoObjectForID(string gGOID) {
            ScriptGameObjectContainer tempGoCont;
            if (!GoContainer.TryGetValue(gGOID, out tempGoCont))
            {
                if (activeCharGoContainer == null || !activeCharGoContainer.TryGetValue(gGOID, out tempGoCont))
                {
                    return null;
                }
            }
            return tempGoCont;
		}

		/// <summary>
		/// Cancels the foreground script, then starts gScriptID either immediately or once the
		/// location screen reports that feedback was removed. The ID is kept in
		/// waitingScriptBlockID until it starts. If the cancel is refused in sequence mode, the new
		/// block is still started.
		/// </summary>
		public void StartScriptBlockWithIDAndWaitForFeedback(string gScriptID, bool gWaitFF = false) {
			waitingScriptBlockID = gScriptID;
			CancelScript();
			//Execute next script either with no-wait or with ff
			if (gWaitFF) {
				GameContainer.GetGC().ActLS.AddEventListener<RaltaVan.Events.Event>(LocationScreen.LocationScreen.EVENT_TYPE_FEEDBACK_REMOVED, FeedbackDone);
			}
			else {
				StartScriptBlockWithID(waitingScriptBlockID);
				waitingScriptBlockID = null;
			}
		}
        /// <summary>
        /// Unsubscribes first so it runs once per wait, then starts the stored block and clears the
        /// stored ID.
        /// </summary>
        private void FeedbackDone(RaltaVan.Events.Event gEvent) {
			GameContainer.GetGC().ActLS.RemoveListener<RaltaVan.Events.Event>(LocationScreen.LocationScreen.EVENT_TYPE_FEEDBACK_REMOVED, FeedbackDone);
			StartScriptBlockWithID(waitingScriptBlockID);
			waitingScriptBlockID = null;
		}
        /// <summary>
        /// CREDIT only sets creditSwitch, so the credits start when the foreground script ends.
        /// Other targets are saved and deferred through exitSwitch until ScriptReachedEnd or
        /// AsyncReachedEnd. When quickExitSwitch is set, the screen changes now instead and nothing
        /// stays pending.
        /// </summary>
        public void RequestChangeScreenToID(string gLSID, string gEntryPoint) {

            if (gLSID == "CREDIT")
            {
                creditSwitch = true;
            }
            else
            {
                savedLSID = gLSID;
                savedEP = gEntryPoint;
                exitSwitch = true;

                if (quickExitSwitch)
                {
                    GameContainer.GetGC().ActLS.RequestChangeScreenToID(savedLSID, savedEP);
                    exitSwitch = false;
                }
            }
		}
		/// <summary>
		/// Asks the foreground script to skip its current step and does nothing when none is
		/// running.
		/// </summary>
		public void SkipScriptStep() {
			if (actScript != null) {
				actScript.SkipStep();
			}
		}

		/// <summary>
		/// Starts a script without making it the foreground one: actScript and HandlingScript stay
		/// as they are, and only sequence-mode and async-finished events are heard.
		/// StartAsyncScriptWithID calls this on the helper handler.
		/// </summary>
		public void HandleCustomScript(Script gScript) {
			gScript.AddEventListener<ScriptSeqModeEvent>("changeSeqMode", RecieveSeqModeEvent);			
			gScript.AddEventListener<AsyncScriptEvent>("asyncScriptFinished", AsyncReachedEnd);
			gScript.StartScript();
		}

        /// <summary>
        /// Makes gScript the foreground script and subscribes to its finish and sequence-mode
        /// events before starting it, so events raised during StartScript are already heard.
        /// actScript is assigned before the null check, so passing null clears the reference and
        /// returns with HandlingScript unchanged.
        /// </summary>
        public void HandleScript(Script gScript, bool gEndSeqMode = true) 
        {
            actScript = gScript;
            if (actScript == null) return;
            HandlingScript = true;

            // False keeps the global sequence flag and the skip button on after this script ends.
            endSeqMode = gEndSeqMode;

            actScript.AddEventListener<ScriptEvent>("scriptFinished", ScriptReachedEnd);		
			actScript.AddEventListener<ScriptSeqModeEvent>("changeSeqMode", RecieveSeqModeEvent);			
			actScript.StartScript();
		}
		/// <summary>
		/// Cancels and unsubscribes the foreground script only when it is being handled and
		/// sequence mode is off, and returns true in that case. With no script it quietly returns
		/// false. Otherwise it logs an error, returns false and leaves the script running.
		/// </summary>
		public bool CancelScript() {
			if (actScript == null) {
				return false;
			}
			if (HandlingScript && !SeqModeOn) {
				HandlingScript = false;
						
				actScript.CancelScript();
				actScript.RemoveListener<ScriptEvent>("scriptFinished", ScriptReachedEnd);
				actScript.RemoveListener<ScriptSeqModeEvent>("changeSeqMode", RecieveSeqModeEvent);
				actScript = null;

				return true;
			}
			Debug.LogError("ERROR COULD NOT QUIT SCRIPT!");
			return false;
		}
		/// <summary>
		/// Reports only the foreground script; async scripts on helper handlers are not counted.
		/// </summary>
		public bool ScriptRunning() {
			return (actScript != null);
		}

        #region events
        /// <summary>
        /// The value start turns sequence mode on: the context menu is removed, the skip button is
        /// shown, the upper interface is hidden and further interfaces are blocked. Any other mode
        /// value turns it off and undoes the flags and the skip button.
        /// </summary>
        private void RecieveSeqModeEvent(ScriptSeqModeEvent gEvent) {
            if (gEvent.SeqMode == "start")
            {
                SeqModeOn = true;
				SeldevexContainer.GetTheSeldevex().SeqModeON = true;
                InterfaceContainer tempIC = GameContainer.GetGC().ActInterface;
                LocationScreen.LocationScreen tempLS = GameContainer.GetGC().ActLS;
                tempLS.actInterfaceManager.RemoveActCM();
                tempIC.ShowSkriptSkipButton();
					GameContainer.GetGC().ActLS.actInterfaceManager.HideUpperInterface(); // PC edit, because fullscreen mode can't show interface on mouse-over
                tempIC.noMoreInterfaces = true;
            }
            else
            {
                SeqModeOn = false;
				SeldevexContainer.GetTheSeldevex().SeqModeON = false;
                GameContainer.GetGC().ActInterface.HideSkriptSkipButton();
                GameContainer.GetGC().ActInterface.noMoreInterfaces = false;
            }
        }

        /// <summary>
        /// Clears the foreground state and listeners and ends sequence mode locally. It also ends
        /// sequence mode globally unless endSeqMode was false, which is reset to true for the next
        /// script. Interfaces are unblocked, quickExitSwitch is cleared, and the inventory is shown
        /// again when it is up and no combination is in progress.
        /// </summary>
        private void ScriptReachedEnd(ScriptEvent gEvent) {
            HandlingScript = false;
            if (actScript != null) {
                actScript.RemoveListener<ScriptEvent>("scriptFinished",ScriptReachedEnd);
                actScript.RemoveListener<ScriptSeqModeEvent>("changeSeqMode",RecieveSeqModeEvent);
            }

            actScript = null;
            SeqModeOn = false;
            if (endSeqMode)
            {
                SeldevexContainer.GetTheSeldevex().SeqModeON = false;
                GameContainer.GetGC().ActInterface.HideSkriptSkipButton();
            }
            else
                endSeqMode = true;
            
            GameContainer.GetGC().ActInterface.noMoreInterfaces = false;
            quickExitSwitch = false;
            if (GameContainer.GetGC().ActInterface.inventoryIsUp && !GameContainer.GetGC().ActInterface.actItemCont.CombinigOnScene && !GameContainer.GetGC().ActInterface.actItemCont.IACombineMode)
                GameContainer.GetGC().ActInterface.ShowInventory();

            // Exactly one follow-up runs: a saved screen change, else the credits, else a
            // scriptFinished event dispatched from this handler.
            if (exitSwitch)
            {
                GameContainer.GetGC().ActLS.RequestChangeScreenToID(savedLSID, savedEP);
                exitSwitch = false;
            }else if (creditSwitch)
            {
                creditSwitch = false;
                SeldevexContainer.GetTheSeldevex().StartCredits();
            }else{
			    ScriptEvent tempEvent = new ScriptEvent("scriptFinished", false);
			    DispatchEvent(tempEvent);
            }
        }
        #endregion

        #region dispose
        /// <summary>
        /// Disposes every stored script and each container in the shared dictionary and the three
        /// character dictionaries, then empties the queue. activeCharGoContainer needs no separate
        /// handling because it refers to one of those dictionaries.
        /// </summary>
        public override void Dispose() {

            if (scriptDictionary != null)
            {
                foreach (Script script in scriptDictionary.Values)
                {
                    script.Dispose();
                }
                scriptDictionary = null;
            }

            if (RunningScriptsDictionary != null)
            {
                foreach (Script script in RunningScriptsDictionary.Values)
                {
                    // Entries that test false, as destroyed Unity objects do, are skipped.
                    if (!script) continue;
                    script.Dispose();
                }
                RunningScriptsDictionary = null;
            }

            if (GoContainer != null)
            {
                foreach (ScriptGameObjectContainer cont in GoContainer.Values)
                {
                    cont.Dispose();
                }
                GoContainer = null;
            }

            if (robertGoContainer != null)
            {
                foreach (ScriptGameObjectContainer cont in robertGoContainer.Values)
                {
                    cont.Dispose();
                }
                robertGoContainer = null;
            }

            if (hackGoContainer != null)
            {
                foreach (ScriptGameObjectContainer cont in hackGoContainer.Values)
                {
                    cont.Dispose();
                }
                hackGoContainer = null;
            }

            if (lauraGoContainer != null)
            {
                foreach (ScriptGameObjectContainer cont in lauraGoContainer.Values)
                {
                    cont.Dispose();
                }
                lauraGoContainer = null;
            }
            if (scriptQueue != null)
            {
                scriptQueue.Clear();
                scriptQueue = null;
            }
            actScript = null;
        }
        #endregion
	}
}
