/*
 * Loads quote scripts from localized XML text assets and serves them as script blocks picked by
 * quote type and character id. CreateAndAddStandardQuoteHandler adds the component, calls
 * InitContainer, then parses six files, two per character id. ParseXML walks each file using
 * instance fields as cursors. It builds one container GameObject per QuoteBlock, with Script
 * GameObjects and their steps parented below it, and files every container in a per-id list. The
 * lookup methods pick a container by its position in that list, so the order of QuoteBlocks across
 * an id's two files decides which quote type each index serves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;
using RaltaVan.Script.ScriptElements;
using RaltaVan.Script.ScriptType;
using ScriptType = RaltaVan.Script.ScriptType;

namespace RaltaVan {
    public class StandardQuoteHandler : SeldevexSprite {

        private const string PARENT_PATH = "Data/StandardQuotes/";
        /// <summary>
        /// Each character id has a standard file and a random-quotes file; both feed the same list
        /// in quoteContainers, standard first.
        /// </summary>
        private const string ROBERT_FILE = "CH00_Standard_Quotes";
        private const string LAURA_FILE = "CH10_Standard_Quotes";
        private const string HACK_FILE = "CH20_Standard_Quotes";
        private const string ROBERT_CUSTOM_FILE = "CH00_Random_Quotes";
        private const string LAURA_CUSTOM_FILE = "CH10_Random_Quotes";
        private const string HACK_CUSTOM_FILE = "CH20_Random_Quotes";
            
        private const string DEFAULT_LANGUAGE = "DE";



        // Parsing
        private bool pGameObjectContainer;
        /// <summary>
        /// Container for the QuoteBlock being parsed; it stays set until the block is filed under
        /// its character id, then is cleared.
        /// </summary>
        private StandardQuoteContainer pSGOC;

        private bool pScriptBlock;
        private string pScriptBlockID;
        /// <summary>
        /// ScriptBlock under construction; its id from the scriptID attribute also names the Script
        /// GameObjects and keys the block in its container.
        /// </summary>
        private ScriptBlock actPScriptBlock;

        private bool pConditionBlock;
        /// <summary>
        /// Collects the scripts of one ConditionBlock element; it is attached to the ScriptBlock
        /// and cleared once all its children are done.
        /// </summary>
        private ScriptConditionBlock actPConditionBlock;

        private bool pScript;
        private Script.Script actPScript;
        /// <summary>
        /// Number read from a script element's loopID attribute and passed with that script to the
        /// condition block.
        /// </summary>
        private int pLoopID;

        private ScriptDisplayBubble actPDisplayBubble;
        /// <summary>
        /// Bubble and text of the Sentence element being parsed; both are reset to null as soon as
        /// the bubble is added as a step, so no value carries over to the next element.
        /// </summary>
        private string actParsedText;

        private bool parsingPlainText;
        private string currentStringVal;

        private bool pSentence;
        /// <summary>
        /// Maps a character id such as "CH_00" to its containers in load order; the lookups address
        /// entries by index, so index 0 is the first QuoteBlock of the standard file.
        /// </summary>
        private Dictionary<string, List<StandardQuoteContainer>> quoteContainers = new Dictionary<string, List<StandardQuoteContainer>>();



        /// <summary>
        /// Instances come from CreateAndAddStandardQuoteHandler, which adds the component to a
        /// GameObject.
        /// </summary>
        private StandardQuoteHandler() { }

        /// <summary>
        /// Parsing runs synchronously before returning, so the handler can answer lookups right
        /// away; a missing file only costs that file's containers.
        /// </summary>
        public static StandardQuoteHandler CreateAndAddStandardQuoteHandler( GameObject owner, string gDescFile = null) {


            StandardQuoteHandler standardQuoteHandler = owner.AddComponent<StandardQuoteHandler>();
            standardQuoteHandler.InitContainer();

            standardQuoteHandler.ParseStandardQuotesFiles();
            return standardQuoteHandler;
        }


        /// <summary>
        /// Loads the standard file, then the random file, for each id; swapping them would shift
        /// every index the lookups use for that id.
        /// </summary>
        private void ParseStandardQuotesFiles() {

            LoadFromXMLFile(ROBERT_FILE, "CH_00");
            LoadFromXMLFile(ROBERT_CUSTOM_FILE, "CH_00");

            LoadFromXMLFile(LAURA_FILE, "CH_10");
            LoadFromXMLFile(LAURA_CUSTOM_FILE, "CH_10");

            LoadFromXMLFile(HACK_FILE, "CH_20");
            LoadFromXMLFile(HACK_CUSTOM_FILE, "CH_20");

        }



        /// <summary>
        /// The path is folder, file name and current localization suffix, with no extension as
        /// Resources.Load expects; for the first standard file it starts
        /// Data/StandardQuotes/CH00_Standard_Quotes. A missing asset logs a warning and adds
        /// nothing.
        /// </summary>
        private void LoadFromXMLFile(string fileName, string containerId) {

            string filePath = string.Empty;

            filePath = PARENT_PATH + fileName + SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();
            TextAsset textAsset = Resources.Load<TextAsset>(filePath);

            if (textAsset != null) {
                ParseXML(textAsset, containerId);
            }
            else {
                Debug.LogWarning("StandardQuoteHandler -> Could not find file: " + filePath);
            }    
            
        }



        /// <summary>
        /// Expects a root of QuoteBlock elements with a Type attribute, each with a Scripts child
        /// of ScriptBlock elements, which hold ConditionBlock elements whose children are scripts
        /// with a loopID and step elements. XElement.Parse throws on malformed XML and nothing here
        /// catches it, so one bad file stops the files after it from loading.
        /// </summary>
        private void ParseXML(TextAsset xmlFile, string containerId = "") {

            string theXMLData = xmlFile.text;

            XElement loadingXml = XElement.Parse(theXMLData);



            // GameObjectContainer Element

            foreach (XElement goCont in loadingXml.Elements("QuoteBlock")) {

                // One container GameObject per QuoteBlock, named after its Type and parented under
                // the handler so the parsed tree sits below it.
                pSGOC = StandardQuoteContainer.CreateAndAddStandardQuoteContainer(new GameObject("SQContainer" + (string)goCont.Attribute("Type")), (string)goCont.Attribute("Type"));
                pSGOC.transform.parent = transform;

                
                // A QuoteBlock without a Scripts child makes Element return null, which throws a
                // NullReferenceException here.
                foreach (XElement goc in goCont.Element("Scripts").Elements("ScriptBlock")) {

                    pScriptBlockID = (string)goc.Attribute("scriptID");
                    actPScriptBlock = new ScriptBlock(pScriptBlockID);

                    if (goCont.Element("Scripts").HasElements) {

                        foreach (XElement con in goc.Elements("ConditionBlock")) {

                            // Every parsed condition block uses ConditionType.Always; the XML
                            // carries no condition.
                            actPConditionBlock = new ScriptConditionBlock(ConditionType.Always);

                            // Each child of a ConditionBlock becomes its own Script, whatever its
                            // element name; all scripts of one ScriptBlock share the GameObject
                            // name "script" plus its id.
                            foreach (XElement script in con.Elements()) {


                                actPScript = Script.Script.CreateAndAddScript(new GameObject("script" + pScriptBlockID), pScriptBlockID);

                                // Play state Change
                                ScriptType.ScriptSeqModeChange playSeqState = ScriptType.ScriptSeqModeChange.CreateAndAddScriptSeqModeChange(new GameObject("SeqModeChange"), "start");
                                actPScript.transform.parent = pSGOC.transform;
                                // The start sequence-mode change is the first step, so every
                                // script runs it before the steps parsed below.
                                actPScript.AddScriptStep(playSeqState);
                                playSeqState.transform.parent = actPScript.transform;

                                // A missing loopID gives null and int.Parse throws, as it also
                                // does for non-numeric text.
                                pLoopID = int.Parse((string)script.Attribute("loopID"));

                                // Step elements are handled by name in document order, which is
                                // the order AddScriptStep receives them; unknown names add
                                // nothing.
                                foreach(XElement elem in script.Elements()) {

                                    if (elem.Name == "Sentence") {

                                        // A Sentence needs a Text child: that child's speechID
                                        // attribute and inner text feed the bubble. Without it,
                                        // the Element call returns null and throws.
                                        actPDisplayBubble = ScriptDisplayBubble.CreateAnddAddScriptDisplayBubble(new GameObject("SentenceScript"), (string)elem.Attribute("talkingCharacter"), null, (string)elem.Attribute("mood"));
                                        actPDisplayBubble.SetSpeechIDWithString((string)elem.Element("Text").Attribute("speechID"));
                                        actParsedText = elem.Element("Text").Value;

                                        actPDisplayBubble.transform.parent = actPScript.transform;
                                        actPDisplayBubble.SetText(actParsedText);
                                        actParsedText = null;
                                        actPScript.AddScriptStep(actPDisplayBubble);
                                        actPDisplayBubble = null;


                                    }
                                    if (elem.Name == "SoundBubble") {

                                        // The explicit int conversions throw when xPos or yPos is
                                        // missing or not an integer; speechID is optional for
                                        // sound bubbles, unlike for sentences.
                                        ScriptType.ScriptDisplaySoundBubble sndBubble = ScriptType.ScriptDisplaySoundBubble.CreateAndAddScriptDisplaySoundBubble(new GameObject("SoundBubble"),
                                        (int)elem.Attribute("xPos"),
                                        (int)elem.Attribute("yPos"),
                                        (string)elem.Attribute("text"));

                                        sndBubble.transform.parent = actPScript.transform;

                                        actPScript.AddScriptStep(sndBubble);
                                        if (elem.Attribute("speechID") != null) {
                                            sndBubble.SetSpeechIDWithString((string)elem.Attribute("speechID"));
                                        }

                                    }
                                    if (elem.Name == "Text") {
                                        parsingPlainText = true;

                                        if (actPDisplayBubble != null) {
                                            actPDisplayBubble.SetSpeechIDWithString((string)elem.Attribute("speechID"));
                                        }                                               
                                    }

                                    if (elem.Name == "CustomCode") {

                                        bool wait = false;
                                        // wait is true only for the exact value "YES"; a missing
                                        // or empty attribute, or any other value such as "yes",
                                        // leaves it false.
                                        if ( elem.Attribute("wait") != null && !string.IsNullOrEmpty(elem.Attribute("wait").Value)) {
                                            wait = (string)elem.Attribute("wait") == "YES" ? true : false;
                                        }

                                        ScriptType.ScriptCustomCode customCode =
                                            ScriptType.ScriptCustomCode.CreateAndAddScriptCustomCode(new GameObject("CustomCode"), (string)elem.Attribute("codeID"), wait);

                                        actPScript.AddScriptStep(customCode);

                                    }

                                    
                                } // End foreach Script Element


                                // The script is filed under its loopID; the condition block then
                                // stores the ScriptBlock id with the prefix "RAND-", for standard
                                // and random files alike.
                                actPConditionBlock.AddScript(actPScript, pLoopID);
                                actPConditionBlock.SaveCompleteScriptID("RAND-" + pScriptBlockID);

                            }

                            // Attached only after all its scripts are in, then cleared before the
                            // next ConditionBlock.
                            actPScriptBlock.AddCondition(actPConditionBlock);
                            actPConditionBlock = null;

                        }

                    }


                    // Blocks are keyed by their scriptID string; random lookups ask for keys "1"
                    // upward, so ids meant for random picks must be those numbers.
                    pSGOC.AddScriptBlock(actPScriptBlock, pScriptBlockID);
                    actPScriptBlock = null;

                }


                // Filed only once all its ScriptBlocks are built, which fixes its index within the
                // id's list.
                AddStandardQuote(pSGOC, containerId);

                pSGOC = null;

            }

        }

        /// <summary>
        /// Creates the id's list on first use; later containers are appended, keeping load order.
        /// </summary>
        private void AddStandardQuote(StandardQuoteContainer container, string containerId) {

            if (!quoteContainers.ContainsKey(containerId))
            {
                quoteContainers.Add(containerId, new List<StandardQuoteContainer>());
            }
            quoteContainers[containerId].Add(container);
        }

        /// <summary>
        /// Returns the list for charId; an unknown id falls back to the first entry the dictionary
        /// enumerates, and an empty map logs a warning and returns null.
        /// </summary>
        public List<StandardQuoteContainer> GetRandomQuoteContainer(string charId) {

            List<StandardQuoteContainer> quoteContainer = null;

            if (quoteContainers.ContainsKey(charId))
            {
                quoteContainer = quoteContainers[charId];
            }
            else if (quoteContainers.Count > 0)
            {
                quoteContainer = quoteContainers.First().Value;
            }

            if (quoteContainer == null) {
                Debug.LogWarning("No quote container in handler!");
            }

            return quoteContainer;
        }


        /// <summary>
        /// Picks the container by fixed index, 0 for ITLook up to 5 for Custom, then a random block
        /// from it; a list with fewer entries than that index throws ArgumentOutOfRangeException.
        /// </summary>
        public ScriptBlock GetRandomScriptBlockForType(RQType gType, string charId) {

            List<StandardQuoteContainer> quoteContainer = GetRandomQuoteContainer(charId);
            ScriptBlock randomSB = null;
            StandardQuoteContainer container;
            switch (gType) {
                case RQType.ITLook:
                    container = quoteContainer[0];
                    break;
                case RQType.ITInteract:
                    container = quoteContainer[1];
                    break;
                case RQType.LSLook:
                    container = quoteContainer[2];
                    break;
                case RQType.LSInteract:
                    container = quoteContainer[3];
                    break;
                case RQType.ITCombine:
                    container = quoteContainer[4];
                    break;
                case RQType.Custom:
                container = quoteContainer[5];
                break;
                default:
                container = quoteContainer[0];
                    break;

            }
            int minRnd = 1;             // start from 1 because zero is the LOOK quote for generic items
            int maxRnd = container.ScriptCount;
            // Range with ints excludes its maximum: with ScriptCount 4 the key is "1", "2" or "3".
            // With ScriptCount 1 both bounds are 1 and Unity returns 1.
            string rndStr = UnityEngine.Random.Range(minRnd, maxRnd).ToString();


            randomSB = container.GetScriptBlockForKey(rndStr);

            return randomSB;
        }

        /// <summary>
        /// Looks up the block with key quoteId in the container for quoteType; ITLook and unlisted
        /// types use index 0. If that key is missing, a random block of the same type and character
        /// is returned instead.
        /// </summary>
        public ScriptBlock GetScriptBlockForType(RQType quoteType, string quoteId, string charId) {

            List<StandardQuoteContainer> quoteContainer = GetRandomQuoteContainer(charId);
            StandardQuoteContainer container = null;

            switch (quoteType) {
                case RQType.ITInteract:
                    container = quoteContainer[1];
                    break;
                case RQType.LSLook:
                    container = quoteContainer[2];
                    break;
                case RQType.LSInteract:
                    container = quoteContainer[3];
                    break;
                case RQType.ITCombine:
                    container = quoteContainer[4];
                    break;
                case RQType.Custom: {

                        // Custom ignores the fixed indices: it takes the first container whose
                        // STType equals quoteId and returns a random block from it, using quoteId
                        // only to find the container.
                        foreach (StandardQuoteContainer sQC in quoteContainer) {
                            if (sQC.STType == quoteId) {
                                container = sQC;
                                return container.GetScriptBlockForKey(UnityEngine.Random.Range(1, sQC.ScriptCount).ToString());
                            }
                        }

                        break;
                    }
                default:
                    container = quoteContainer[0];
                    break;
            }


            ScriptBlock tmpSB = container.GetScriptBlockForKey(quoteId);

            if (tmpSB == null) {
                tmpSB = GetRandomScriptBlockForType(quoteType, charId);

            }

            return tmpSB;
        }


        /// <summary>
        /// Base cleanup runs first, then parser cursors and the id map are dropped; afterwards
        /// GetRandomQuoteContainer finds no entries, logs a warning and returns null.
        /// </summary>
        public override void Dispose() {
            base.Dispose();

            pSGOC = null;
            pScriptBlockID = null;
            actPScriptBlock = null;
            actPConditionBlock = null;
            actPScript = null;
            actPDisplayBubble = null;
            actParsedText = null;
            currentStringVal = null;
            quoteContainers.Clear();
        }


  }
}
