/*
 * Loads item interaction scripts for each character from localized XML and runs them.
 * ParseDescriptionsFile finds the localized TextAsset, and ParseXML turns each ItemObject into a
 * ScriptGameObjectContainer holding ScriptBlocks, condition blocks and script steps, then files it
 * under the character id CH_00, CH_10 or CH_20. SetActiveItemScripts picks which of those
 * dictionaries ActiveItemGoContainer points at, and lookups by a 'goID-blockID' key go through it,
 * apart from one CH_20 look case. StartScriptBlockWithID resolves a key, including item pairs in
 * either order, and falls back to random standard quotes when no block matches. It passes the
 * result to HandleScript, which keeps one current script and listens for its end and its
 * sequence-mode changes. A delay queue advanced by AdvanceTime starts blocks later, and
 * ScriptReachedEnd resets the shared interface and sequence flags, then carries out any screen
 * change requested while the script ran.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Events;
using RaltaVan.Interface;
using RaltaVan.Script;
using RaltaVan.Script.ScriptElements;
using RaltaVan.Script.ScriptType;
using RaltaVan.LocationScreen;
using RaltaVan.GameState;

namespace RaltaVan.SeldevexObject
{
    /// <summary>
    /// A Unity component, since it is created with AddComponent, that inherits event dispatching.
    /// One instance serves all three character item sets, and every script step component built
    /// while parsing is added to the same GameObject it sits on.
    /// </summary>
    public class ItemScriptHandler : EventDispatcher
    {
        /// <summary>
        /// Per-character item dictionaries keyed by the ItemObject itemID, for CH_00 here and CH_10
        /// and CH_20 below. Each stays null until ParseXML stores a first item for its character
        /// id.
        /// </summary>
        public Dictionary<string, ScriptGameObjectContainer> RobertItemGoContainer { get; private set; }
        public Dictionary<string, ScriptGameObjectContainer> LauraItemGoContainer { get; private set; }
        public Dictionary<string, ScriptGameObjectContainer> HackItemGoContainer   { get; private set; }
        /// <summary>
        /// Refers to one of the three dictionaries above rather than a copy, so items parsed later
        /// for the active character are visible at once. It stays null until SetActiveItemScripts
        /// matches an id, and CheckScriptBlockID and StartScriptBlockWithID dereference it without
        /// a null check.
        /// </summary>
        public Dictionary<string, ScriptGameObjectContainer> ActiveItemGoContainer { get; private set; }
        public const string FINISHED_PARSING = "parsingFinished";
        /// <summary>
        /// Scripts stored by string key through AddScript and read by GetScriptWithKey and
        /// StartScriptWithID. The factory creates it and CleanData sets it to null.
        /// </summary>
        private Dictionary<string, Script.Script> scriptDictionary = null;
        /// <summary>
        /// Pending delayed starts. AdvanceTime removes each element once its delay has passed.
        /// </summary>
        private List<ScriptQueuedElement> scriptQueue = null;
        /// <summary>
        /// True between StartWorkingQueue and StopWorkingQueue. EnqueueScript checks it so that the
        /// location screen is asked to start working the queue only once per run.
        /// </summary>
        public bool WorkingQueue = false;
        private Script.Script actScript = null;
        /// <summary>
        /// Set by HandleScript and cleared by ScriptReachedEnd or CancelScript. CancelScript acts
        /// only while it is true.
        /// </summary>
        public bool HandlingScript = false;
        /// <summary>
        /// Follows the last sequence-mode event of the current script. While it is true,
        /// CancelScript refuses to cancel.
        /// </summary>
        public bool SeqModeOn = false;
        /// <summary>
        /// A screen change requested while a script runs is stored in these three fields.
        /// ScriptReachedEnd carries it out and then clears exitSwitch.
        /// </summary>
        private bool exitSwitch = false;
        private string savedLSID;
        private string savedEP;
        #region ParseVars
        private bool pGameObjectContainer;
        /// <summary>
        /// Working state of ParseXML: the container, block id, block, condition block and script
        /// being built live in fields shared by the nested loops. Most of them are set back to null
        /// once attached.
        /// </summary>
        private ScriptGameObjectContainer pSGOC;
        private bool pScriptBlock;
        private string pScriptBlockID;
        private ScriptBlock actPScriptBlock;
        private bool pConditionBlock;
        private ScriptConditionBlock actPConditionBlock;
        private bool pScript;
        private Script.Script actPScript;
        private int pLoopID;
        private bool pSentence;
        private ScriptDisplayBubble actPDisplayBubble;
        private string actParsedText;
        private bool parsingPlainText = false;
        private string currentStringVal = null;
        private bool isComplete;
        private string waitingScriptBlockID;
        #endregion

        /// <summary>
        /// The constructors are empty. Instances come from AddComponent in
        /// CreateAndAddItemScriptHandler, which also creates the dictionary and the queue, so an
        /// instance added any other way has both set to null.
        /// </summary>
        private ItemScriptHandler()
        { }

        private ItemScriptHandler(string gDescFile)
        { }

        /// <summary>
        /// Adds the handler to owner, creates its collections, marks owner to survive scene loads
        /// and optionally parses a file. A file given here is parsed with the default empty charId,
        /// which ParseXML's final switch does not store.
        /// </summary>
        public static ItemScriptHandler CreateAndAddItemScriptHandler(GameObject owner, string gDescFile = null)
        {
            ItemScriptHandler newInstance = owner.AddComponent<ItemScriptHandler>();
            newInstance.scriptDictionary = new Dictionary<string, Script.Script>();
            newInstance.scriptQueue = new List<ScriptQueuedElement>();

            // The owner and every component on it, including the parsed script steps, persist
            // across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(owner);

            if (gDescFile != null)
                newInstance.ParseDescriptionsFile(gDescFile);

            return newInstance;
        }

        public void AddItemDescFile(string xmlFileName, string charId)
        {
            // Ids other than these three are ignored without a message, so nothing is parsed for
            // them.
            if ((charId == "CH_00")||(charId == "CH_10")||(charId == "CH_20"))
            ParseDescriptionsFile(xmlFileName, charId);
        }

        public void SetActiveItemScripts(string name)
        {
            // An id outside the three cases leaves ActiveItemGoContainer as it was. The warning
            // below therefore fires only when no set was active before, or when the chosen
            // character's dictionary was never filled.
            switch (name)
            {
                case "CH_00":
                    ActiveItemGoContainer = RobertItemGoContainer;
                    break;
                case "CH_10":
                    ActiveItemGoContainer = LauraItemGoContainer;
                    break;
                case "CH_20":
                    ActiveItemGoContainer = HackItemGoContainer;
                    break;
            }

            if (ActiveItemGoContainer == null)
                Debug.LogWarning("Itemscripthandler: There is no item container for the selected character " + name);
        }
        //--- Parsing Item Scripts
        public void ParseDescriptionsFile(string gDescFileName, string charId = "")
        {
            // A null or empty name returns without loading anything.
            if (string.IsNullOrEmpty(gDescFileName))
                return;

            // Drops the last four characters, so a name like 'items.xml' becomes 'items', then
            // appends the suffix from the localization handler so that each language loads its own
            // asset.
            string descFileName = gDescFileName.Substring(0, gDescFileName.Length - 4) + SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();
			TextAsset EnvDescFile = Resources.Load<TextAsset>(descFileName);
            if (!EnvDescFile) 
            {
                // The retry trims three characters from the end of the already suffixed name, not
                // from the original file name.
                EnvDescFile = Resources.Load<TextAsset>(descFileName.Substring (0, descFileName.Length - 3)); //try without extensin
            }
			// When neither name loads, the error is logged and nothing is parsed, so the handler's
			// dictionaries stay as they were.
			if (!EnvDescFile) {
				Debug.LogError("!*CRIT-ERROR: ItemScriptHandler -> Could not find file: "+descFileName);
				return;
			}
            // charId is passed on unchanged and decides, in ParseXML, which character dictionary
            // receives the items.
            ParseXML(EnvDescFile.text, charId);
        }

        /// <summary>
        /// Builds one ScriptGameObjectContainer per ItemObject element: each ScriptBlock becomes a
        /// ScriptBlock keyed by its scriptID, each ConditionBlock a ScriptConditionBlock, and each
        /// Script inside it a Script whose children become step components in document order.
        /// Attributes read with (int) or (float) casts must be present and numeric, because LINQ to
        /// XML throws on a missing or malformed value, and XElement.Parse throws on malformed XML.
        /// Nothing here catches these exceptions, so items stored before a failure remain stored.
        /// </summary>
        public void ParseXML(string givenXML, string charId = "")
        {
            XElement requestedFile = XElement.Parse(givenXML);          

            foreach (XElement itemObject in requestedFile.Elements("ItemObject"))
            {

				// itemID becomes GoID and the key in the character dictionary, and description is
				// passed through. The (string) cast yields null when an attribute is missing.
				pSGOC = new ScriptGameObjectContainer((string)itemObject.Attribute("itemID"), false, (string)itemObject.Attribute("description"));
		

                // The Scripts element must exist. Without it, Element returns null and this loop
                // throws.
                foreach (XElement scriptBlock in itemObject.Element("Scripts").Elements("ScriptBlock"))
                {
                    pScriptBlockID = (string)scriptBlock.Attribute("scriptID");
                    actPScriptBlock = new ScriptBlock(pScriptBlockID);

                    // Each recognised block id overwrites InteractionType, so with blocks 'look'
                    // and then 'use' the container ends with USE_FEEDBACK. Other ids leave it
                    // unchanged.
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
                        case "look":
                            pSGOC.InteractionType = Feedback.LOOK_FEEDBACK;
                            break;
                        default:
                            break;
                    }

                    if (itemObject.Element("Scripts").HasElements)
                    {
                        foreach (XElement conditionBlock in scriptBlock.Elements("ConditionBlock"))
                        {
                            // A missing or unknown conditionType gives ConditionType.None.
                            ConditionType CT = GetConditionTypeForString((string)conditionBlock.Attribute("conditionType"));
                            actPConditionBlock = new ScriptConditionBlock(CT);

                            
                            // Only Compare blocks read op, a and b. A missing operand arrives as
                            // null, and an unknown op as NotDefined.
                            if (actPConditionBlock.ConditionType == ConditionType.Compare)
                            {
                                actPConditionBlock.SetConditionOperator(GetOperatorTypeForString((string)conditionBlock.Attribute("op")),
                                                                        (string)conditionBlock.Attribute("a"), (string)conditionBlock.Attribute("b"));
                            }
                                                        
                            foreach (XElement script in conditionBlock.Elements("Script"))
                            {

                                // A new Script component is added to this GameObject for every
                                // Script element and is given the enclosing block id, so several
                                // scripts in one block share that id.
                                actPScript = Script.Script.CreateAndAddScript(gameObject, pScriptBlockID);
                                // loopID is required. It is the key under which AddScript, at the
                                // end of this loop, files the script in the condition block.
                                pLoopID = (int)script.Attribute("loopID");

                                // Element names are compared case by case, and a name that matches
                                // no case adds no step and is skipped silently. Steps are appended
                                // in document order.
                                foreach (XElement elem in script.Elements())
                                {
                                    //reading a sentence of type "say"
                                    if (elem.Name == "Sentence")
                                    {
                                        //calling the constructor with speaking character, "background" and mood attributes
                                        actPDisplayBubble = ScriptDisplayBubble.CreateAnddAddScriptDisplayBubble(
                                            gameObject,
                                            (string)elem.Attribute("talkingCharacter"),
                                            null,
                                            (string)elem.Attribute("mood")
                                            );
                                        //setting speech ID according to current "Text" attribute       
                                        actPDisplayBubble.SetSpeechIDWithString((string)elem.Element("Text").Attribute("speechID"));
                                        //taking the text for this sentence
                                        actParsedText = (string)elem.Element("Text");
                                        actPDisplayBubble.SetText(actParsedText);
                                        actParsedText = null;
                                        //add script step
                                        actPScript.AddScriptStep(actPDisplayBubble);
                                        // Clearing the field keeps a later element of this script
                                        // from touching the finished bubble.
                                        actPDisplayBubble = null;
                                    }
                                    if (elem.Name == "SoundBubble")
                                    {
                                        // xPos and yPos are required integers. text may be
                                        // missing, in which case it arrives as null.
                                        ScriptDisplaySoundBubble dsb = ScriptDisplaySoundBubble.CreateAndAddScriptDisplaySoundBubble(gameObject, (int)elem.Attribute("xPos"),
                                            (int)elem.Attribute("yPos"), (string)elem.Attribute("text"));
                                        actPScript.AddScriptStep(dsb);

                                        if (elem.Attribute("speechID") != null)
                                        {
                                            dsb.SetSpeechIDWithString((string)elem.Attribute("speechID"));
                                        }
                                    }
                                    if (elem.Name == "PlaySFX")
                                    {
                                        // wait counts as true only for YES or yes, and a missing
                                        // attribute means false.
                                        ScriptPlaySFX psfx = ScriptPlaySFX.CreateAndAddScriptPlaySFX(gameObject, (string)elem.Attribute("sfxFile"), GetBoolValFromText((string)elem.Attribute("wait")));
                                        actPScript.AddScriptStep(psfx);
                                    }
                                    if (elem.Name == "StartDialogue")
                                    {
                                        // did is required and must be an integer.
                                        ScriptStartDialogue sdia = ScriptStartDialogue.CreateAndAddScriptStartDialogue(gameObject, (string)elem.Attribute("fileName"), (int)elem.Attribute("did"));
                                        actPScript.AddScriptStep(sdia);
                                    }
                                    if (elem.Name == "ExitScreen")
                                    {
                                        ScriptExitScreen ses = ScriptExitScreen.CreateAndAddScriptExitScreen(gameObject, (string)elem.Attribute("toLoadID"), (string)elem.Attribute("entryPoint"), (string)elem.Attribute("characterID"));
                                        // Only an explicit FadeOut attribute changes fadeOut: 'NO'
                                        // turns it off and any other value turns it on. Without
                                        // the attribute, the step keeps its default.
                                        if ((string)elem.Attribute("FadeOut") != null)
                                        {
                                            if ((string)elem.Attribute("FadeOut") == "NO")
                                                ses.fadeOut = false;
                                            else
                                                ses.fadeOut = true;
                                        }
                                        actPScript.AddScriptStep(ses);
                                    }
                                    if (elem.Name == "WalkTo")
                                    {
                                        // The coordinates are read as integers and widened into
                                        // the Vector2.
                                        ScriptWalkto swt = ScriptWalkto.CreateAndAddScriptWalkto(gameObject, new Vector2((int)elem.Attribute("x"),
                                            (int)elem.Attribute("y")), (string)elem.Attribute("chID"));
                                        actPScript.AddScriptStep(swt);
                                    }
                                    if (elem.Name == "PlayAni")
                                    {
                                        // isSubAnim, mood and followUp fall back to false, empty
                                        // and true when the attribute is absent or empty.
                                        // isSubAnim is read with the XML boolean cast (true,
                                        // false, 1 or 0), so a value like YES throws here.
                                        // followUp and wait use the YES/yes rule of
                                        // GetBoolValFromText instead.
                                        bool isSubAnim = false;
                                        var  _isSubAnimAtr = elem.Attribute("isSubAnim");
                                        if (_isSubAnimAtr != null && !string.IsNullOrEmpty(_isSubAnimAtr.Value))
                                        {
                                            isSubAnim = (bool)_isSubAnimAtr;
                                        }
                                        string mood = string.Empty;
                                        var _moodAtr = elem.Attribute("mood");
                                        if (_moodAtr != null && !string.IsNullOrEmpty(_moodAtr.Value))
                                        {
                                            mood = (string)_moodAtr;
                                        }
                                        bool followUp = true;
                                        var _followUpAtr = elem.Attribute("followUp");
                                        if (_followUpAtr != null && !string.IsNullOrEmpty(_followUpAtr.Value))
                                        {
                                            followUp = GetBoolValFromText(_followUpAtr.Value);
                                        }
                                        ScriptPlayAnim pa = ScriptPlayAnim.CreateAnddAddScriptPlayAnim(gameObject, (string)elem.Attribute("object"), (string)elem.Attribute("type"),
                                            (string)elem.Attribute("extra"),mood, isSubAnim, GetBoolValFromText((string)elem.Attribute("wait")), followUp);
                                        actPScript.AddScriptStep(pa);
                                    }
                                    if (elem.Name == "PlayMovie")
                                    {
                                        ScriptPlayMovie piv;
                                        // An absent hideAfter means false. When present, it is
                                        // true only for YES or yes.
                                        if (elem.Attribute("hideAfter") != null)
                                            piv = ScriptPlayMovie.CreateAndAddScriptPlayMovie(gameObject, (string)elem.Attribute("fileName"), GetBoolValFromText((string)elem.Attribute("hideAfter")));
                                        else
                                            piv = ScriptPlayMovie.CreateAndAddScriptPlayMovie(gameObject, (string)elem.Attribute("fileName"), false);
                                        actPScript.AddScriptStep(piv);
                                    }
                                    if (elem.Name == "PlaySound")
                                    {
                                        // delay is required and is read as a float.
                                        ScriptPlaySound sif = ScriptPlaySound.CreateAndAddScriptPlaySound(gameObject, (string)elem.Attribute("soundID"), (float)elem.Attribute("delay"));
                                        actPScript.AddScriptStep(sif);
                                    }
                                    if (elem.Name == "ModInventory")
                                    {
                                        // Only 'ADD' adds the item; any other or missing type
                                        // removes it.
                                        ModifyType mt = (string)elem.Attribute("type") == "ADD" ? ModifyType.AddItem : ModifyType.RemoveItem;
                                        ScriptModifyInventory smi = ScriptModifyInventory.CreateAnddAddScriptModifyInventory(gameObject, mt, (string)elem.Attribute("itemID"));
                                        actPScript.AddScriptStep(smi);
                                    }
                                    if (elem.Name == "ModLSGFX")
                                    {
                                        // ADD selects Add and anything else Remove, while objType
                                        // CHAR selects a character and anything else a graphic.
                                        // The overload that takes a layer is used only when a
                                        // layer attribute exists.
                                        ObjectAction foa = ((string)elem.Attribute("type") == "ADD") ? ObjectAction.Add : ObjectAction.Remove;
                                        ObjectType fot = (string)elem.Attribute("objType") == "CHAR" ? ObjectType.Char : ObjectType.GFX;
                                        ScriptModifyLsGfx sml;

                                        if(elem.Attribute("layer") != null)
                                            sml = ScriptModifyLsGfx.CreateAndAddScriptModifyLsGfx(gameObject, (string)elem.Attribute("objectID"), foa, fot, (string)elem.Attribute("layer")); 
                                        else
                                            sml = ScriptModifyLsGfx.CreateAndAddScriptModifyLsGfx(gameObject, (string)elem.Attribute("objectID"), foa, fot);
                                        actPScript.AddScriptStep(sml);
                                    }
                                    if (elem.Name == "ModLSIA")
                                    {
                                        // Only ENABLE passes true; any other or missing value
                                        // passes false.
                                        bool enable = ((string)elem.Attribute("type") == "ENABLE") ? true : false;
                                        ScriptModifyIA smia = ScriptModifyIA.CreateAndAddScriptModifyIa(gameObject, (string)elem.Attribute("iaID"), enable);
                                        actPScript.AddScriptStep(smia);
                                    }
                                    if (elem.Name == "EnqueueScript")
                                    {
                                        // async defaults to true, and only an explicit 'NO' passes
                                        // false. delay is required.
                                        ScriptEnqueue uen = ScriptEnqueue.CreateAndAddScriptEnqueue(gameObject, (string)elem.Attribute("scriptID"), (float)elem.Attribute("delay"), ((string)elem.Attribute("async") != "NO") ? true : false);
                                        actPScript.AddScriptStep(uen);
                                    }
                                    if (elem.Name == "SayRand")
                                    {
                                        // This step is created with AddComponent alone, so it gets
                                        // none of the character or quote settings that the
                                        // RandomQuote element below passes.
                                        ScriptRandomQuote uen =  gameObject.AddComponent<ScriptRandomQuote>();
                                        actPScript.AddScriptStep(uen);
                                    }
                                    if (elem.Name == "StopEnqueuedScript")
                                    {
                                        StopEnqueue uen = StopEnqueue.CreateaAndAddStopEnqueue(gameObject, (string)elem.Attribute("scriptID"));
                                        actPScript.AddScriptStep(uen);
                                    }
                                    if (elem.Name == "CombineItem")
                                    {
                                        ScriptCombineItems sci = ScriptCombineItems.CreateAndAddScriptCombineItems(gameObject, (string)elem.Attribute("itemA"),
                                            (string)elem.Attribute("itemB"), (string)elem.Attribute("resultID"));
                                        actPScript.AddScriptStep(sci);
                                    }
                                    if (elem.Name == "Seq")
                                    {
                                        ScriptSeqModeChange sit = ScriptSeqModeChange.CreateAndAddScriptSeqModeChange(gameObject, (string)elem.Attribute("mode"));
                                        actPScript.AddScriptStep(sit);
                                    }
                                    if (elem.Name == "ChangeAnimLayerVis")
                                    {
                                        ScriptSetLayerVisOfAnim cat = ScriptSetLayerVisOfAnim.CreateAndAddScriptSetLayerVisOfAnim(gameObject, (string)elem.Attribute("charID"),
                                            (string)elem.Attribute("animName"), (string)elem.Attribute("layerName"), GetBoolValFromText((string)elem.Attribute("state")));
                                        actPScript.AddScriptStep(cat);
                                    }
                                    if (elem.Name == "ModDialogue")
                                    {
                                        bool edd = ((string)elem.Attribute("type") == "ENABLE") ? true : false;
                                        ScriptModDialogue sat = ScriptModDialogue.CreateAndAddScriptModDialogue(gameObject, (string)elem.Attribute("topicID"), edd);
                                        actPScript.AddScriptStep(sat);
                                    }
                                    if (elem.Name == "HandleFlute")
                                    {
                                        // Only YES makes the note glow. note is a required
                                        // integer.
                                        bool shouldGlow = ((string)elem.Attribute("glow") == "YES") ? true : false;
                                        ScriptHandleFluteNote ihf = ScriptHandleFluteNote.CreateAndAddFluteNote(gameObject, (int)elem.Attribute("note"), shouldGlow);
                                        actPScript.AddScriptStep(ihf);
                                    }
                                    if (elem.Name == "SwitchWA")
                                    {
                                        ScriptSwitchWA isw = ScriptSwitchWA.CreateAndAddScriptSwitchWA(gameObject, (string)elem.Attribute("waFile"), (string)elem.Attribute("charID"));
                                        actPScript.AddScriptStep(isw);
                                    }
                                    if (elem.Name == "WarpCharacter")
                                    {
                                        // scale stays 0 when the attribute is absent or empty. A
                                        // present value must parse as a float.
                                        float scale = 0.0f;
                                        if (elem.Attribute("scale") != null && !string.IsNullOrEmpty(elem.Attribute("scale").Value))
                                        {
                                            scale = (float)elem.Attribute("scale");
                                        }
                                        ScriptWarpCharacter iwc = ScriptWarpCharacter.CreateAndAddScriptWarpCharacter(gameObject, (string)elem.Attribute("chID"), (int)elem.Attribute("destX"), (int)elem.Attribute("destY"), scale);
                                        actPScript.AddScriptStep(iwc);
                                    }
                                    if (elem.Name == "ModChar")
                                    {
                                        ObjectAction foa = ((string)elem.Attribute("type") == "ADD") ? ObjectAction.Add : ObjectAction.Remove;
                                        ScriptModifyChar smc = ScriptModifyChar.CreateAndAddScriptModifyChar(gameObject, (string)elem.Attribute("charID"), foa, (string)elem.Attribute("LS"));
                                        actPScript.AddScriptStep(smc);
                                    }
                                    if (elem.Name == "ModOrientation")
                                    {
                                        string foa = (string)elem.Attribute("orientation");
                                        ScriptModOrientation smo = ScriptModOrientation.CreateAndAddScriptModOrientation(gameObject, (string)elem.Attribute("charID"), foa);
                                        actPScript.AddScriptStep(smo);
                                    }
                                    if (elem.Name == "ScrollTo")
                                    {
                                        // animated needs exactly 'YES', while screenLock also
                                        // accepts 'yes' through GetBoolValFromText.
                                        bool animated = (string)elem.Attribute("animated") == "YES";
                                        bool screenLocked = GetBoolValFromText((string)elem.Attribute("screenLock"));
                                        ScriptScrollTo sct = ScriptScrollTo.Create(gameObject, (int)elem.Attribute("coord"), (int)elem.Attribute("speed"), animated, screenLocked);
                                        actPScript.AddScriptStep(sct);
                                    }
                                    if (elem.Name == "SetScrollAnchor")
                                    {
                                        ScriptSetScrollAnchor ssa = ScriptSetScrollAnchor.CreateAndAddScriptSetScrollAnchor(gameObject, (int)elem.Attribute("xPos"), (int)elem.Attribute("yPos"));
                                        actPScript.AddScriptStep(ssa);
                                    }
                                    if (elem.Name == "ExitDialog")
                                    {
                                        // handleExit is true only for the exact value 'YES'.
                                        bool exitDialog = (string)elem.Attribute("handleExit") == "YES";
                                        ScriptQuitDialogue sqd = ScriptQuitDialogue.CreateAndAddDialogue(gameObject, exitDialog);
                                        actPScript.AddScriptStep(sqd);
                                    }
                                    if (elem.Name == "ModInterface")
                                    {
                                        // Only the exact value SHOW passes true; anything else
                                        // passes false.
                                        bool show = (string)elem.Attribute("show") == "SHOW"? true: false;
                                        ScriptModifyInterface smi = ScriptModifyInterface.CreateAnddAddScriptModifyInterface(gameObject, (string)elem.Attribute("interfaceID"), show);
                                        actPScript.AddScriptStep(smi);
                                    }
                                    if (elem.Name == "Text")
                                        {
                                        parsingPlainText = true;
                                       
                                        if(actPDisplayBubble != null)
                                            actPDisplayBubble.SetSpeechIDWithString((string)elem.Attribute("speechID"));
                                    }
                                    if (elem.Name == "CustomCode")
                                    {
                                        bool wait = false;
                                        // wait stays false when the attribute is missing or empty;
                                        // otherwise it follows the YES/yes rule.
                                        if (elem.Attribute("wait") != null && !string.IsNullOrEmpty(elem.Attribute("wait").Value))
                                        {
                                            wait = GetBoolValFromText((string)elem.Attribute("wait"));
                                        }

                                        ScriptCustomCode scc = ScriptCustomCode.CreateAndAddScriptCustomCode(gameObject, (string)elem.Attribute("codeID"), wait);
                                        actPScript.AddScriptStep(scc);
                                    }
                                    if (elem.Name == "Tutorial")
                                    {
                                        ScriptTutorial st = ScriptTutorial.CreateAndAddScriptTutorial(gameObject, (string)elem.Attribute("codeID"));

                                        actPScript.AddScriptStep(st);
                                    }
                                    if (elem.Name == "SaveGame")
                                    {
                                        ScriptSaveGame ssg = gameObject.AddComponent< ScriptSaveGame>();
                                        actPScript.AddScriptStep(ssg);
                                    }
                                    if (elem.Name == "StopRunningScript")
                                    {
                                        // The stop step is bound to this item's own block key,
                                        // built as GoID-blockID, the same form that
                                        // SaveCompleteScriptID records below.
                                        ScriptStopRunningScript srs = ScriptStopRunningScript.CreateAndAddScriptStopRunningScript(gameObject, pSGOC.GoID + "-"+ pScriptBlockID);
                                        actPScript.AddScriptStep(srs);
                                    }
                                    if (elem.Name == "MovHider")
                                    {
                                        ScriptMovHider smh = ScriptMovHider.CreateAndAddScriptMovHider(gameObject, (string)elem.Attribute("movID"));
                                        actPScript.AddScriptStep(smh);
                                    }
                                    if (elem.Name == "StartCredits")
                                    {
                                        ScriptStartCredit ssc = gameObject.AddComponent<ScriptStartCredit>();
                                        actPScript.AddScriptStep (ssc);
                                    }
                                    if (elem.Name == "UnlockAch")
                                    {
                                        // percentage is required and is read as a float.
                                        ScriptUnlockAch sua = ScriptUnlockAch.CreateAndAddScriptUnlockAch(gameObject, (string)elem.Attribute("achID"), (float)elem.Attribute("percentage"));
                                        actPScript.AddScriptStep(sua);
                                    }
                                    if (elem.Name == "SetBubbleAnchorPoint")
                                    {
                                        ScriptSetBubbleAnchorPoint sba = ScriptSetBubbleAnchorPoint.CreateAndAddScriptSetBubbleAnchorPoint(gameObject, (string)elem.Attribute("charID"), (int)elem.Attribute("xPos"), (int)elem.Attribute("yPos"));
                                        actPScript.AddScriptStep(sba);
                                    }
                                    if (elem.Name == "RandomQuote")
                                    {
                                        // quoteId falls back to an empty string, while charId and
                                        // quoteType may arrive as null.
                                        string quoteId = string.Empty;
                                        var _quoteIdAtr = elem.Attribute("quoteId");
                                        if (_quoteIdAtr != null && !string.IsNullOrEmpty(_quoteIdAtr.Value))
                                        {
                                            quoteId = (string)_quoteIdAtr;
                                        }
                                        ScriptRandomQuote sba = ScriptRandomQuote.CreateAndAddScriptRandomQuote(gameObject, (string)elem.Attribute("charId"), (string)elem.Attribute("quoteType"), quoteId);
                                        actPScript.AddScriptStep(sba);
                                    }
                                }
                                // Files the finished script under its loopID. This happens even
                                // when no child element produced a step.
                                actPConditionBlock.AddScript(actPScript, pLoopID);
                            }
                            // The condition block is attached and given its full key. For example,
                            // item 'IT_Key' with block 'use' gives 'IT_Key-use'.
                            actPScriptBlock.AddCondition(actPConditionBlock);
                            actPConditionBlock.SaveCompleteScriptID(pSGOC.GoID + "-" + pScriptBlockID );
                            actPConditionBlock = null;
                        }
                    }
                    // Every ScriptBlock is added under its scriptID, even one with no
                    // ConditionBlock children.
                    pSGOC.AddScriptBlock(actPScriptBlock, pScriptBlockID);
                    actPScriptBlock = null;
                    
                }
                // Files the finished item in the dictionary for charId and creates that dictionary
                // on first use. Assigning through the indexer means a repeated itemID replaces the
                // earlier item. An empty or other charId reaches default: the parsed item is
                // dropped after the warning, while its step components stay on this GameObject.
                switch (charId)
                   {
                   case ("CH_00"):
                       if(RobertItemGoContainer == null)
                        RobertItemGoContainer = new Dictionary<string, ScriptGameObjectContainer>();
                       RobertItemGoContainer[pSGOC.GoID] = pSGOC;
                       break;
                   case ("CH_10"):
                    if (LauraItemGoContainer == null)
                        LauraItemGoContainer = new Dictionary<string, ScriptGameObjectContainer>();
                    LauraItemGoContainer[pSGOC.GoID] = pSGOC;
                    break;
                   case ("CH_20"):
                       if(HackItemGoContainer == null)
                        HackItemGoContainer = new Dictionary<string, ScriptGameObjectContainer>();
                       HackItemGoContainer[pSGOC.GoID] = pSGOC;
                       break;
                   default:
                       Debug.LogWarning("Item Script trashed - the assigned char id is not Robert, Laura or Hack");
                       break;
                   }
                
                pSGOC = null;
            }
        }
        /// <summary>
        /// Only the two exact spellings give true; 'Yes', 'true' and null all give false.
        /// </summary>
        public bool GetBoolValFromText(string gString)
        {
            if ((gString == "YES") || (gString == "yes"))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Matching is exact and case-sensitive, and null or an unknown word gives None.
        /// </summary>
        public ConditionType GetConditionTypeForString(string gString)
        {
			switch (gString) 
			{
			case ("ALWAYS") : return ConditionType.Always;
			case ("COMPARE") : return ConditionType.Compare;
			case ("ELSE") : return ConditionType.Else;
			default: return ConditionType.None;
			}
        }
        /// <summary>
        /// The same rule applies here: null or an unknown word gives NotDefined.
        /// </summary>
        public OperatorType GetOperatorTypeForString(string gString)
        {
			switch (gString) 
			{
			case ("GREATER") : return OperatorType.Greater;
			case ("MINOR") : return OperatorType.Minor;
			case ("EQUALS"): return OperatorType.Equals;
			case ("ANDAND"): return OperatorType.AndAnd;
			case ("OROR") : return OperatorType.OrOr;
			default: return OperatorType.NotDefined;

			}
        }
        /// <summary>
        /// A repeated key replaces the earlier script.
        /// </summary>
        public void AddScript(Script.Script gScript, string gString)
        {
            scriptDictionary[gString] = gScript;
        }

        /// <summary>
        /// Each call appends a new element, so enqueuing the same id twice starts it twice. The
        /// location screen is asked to work the queue only when it is not already running.
        /// </summary>
        public void EnqueueScript(string gScriptBlockID, float gDelay)
        {
            ScriptQueuedElement sqe = new ScriptQueuedElement(gScriptBlockID, gDelay);
            scriptQueue.Add(sqe);

            if (!WorkingQueue)
                StartWorkingQueue();
        }

        /// <summary>
        /// Runs a random combine quote for the current player's objectID at once, bypassing the
        /// block lookup and the queue. It needs ActLS.actPlayer to be set, unlike
        /// StartScriptBlockWithID, which falls back to an empty id.
        /// </summary>
        public void StartRandomQuoteForCombine()
        {
            HandleScript(GameContainer.GetGC().ActStandardQuoteHandler.GetRandomScriptBlockForType(RQType.ITCombine, GameContainer.GetGC().ActLS.actPlayer.objectID).GetScript());
        }

        /// <summary>
        /// Paired with StopWorkingQueue. The flag keeps EnqueueScript and StopWorkingQueue from
        /// repeating the location screen calls.
        /// </summary>
        public void StartWorkingQueue()
        {
            GameContainer.GetGC().ActLS.StartWorkingScriptQueue();
            WorkingQueue = true;
        }

        /// <summary>
        /// Returns early when the queue is not running, so the location screen gets one stop per
        /// start.
        /// </summary>
        public void StopWorkingQueue()
        {
            if (!WorkingQueue)
                return;

            GameContainer.GetGC().ActLS.StopWorkingScriptQueue();
            WorkingQueue = false;
        }

        /// <summary>
        /// Adds seconds to every queued element, starts the blocks whose time has passed, then
        /// stops the queue once it is empty. Elements age only while WorkingQueue is true.
        /// </summary>
        public void AdvanceTime(float seconds)
        {

            if (scriptQueue.Count > 0 && WorkingQueue)
            {
                for (int i = 0; i < scriptQueue.Count; i++)
                {
                    ScriptQueuedElement sqe = scriptQueue[i];
                    sqe.AddTime(seconds);
                    // The comparison is strict, so an element whose PassedTime equals its Delay
                    // waits for another call.
                    if (sqe.PassedTime > sqe.Delay)
                    {
                        // The element is removed after its block starts, even when
                        // StartScriptBlockWithID returns false, so a bad id is not retried.
                        // Stepping the index back keeps the next element from being skipped: with
                        // elements at 0 and 1, removing 0 moves the other to 0, and i-- plus the
                        // loop's i++ visits it.
                        StartScriptBlockWithID(sqe.ScriptID);
                        scriptQueue.Remove(sqe);
                        i--;
                    }
                }
            }
            // Also reached on calls while the queue is idle, in which case StopWorkingQueue
            // returns at once.
            if (scriptQueue.Count <= 0)
            {
                StopWorkingQueue();
            }
        }

        /// <summary>
        /// Returns null for an unknown key instead of logging.
        /// </summary>
        public Script.Script GetScriptWithKey(string gKey)
        {
            Script.Script tScript;
            return scriptDictionary.TryGetValue(gKey, out tScript) ? tScript : null;
        }

        /// <summary>
        /// Looks in scriptDictionary, not in the item dictionaries. An unknown id is logged and
        /// gives false.
        /// </summary>
        public bool StartScriptWithID(string gScriptID)
        {
            Script.Script tScript;
            if (!scriptDictionary.TryGetValue(gScriptID, out tScript)) {
                Debug.LogError("ERROR: AFScriptHandler => Could not find script with id: " + gScriptID);
                return false;
            }           
            HandleScript(tScript);
            return true;
        }

        /// <summary>
        /// Checks, without starting anything, that a 'goID-blockID' key resolves to a script in the
        /// active set. The key must contain '-', because Split('-')[1] throws otherwise, and any
        /// part after a second '-' is ignored. Both halves need at least three characters, so
        /// 'IT_Key-use' passes and 'IT_Key-go' is rejected.
        /// </summary>
        public bool CheckScriptBlockID(string gKey)
        {
            string goID = gKey.Split('-')[0];
            string scriptBlockID = gKey.Split('-')[1];
            bool goIsIt = false;
            if (goID.Length < 3 || scriptBlockID.Length < 3)
            {
                Debug.LogError("!---> CRITICAL ERROR: ItemScriptHandler: goID || scriptBlockID is too short!");
                return false;
            }
            // When both halves start with IT, the key names two items. The lookup then tries the
            // first as the item and the second as the block, falling back to the reverse, so
            // 'IT_A-IT_B' and 'IT_B-IT_A' find the same block if only one of the items defines it.
            if (goID.Substring(0, 2) == "IT" && scriptBlockID.Substring(0, 2) == "IT")
                goIsIt = true;
            ScriptGameObjectContainer tSGOC = null;
            ScriptBlock tSB = null;
            if (goIsIt)
            {
                // ActiveItemGoContainer must have been set through SetActiveItemScripts, because a
                // null dictionary throws here.
                if (!ActiveItemGoContainer.TryGetValue(goID, out tSGOC))
                {
                    if (!ActiveItemGoContainer.TryGetValue(scriptBlockID, out tSGOC))
                    {
                        Debug.LogError("ERROR: ScriptHandler => Could not find GameObject with ID: " + scriptBlockID);
                        return false;
                    }
                    tSB = tSGOC.GetScriptBlockForKey(goID);
                    if (tSB == null)
                    {
                        Debug.LogError("ERROR: ItemScriptHandler => Could not find ScriptBlock on ID: " + scriptBlockID + "block: " + goID);
                        return false;
                    }
                }
                else
                {
                    tSB = tSGOC.GetScriptBlockForKey(scriptBlockID);
                    if (tSB == null)
                    {
                        if (!ActiveItemGoContainer.TryGetValue(scriptBlockID, out tSGOC))
                        {
                            Debug.LogError("ERROR: ItemScriptHandler => Could not find ScriptBlock on ID: " + goID + "or block: " + scriptBlockID);
                            return false;
                        }
                        tSB = tSGOC.GetScriptBlockForKey(goID);
                        if (tSB == null)
                        {
                            Debug.LogError("ERROR: ItemScriptHandler => Could not find ScriptBlock on ID " + goID + "block: "+ scriptBlockID);
                            return true;
                        }
                    }
                }

                // A block that was found is still accepted only when GetScript returns a script.
                Script.Script tScript = tSB.GetScript();
                if (tScript == null)
                {
                    Debug.LogError("ERROR: ScriptHandler => Could not get script");
                    return false;
                }
                return true;
            }
            // Keys that are not item pairs, such as 'IT_Key-look', use only the plain order.
            if (!ActiveItemGoContainer.TryGetValue(goID, out tSGOC))
            {
                Debug.LogError("ERROR: ScriptHandler => Could not find GameObject with ID: " + goID + " " + scriptBlockID);
                return false;
            }
            else
            {
                tSB = tSGOC.GetScriptBlockForKey(scriptBlockID);
                Script.Script tScript = tSB != null ? tSB.GetScript() : null;
                if (tScript == null)
                {
                    Debug.LogError("ERROR: ScriptHandler => Could not get script");
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Resolves the key as CheckScriptBlockID does and runs the script. Where no block matches,
        /// it substitutes a random standard quote for the player. It returns false when the key is
        /// malformed or nothing can be resolved.
        /// </summary>
        public bool StartScriptBlockWithID(string gScriptID , bool gWaitFF = false)
        {
            if (gWaitFF)
                Debug.LogWarning("ItemScriptHJanlder::StartScriptBlockWithID()::gWaitFF is true, but code is unreachable!");

            // The key rules match CheckScriptBlockID: a '-' is required and both halves need at
            // least three characters.
            string goID = gScriptID.Split('-')[0];
            string scriptBlockID = gScriptID.Split('-')[1];
            bool goIsIt = false;
            if (goID.Length < 3 || scriptBlockID.Length < 3)
            {
                Debug.LogError("!---> CRITICAL ERROR: AFItemScriptHandler || scriptBlockID is too short!");
                return false;
            }
            if (goID.Substring(0, 2) == "IT" && scriptBlockID.Substring(0, 2) == "IT")
                goIsIt = true;

            ScriptGameObjectContainer tSGOC = null;
            ScriptBlock tSB = null;
 
            // The player is read once up front. With no active player, the quote lookups below use
            // an empty object id.
            var _gc = GameContainer.GetGC();
            var _standardQuoteHandler = _gc.ActStandardQuoteHandler;
            var _playerSprite = _gc.ActLS.actPlayer;
            var _currentPlayerObjectID = (_playerSprite != null) ? _playerSprite.objectID : string.Empty;
 
            if (goIsIt)
            {


                if (!ActiveItemGoContainer.TryGetValue(goID, out tSGOC))
                {
                    if (!ActiveItemGoContainer.TryGetValue(scriptBlockID, out tSGOC))
                    {
                        Debug.LogError("ERROR: ScriptHandler => Could not find GameObject with ID " + scriptBlockID);
                        return false;
                    }
                    tSB = tSGOC.GetScriptBlockForKey(goID);
                    // Reached only when the first item has no container and the second has no
                    // block for it. scriptBlockID starts with IT here, so neither the use/take
                    // test nor the look test can match, and the list at index 4 is used.
                    if (tSB == null)
                    {
                        Debug.LogError("ERROR: AFItemScriptHandler => Could not find ScriptBlock on ID: " + scriptBlockID + "block: " + goID);
                        if (scriptBlockID == "use" || scriptBlockID == "take") {
                        var _list = _standardQuoteHandler.GetRandomQuoteContainer(_currentPlayerObjectID);
                        // Random.Range with int bounds excludes the maximum, so with a ScriptCount
                        // of 5 the key is one of '1' to '4'.
                        int _min = 1;
                        int _max = _list[1].ScriptCount;
                        string _randScriptId = UnityEngine.Random.Range(_min,_max).ToString();
                            tSB = _list[1].GetScriptBlockForKey(_randScriptId); // Handling - Use
                     }
                        else if (scriptBlockID == "look") {
                            var _list = _standardQuoteHandler.GetRandomQuoteContainer(_currentPlayerObjectID);
                            int _min = 1;
                            int _max = _list[0].ScriptCount;
                            string _randScriptId = UnityEngine.Random.Range(_min, _max).ToString();
                            tSB = _list[0].GetScriptBlockForKey(_randScriptId); // Handling - Look
                        }
                        else {
                            var _list = _standardQuoteHandler.GetRandomQuoteContainer(_currentPlayerObjectID);
                            int _min = 1;
                            int _max = _list[4].ScriptCount;
                            string _randScriptId = UnityEngine.Random.Range(_min, _max).ToString();
                            tSB = _list[4].GetScriptBlockForKey(_randScriptId);  // Handling - Combine
                        }
                    }
                }
                else
                {
                    // The first item was found, so the second is tried as its block, and then the
                    // reverse pairing.
                    tSB = tSGOC.GetScriptBlockForKey(scriptBlockID);
                    if (tSB == null)
                    {
                        if (!ActiveItemGoContainer.TryGetValue(scriptBlockID, out tSGOC))
                        {
                            Debug.LogError("ERROR: ItemScriptHandler => Could not find ScriptBlock on ID: " + goID + "or block: " + goID + scriptBlockID);
                            return false;
                        }
                        tSB = tSGOC.GetScriptBlockForKey(goID);
                        if (tSB == null)
                        {
                            Debug.LogError("ERROR: AFItemScriptHandler => Could not find ScriptBlock on ID: " + goID + "block: " + scriptBlockID);
							// If Robert et al. have no action for A with B
						    if (scriptBlockID == "use" || scriptBlockID == "take") {
							    var _list = _standardQuoteHandler.GetRandomQuoteContainer(_currentPlayerObjectID);
							    int _min = 0;
							    int _max = _list[1].ScriptCount;
							    string _randScriptId = UnityEngine.Random.Range(_min,_max).ToString();
								tSB = _list[1].GetScriptBlockForKey(_randScriptId); // Handling - Use
							}
							else if (scriptBlockID == "look") {
								var _list = _standardQuoteHandler.GetRandomQuoteContainer(_currentPlayerObjectID);
								int _min = 0;
								int _max = _list[0].ScriptCount;
								string _randScriptId = UnityEngine.Random.Range(_min, _max).ToString();
								tSB = _list[0].GetScriptBlockForKey(_randScriptId); // Handling - Look
							}
							else {
								// When the active set belongs to CH_20, a combination with no
								// block uses a combine quote from CH_00 or CH_10 if either is
								// present; otherwise CH_20 plays P_NOPE.
								if (ActiveItemGoContainer == HackItemGoContainer) {
									// If he cannot interact
									var ls = GameContainer.GetGC().ActLS;
									var robert = ls.GetPlayerObjectByID("CH_00");
									var laura  = ls.GetPlayerObjectByID("CH_10");

									bool _isRobertHere = false;
									bool _isLauraHere = false;

									// A character counts as present when its object exists, its
									// activeLS is empty or equals the current location screen's
									// lsID, and it is not ActivationLocked.
									if (robert != null)
									{
										if (robert.activeLS == string.Empty || robert.activeLS == ls.lsID)
										{
											if (!robert.ActivationLocked)
											{
												_isRobertHere = true;
											}
										}
									}
									if (laura != null) 
									{
										if (laura.activeLS == string.Empty || laura.activeLS == ls.lsID)	
										{
											if (!laura.ActivationLocked)
											{
												_isLauraHere = true;
                                            }
                                        }
									}

									// With nobody present, or with the shared custom entry checked
									// here equal to 'EMPTY', no block is chosen. The inventory is
									// freed here, tSB stays null, and the null check below logs
									// and returns false.
									if((!_isRobertHere && !_isLauraHere)  || GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("fossilizedRobert") == "EMPTY") {
                                        ls.GetPlayerObjectByID("CH_20").PlayAnimationWithGivenKey("P_NOPE", true);
                                        GameContainer.GetGC().ActInterface.InventoryBusy = false;
                                    } else {
                                        if (_isRobertHere && _isLauraHere)
                                        {
                                            // Range(0, 2) gives 0 or 1, so each present character
                                            // is picked half the time.
                                            var tTargetObjID = UnityEngine.Random.Range(0, 2) == 0 ? "CH_00" : "CH_10";
                                            var _list = _standardQuoteHandler.GetRandomQuoteContainer(tTargetObjID);
                                            int _min = 1;
                                            int _max = _list[4].ScriptCount;
                                            string _randScriptId = UnityEngine.Random.Range(_min,_max).ToString();
                                            tSB = _list[4].GetScriptBlockForKey(_randScriptId);  // Handling - Combine
                                        }
                                        else
                                        {
                                            // Exactly one character is present here, and that
                                            // one's quotes are used.
                                            var _list = _standardQuoteHandler.GetRandomQuoteContainer(_isRobertHere ? "CH_00" : "CH_10");
                                            int _min = 1;
                                            int _max = _list[4].ScriptCount;
                                            string _randScriptId = UnityEngine.Random.Range(_min,_max).ToString();
                                            tSB = _list[4].GetScriptBlockForKey(_randScriptId);  // Handling - Combine
                                        }
									}
								}
								else {
									var _list = _standardQuoteHandler.GetRandomQuoteContainer(_currentPlayerObjectID);
									int _min = 1;
									int _max = _list[4].ScriptCount;
									string _randScriptId = UnityEngine.Random.Range(_min,_max).ToString();
									tSB = _list[4].GetScriptBlockForKey(_randScriptId);  // Handling - Combine
								                   }
							                   }
                        }
                    }
                }

                // Covers the P_NOPE case and any quote key that GetScriptBlockForKey did not find.
                if (tSB == null)
                {
                    Debug.LogError("ERROR: ScriptHandler => Could not get script");
                    return false;
                }

                Script.Script tScript = tSB.GetScript();
                if (tScript == null)
                {
                    Debug.LogError("ERROR: ScriptHandler => Could not get script");
                    return false;
                }
                HandleScript(tScript);
                return true;
            }
            // For non-pair keys, _oIc can redirect the lookup to another character's item
            // dictionary; null keeps the active one.
            Dictionary<string, ScriptGameObjectContainer> _oIc = null;
            // A look while CH_20's set is active uses the look block of CH_00 or CH_10, picked at
            // random. The other character is tried only when the picked one has no object; a
            // picked character who is elsewhere or ActivationLocked leaves _oIc null, and the
            // active set is used.
            if (scriptBlockID == "look" && ActiveItemGoContainer == HackItemGoContainer) {
                var lsY = GameContainer.GetGC().ActLS;
                int rndIdY = UnityEngine.Random.Range(0, 2);
                var charIdY = (rndIdY == 0) ? "CH_00" : "CH_10";
                var playerObjectY = lsY.GetPlayerObjectByID(charIdY);
                if (playerObjectY == null) {
                    charIdY = (charIdY == "CH_00") ? "CH_10" : "CH_00";
                    playerObjectY = lsY.GetPlayerObjectByID(charIdY);
                }
                if (playerObjectY != null)
                {
                    if (playerObjectY.activeLS == string.Empty || playerObjectY.activeLS == lsY.lsID)
                    {
                        if (!playerObjectY.ActivationLocked)
                        {
                            _oIc = (charIdY == "CH_00") ? RobertItemGoContainer : LauraItemGoContainer;
                        }
                    }
                }
            }
                if (_oIc != null)
                {
                    // In the redirected case, the item must exist in that character's dictionary;
                    // there is no retry in the active one.
                    if (!_oIc.TryGetValue(goID, out tSGOC))
                    {
                        Debug.LogError("ERROR: ScriptHandler => Could not find GameObject with ID: " + goID + "or" + scriptBlockID);
                        return false;
                    }
                }
                else
                {
                    if (!ActiveItemGoContainer.TryGetValue(goID, out tSGOC))
                    {
                        Debug.LogError("ERROR: ScriptHandler => Could not find GameObject with ID: " + goID + "or" + scriptBlockID);
                        return false;
                    }
                }
            // tSB is still null on entry to this path, so a missing block leaves it null.
            if (tSGOC.GetScriptBlockForKey(scriptBlockID) != null)
            {
                tSB = tSGOC.GetScriptBlockForKey(scriptBlockID);
            }


            // Only use, take and look get a random quote fallback. Any other block id without a
            // script returns false.
            if (tSB == null)
            {
                Debug.LogError("ERROR: ScriptHandler => Could not get script");

                //IF exception special handling added. Just run them dumb checks on look use or take, for every case independent of where it is from.
                if (scriptBlockID == "use" || scriptBlockID == "take") {
                    var _list = _standardQuoteHandler.GetRandomQuoteContainer(_currentPlayerObjectID);
                    int _min = 1;
                    int _max = _list[1].ScriptCount;
                    string _randScriptId = UnityEngine.Random.Range(_min, _max).ToString();
                    tSB = _list[1].GetScriptBlockForKey(_randScriptId); // Handling - Use
                }
                else if (scriptBlockID == "look") {
                    var _list = _standardQuoteHandler.GetRandomQuoteContainer(_currentPlayerObjectID);
                    int _min = 1;
                    int _max = _list[0].ScriptCount;
                    string _randScriptId = UnityEngine.Random.Range(_min, _max).ToString();
                    tSB = _list[0].GetScriptBlockForKey(_randScriptId); // Handling - Look
                }
                else {
                    return false;
                }
            }

            Script.Script tS = tSB.GetScript();
			HandleScript(tS);
			return true;
        }

        /// <summary>
        /// Listener for the location screen's feedback-removed event. It unregisters itself so that
        /// it runs once, then starts the block id held in waitingScriptBlockID and clears that id.
        /// </summary>
        public void FeedbackDone(RaltaVan.Events.Event gEvent)
        {
            GameContainer.GetGC().ActLS.RemoveListener<RaltaVan.Events.Event>(LocationScreen.LocationScreen.EVENT_TYPE_FEEDBACK_REMOVED, FeedbackDone);
            StartScriptBlockWithID(waitingScriptBlockID);
            waitingScriptBlockID = null;
        }
        /// <summary>
        /// Defers the screen change by only storing the values, which ScriptReachedEnd passes on
        /// when the running script ends. A second request before then overwrites the first.
        /// </summary>
        public void RequestChangeScreenToID(string gLSID, string gEntryPoint)
        {
            savedLSID = gLSID;
            savedEP = gEntryPoint;
            exitSwitch = true;
        }
        /// <summary>
        /// Does nothing when there is no current script.
        /// </summary>
        public void SkipScriptStep()
        {
            if (actScript != null)
            {
                this.actScript.SkipStep();
            }
        }
        /// <summary>
        /// A script still running is let go first, so its end no longer resets the new one. The
        /// null check comes after the assignment, so a null argument also clears the current
        /// script.
        /// </summary>
        public void HandleScript(Script.Script gScript)
        {
            if (this.actScript != null)
            {
                this.actScript.RemoveListener<ScriptEvent>("scriptFinished", ScriptReachedEnd);
                this.actScript.RemoveListener<ScriptSeqModeEvent>("changeSeqMode", RecieveSeqModeEvent);
            }
            this.actScript = gScript;
            if (this.actScript == null)
            {
                Debug.LogError("ERROR: AFScriptHandler => Could not find script with id: " + ((object)gScript != null ? gScript.ScriptID : string.Empty));
                return;
            }
            // The listeners are attached before StartScript, so an end or a mode change raised
            // during the start is still received.
            HandlingScript = true;
            actScript.AddEventListener<ScriptEvent>("scriptFinished", ScriptReachedEnd);
            actScript.AddEventListener<ScriptSeqModeEvent>("changeSeqMode", RecieveSeqModeEvent);
            actScript.StartScript();
        }
        /// <summary>
        /// Cancels only while a script runs and sequence mode is off, and returns whether it
        /// cancelled. Unlike ScriptReachedEnd, it does not free the inventory, hide the skip button
        /// or carry out a pending screen change.
        /// </summary>
        public bool CancelScript()
        {
            Debug.LogWarning("Please remove this message, as you see it. Really.");
            if (HandlingScript == true && SeqModeOn == false)
            {
                HandlingScript = false;
                actScript.CancelScript();
                actScript.RemoveListener<ScriptEvent>("scriptFinished", ScriptReachedEnd);
                actScript.RemoveListener<ScriptSeqModeEvent>("changeSeqMode", RecieveSeqModeEvent);
                actScript = null;
                return true;
            }
            return false;
        }
        /// <summary>
        /// 'start' turns sequence mode on, both here and on the Seldevex container, and shows the
        /// skip button. Any other value turns both flags off and leaves hiding the button to
        /// ScriptReachedEnd.
        /// </summary>
        public void RecieveSeqModeEvent(ScriptSeqModeEvent gEvent)
        {
            if (gEvent.SeqMode == "start") {
                SeqModeOn = true;
                SeldevexContainer.GetTheSeldevex().SeqModeON = true;
                GameContainer.GetGC().ActInterface.ShowSkriptSkipButton();
            }
            else {
                SeqModeOn = false;
                SeldevexContainer.GetTheSeldevex().SeqModeON = false;
            }
        }
        /// <summary>
        /// Runs on the current script's scriptFinished event. It detaches from the script, clears
        /// HandlingScript and both sequence flags, frees the inventory and hides the skip button.
        /// Only then does it perform a screen change stored by RequestChangeScreenToID, so the new
        /// screen starts with the flags already reset.
        /// </summary>
        public void ScriptReachedEnd(ScriptEvent gEvent)
        {
            HandlingScript = false;
            if (actScript != null)
            {
                actScript.RemoveListener<ScriptEvent>("scriptFinished", ScriptReachedEnd);
                actScript.RemoveListener<ScriptSeqModeEvent>("changeSeqMode", RecieveSeqModeEvent);
                actScript = null;
            }
            SeqModeOn = false;
            GameContainer.GetGC().ActInterface.InventoryBusy = false;
            SeldevexContainer.GetTheSeldevex().SeqModeON = false;
            GameContainer.GetGC().ActInterface.HideSkriptSkipButton();
            
            if(exitSwitch)
            {
                GameContainer.GetGC().ActLS.RequestChangeScreenToID(savedLSID, savedEP);
                exitSwitch = false;
            }
        }
        /// <summary>
        /// Drops only the script dictionary and keeps the item dictionaries and the queue.
        /// AddScript, GetScriptWithKey and StartScriptWithID dereference the dictionary, so they
        /// must not run afterwards.
        /// </summary>
        public void CleanData()
        {
            scriptDictionary = null;
        }
        /// <summary>
        /// Destroys the owner GameObject, not just this component, so every step component added
        /// during parsing is destroyed with it.
        /// </summary>
        public void DestroyInstance()
        {
            Destroy(gameObject);
        }
    }
}
