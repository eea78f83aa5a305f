using System.Collections.Generic;
using UnityEngine;

using RaltaVan.GameState;

namespace RaltaVan.Dialog
{
    /// <summary>
    /// Main class for a dialog.
    /// 
    /// A dialog is basically used as a dialog tree
    /// </summary>
    public class Dialog : MonoBehaviour
    {
        /// <summary>
        /// List of blocks. Each block is a foldout of the hole dialog
        /// </summary>
        public List<DialogBlock> DialogBlocks;
        
        /// <summary>
        /// Array containing all entry points. The entry array should not be confused with the DialogBlocks. It is a seperated part
        /// </summary>
        public List<DialogGreeting> GreetingsArray;
        public int DialogID;
        public string DialogName;

        Dialog(int givenId)
        {
        }
        Dialog()
        {
        }
        /// <summary>
        /// Dialog is a component, so it is made through AddComponent on the owner rather than by a
        /// constructor; the lists start empty so lookups on a fresh dialog return null instead of
        /// throwing.
        /// </summary>
        public static Dialog CreateAndAddDialog(GameObject owner, int givenId)
        {
            Dialog sNewDialog = owner.AddComponent<Dialog>();
            sNewDialog.DialogID = givenId;
            sNewDialog.DialogBlocks = new List<DialogBlock>();
            sNewDialog.GreetingsArray = new List<DialogGreeting>();
            return sNewDialog;
        }

        /// <summary>
        /// With duplicate block IDs the last match wins, because the loop keeps scanning after a
        /// hit. Returns null when no block has the ID.
        /// </summary>
        public DialogBlock GetDialogBlockWithID(int gID)
        {
            DialogBlock reDialogBlock = null;
            for (int i = 0; i < this.DialogBlocks.Count; i++)
            {
                if (this.DialogBlocks[i].BlockID == gID)
                {
                    reDialogBlock = this.DialogBlocks[i];
                }
            }
            return reDialogBlock;
        }

        /// <summary>
        /// Only the first greeting with a matching UID is returned, and reading it also counts it: its
        /// talked count in the domain "D_" plus DialogID rises by one.
        /// </summary>
        public DialogGreeting GetDialogGreetingWithID(int gID)
        {
            for (int i = 0; i < this.GreetingsArray.Count; i++)
            {
                if (this.GreetingsArray[i].UID == gID)
                {
                    int triggeredCount = GameStates.GetSharedGameDataInstance().GetTalkedCountForTopic("G" + this.GreetingsArray[i].UID, "D_" + this.DialogID);
                    GameStates.GetSharedGameDataInstance().SetTopicCount("G" + this.GreetingsArray[i].UID, triggeredCount + 1, "D_" + this.DialogID);
                    return this.GreetingsArray[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the game data from the level and knows which dialog  blocks are enabled or disabled
        /// </summary>
        /// <param name="gDialogStatesHandler"></param>
        public void ReadDataFromGameState(DialogStateHandler gDialogStatesHandler)
        {
            // Greetings are keyed "G" plus UID in the domain "D_" plus DialogID. A state that is
            // not found leaves the greeting's own Activated value untouched.
            for (int i = 0; i < this.GreetingsArray.Count; i++)
            {
                DialogGeneralElement greeting = this.GreetingsArray[i];
                string searchKey = "G" + greeting.UID;
                string searchDomain = "D_" + this.DialogID;

                TopicState state = GameStates.GetSharedGameDataInstance().GetTopicState(searchKey, searchDomain);
                switch (state)
                {
                    case TopicState.Enabled:
                        greeting.Activated = true;
                        break;
                    case TopicState.Disabled:
                        greeting.Activated = false;
                        break;
                    case TopicState.NotFound:
                        break;
                    default :
                        break;
                }
            }

            // Option keys scale both IDs by ten: block 2, option 5 in dialog 7 gives "D_7_20_50".
            // Saved data must use the same scheme to be found.
            for (int j = 0 ; j < this.DialogBlocks.Count; j ++)
            {
                DialogBlock block = this.DialogBlocks[j];
                
                for (int k = 0; k < block.DialogOptions.Count; k++)
                {
                    DialogGeneralElement option = block.DialogOptions[k];

                    string searchDomain = "D_" + this.DialogID;
                    string searchKey = "D_" + this.DialogID + "_" + (block.BlockID * 10) + "_" + (option.UID *10);

                    TopicState state = GameStates.GetSharedGameDataInstance().GetTopicState(searchKey, searchDomain);
                    switch (state)
                    {
                        case TopicState.Enabled:
                            block.SetActiveStateOfOptionsWithID(option.UID, true);
                            break;
                        case TopicState.Disabled:
                            block.SetActiveStateOfOptionsWithID(option.UID, false);
                            break;
                        // When nothing is saved yet, the option's current activation is written to
                        // the store, so later reads come back as Enabled or Disabled.
                        case TopicState.NotFound:
                            // a topic was not found for the state. I store the activation state of the actual dialog option
                            GameStates.GetSharedGameDataInstance().SetTopicEnabled(searchKey, option.Activated, searchDomain);
                            break;
                        default :
                            Debug.Log(("NOT FOUND DATA FOR " + searchKey + " in " + searchDomain + "BUT" + GameStates.GetSharedGameDataInstance().GetTopicState(searchKey, searchDomain)));
                            break;
                    }

                    // Greying is only ever switched on here; an option already greyed stays greyed
                    // even if the store says otherwise.
                    if (GameStates.GetSharedGameDataInstance().GetGreyedOutForTopic(searchKey, searchDomain))
                    {
                        // This cast assumes every entry in DialogOptions is a DialogOption, which
                        // the list type guarantees.
                        DialogOption tmp = (DialogOption)option;
                        tmp.GreyedOut = true;
                    }

                    int tmpCount = GameStates.GetSharedGameDataInstance().GetTalkedCountForTopic(searchKey, searchDomain);
                    // A talked count of 999 is skipped, so the handler is only updated for other
                    // values.
                    if (tmpCount != GameStates.NOT_FOUND)
                    {
                        gDialogStatesHandler.ActualizeCountStates(block.BlockID, option.UID, tmpCount);
                    }
                }
            }
        }
    }
}
