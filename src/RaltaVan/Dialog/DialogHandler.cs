/*
 * Runs one branching conversation. It builds a Dialog tree of greetings, blocks, options and
 * exits, either from an XML resource or as an empty Dialog. It then steps through their sentences
 * and tells listeners what to show by dispatching events. The expected order is: create it with
 * CreateaAndAdDialogHandler, call OnDialogLoaded to show the first greeting line, then call
 * AdvanceDialogue, HandleSelection, HandleExit or ForceExit as the player acts. actDialogBlock and
 * actDialogElement form a cursor that every method reads and moves. Talk counts and enabled flags
 * persist in the shared GameStates instance under keys such as "D_3_20_10", and option count,
 * grey-out and deactivation state go through a DialogStateHandler.
 */
using UnityEngine;
using System.Collections.Generic;
using RaltaVan.Events;
using RaltaVan.GameState;
using System.Xml.Linq;
using RaltaVan.LocationScreen;
using Rewired;

namespace RaltaVan.Dialog
{
	/// <summary>
	/// Listeners subscribe here for "showTextOnScreen", "dialogScriptFound" and "dialogDataLoaded".
	/// Both constructors are private and empty, so instances come from the static factory, which
	/// adds the handler as a component.
	/// </summary>
	public class DialogHandler: EventDispatcher
	{
		/// <summary>
		/// The parsed dialog tree. Its GameObject also carries every greeting, option and exit
		/// component, and OnDestroy destroys it.
		/// </summary>
		public Dialog actDialog = null;
		public DialogStateHandler actDialogStateHandler = null;
		/// <summary>
		/// The current block. Option lookups, exit lookups and the block part of every topic key
		/// resolve against it.
		/// </summary>
		public DialogBlock actDialogBlock = null;
		
		/// <summary>
		/// HandleSelection clears this while a choice plays. It sets it again unless
		/// ShowNextSentence returned 2, in which case it stays false until a script finishes.
		/// </summary>
		public bool interactionEnabled = false;
		public bool dialogueBlockInteraction=false;
		/// <summary>
		/// HandleExit sets this pending jump to the father block. It and its ID are consumed and
		/// reset when AdvanceDialogue reaches the end of an element.
		/// </summary>
		public bool exitBlockFlag=false;
		/// <summary>
		/// Stays -1 unless ParseXML reads the root dialogID attribute. It is the numeric part of
		/// every "D_&lt;id&gt;" state key.
		/// </summary>
		public int actDialogID = -1;
		public int exitBlockFlagId = -1;
		

		/// <summary>
		/// The greeting, option or exit whose sentences are being shown. Set it through
		/// SetActDialogElement so the script listener moves with it.
		/// </summary>
		protected DialogGeneralElement actDialogElement = null;

		/// <summary>
		/// Scratch references that ParseXML reuses while building each element.
		/// </summary>
		DialogTopicObject tempDTO = null;
		DialogBlock tempBlock = null;
		DialogExitOption tempExit = null;
		DialogOption tempParsingOption = null;
		DialogGreeting tempGreeting = null;

		bool parsingScript = false;
		bool parsingSentence = false;
		bool parsingGreetings = false;
		bool parsingGreeeting = false;
		bool parsingExit = false;
		bool parsingPlainText = false;

		string currentStringVal = "";

		DialogHandler(int givenDialogID, LocationScreen.LocationScreen locationScreen, string gFilename)
		{
		
		}

		DialogHandler()
		{
		}
		
		/// <summary>
		/// With a file name, it parses "Data/DialogData/&lt;name&gt;", which also sets actDialogID.
		/// Without one, it creates an empty Dialog on a new GameObject. Parsing dispatches
		/// "dialogDataLoaded" synchronously, before the state handler is assigned on the last step,
		/// so listeners of that event see actDialogStateHandler as null.
		/// </summary>
		public static DialogHandler CreateaAndAdDialogHandler(GameObject owner, int givenDialogID, string gFileName)
		{
			DialogHandler retVal = owner.AddComponent<DialogHandler>();
			retVal.interactionEnabled = false;

			if(gFileName != null)
			{
				// ParseDescriptionsFile later strips the last four characters, so the name is
				// expected to carry a four-character extension such as ".xml".
				string fileName = "Data/DialogData/" + gFileName;
				retVal.ParseDescriptionsFile(fileName);
			}
			else
			{
				retVal.actDialog = Dialog.CreateAndAddDialog(new GameObject("Dialog"), givenDialogID);
				
			}

			retVal.actDialogStateHandler = new DialogStateHandler(givenDialogID.ToString());
			return retVal;
		}

		/// <summary>
		/// Moves the script listener from the old element to the new one. It also resets the new
		/// element's ActCount to 0 so its sentences replay from the first. Passing null only
		/// detaches the old element.
		/// </summary>
		public void SetActDialogElement(DialogGeneralElement gDialogElement)
		{
			if (actDialogElement != null)
			{
				actDialogElement.RemoveListener<DialogControlEvent>("dialogElementScriptFound", OnRcvScriptEvent);
			}
			actDialogElement = gDialogElement;
			if (actDialogElement != null)
			{
				actDialogElement.ActCount = 0;
				actDialogElement.AddEventListener<DialogControlEvent>("dialogElementScriptFound", OnRcvScriptEvent);
			}
			
		}

		/// <summary>
		/// Re-dispatches the element's script notice as "dialogScriptFound" with the script text.
		/// UI code therefore only needs to listen to the handler, not to each element.
		/// </summary>
		public void OnRcvScriptEvent(DialogControlEvent gEvent)
		{
			DialogHandlerEvent newEvent = new DialogHandlerEvent("dialogScriptFound", false);
			newEvent.SetScriptData(gEvent.Text);
			DispatchEvent(newEvent);
		}

		/// <summary>
		/// Acts as a one-shot listener. It unsubscribes itself from the location screen's script
		/// handler before advancing, so a later script finishing does not advance this dialog
		/// again.
		/// </summary>
		public void RcvDHScriptDone(RaltaVan.Script.ScriptEvent e)
		{

			GameContainer.GetGC().ActLS.ActScriptHandler.RemoveListener<RaltaVan.Script.ScriptEvent>("scriptFinished", RcvDHScriptDone);

			AdvanceDialogue();
		}
		/// <summary>
		/// Restores saved dialog state when GameStates holds data under "D_&lt;id&gt;", then starts
		/// at greeting ID 1 and the first block. It shows that greeting's first sentence and
		/// returns false only when no greeting with ID 1 exists.
		/// </summary>
		public bool OnDialogLoaded()
		{
			interactionEnabled = false;

			string ref_id_from_dialog_state_handler = "D_" + actDialogID.ToString();
			int resultOfStateCheck = GameStates.GetSharedGameDataInstance().CheckForDialogueDataAvailible(ref_id_from_dialog_state_handler);
		
			if (resultOfStateCheck == GameStates.NOT_FOUND)
			{
				// this is not a saved dialogue - it is the first time and no need to do anything
			}
			else
			{
				// this is a saved dialogue -> load the data
				actDialog.ReadDataFromGameState(actDialogStateHandler);
			}

			SetActDialogElement(actDialog.GetDialogGreetingWithID(1));
			// The start block is chosen by list position, not by BlockID, so the first Block in
			// the XML is the entry block.
			actDialogBlock = actDialog.DialogBlocks[0];
	
			if (actDialogElement != null)
			{
				// ShowNextSentence fills ActSentence. Its fields are then copied into the event in
				// the parameter order SetDataWithText expects.
				actDialogElement.ShowNextSentence();
				DialogHandlerEvent ev = new DialogHandlerEvent("showTextOnScreen", false);
				ev.SetDataWithText(actDialogElement.ActSentence.Text, actDialogElement.ActSentence.TalkingPos, actDialogElement.ActSentence.Mouth, actDialogElement.ActSentence.Mood, actDialogElement.ActSentence.TalkingCharacterId, actDialogElement.ActSentence.SentenceID);
				DispatchEvent(ev);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Expects a key like "D_3_20_10". Dropping two characters gives "3_20_10", which splits
		/// into dialog 3, block 20 and topic 10. Block and topic parts are stored times ten, so
		/// block 2 and option 1 are targeted. Fewer than three parts logs an error and returns, and
		/// a non-numeric part makes int.Parse throw.
		/// </summary>
		public void SetTopicState(string gTopicId, bool gState)
		{
			gTopicId = gTopicId.Substring(2);

			string[] splittedString = gTopicId.Split('_');
			if(splittedString.Length<=2)
			{
				Debug.LogError("DialogHandler: ERROR! setTopicState has wrong topicid = "+gTopicId);
				return;
			}
			string dID = splittedString[0];
			string bID = splittedString[1];
			string tID = splittedString[2];
			if(actDialogID != int.Parse(dID))
			{
				Debug.LogError("DialogHandler: ERROR! wrong DID "+dID+" while dialogue "+actDialogID+" was active.");
				return;
			}
			// For another block, it looks that block up by ID. For the current block, the change
			// is applied only while an element is active.
			if(actDialogBlock.BlockID != int.Parse(bID)/10)
			{
				DialogBlock diaBlock = actDialog.GetDialogBlockWithID(int.Parse(bID)/10);
				if (diaBlock != null)
				{
					diaBlock.SetActiveStateOfOptionsWithID(int.Parse(tID)/10, gState);
				}else{
					Debug.LogError("!-CRIT ERROR! - Dialog Block with ID " + gTopicId + " was not found!");

				}

			}
			else if(actDialogElement != null)
			{
				if(actDialogBlock != null) 
					actDialogBlock.SetActiveStateOfOptionsWithID(int.Parse(tID)/10, gState);
			}

		}

		/// <summary>
		/// Reads ShowNextSentence's result. With 1, the new sentence is dispatched and the method
		/// returns true. With 2, which HandleSelection treats as a script being found, it returns
		/// true without showing text. Any other value means the element has ended, so any pending
		/// block jump is applied and the method returns false. It returns false at once when no
		/// element is active.
		/// </summary>
		public bool AdvanceDialogue()
		{
			if (actDialogElement != null)
			{

				int sendSucess = actDialogElement.ShowNextSentence();

				if (sendSucess == 1)
				{
					GameContainer.GetGC().ActLS.StopLipSyncTriggered();
					DialogHandlerEvent ev = new DialogHandlerEvent("showTextOnScreen", false);
					
					ev.SetDataWithText(actDialogElement.ActSentence.Text, actDialogElement.ActSentence.TalkingPos, actDialogElement.ActSentence.Mouth, actDialogElement.ActSentence.Mood, actDialogElement.ActSentence.TalkingCharacterId, actDialogElement.ActSentence.SentenceID);
					DispatchEvent(ev);


					// A positive ActivateID unlocks another option in the current block and
					// records it as enabled. For example, dialog 3, block 2, option UID 5 is
					// stored as "D_3_20_50".
					if(actDialogElement.ActivateID>0)
					{
						DialogGeneralElement diaElement = actDialogBlock.GetDialogWithId(actDialogElement.ActivateID);
						if(diaElement == null)
						{
							Debug.LogError("ERROR: DialogHandler => trying to activate a NULL-dialogoption");
						}
						else
						{
							diaElement.Activated = true;

							string topicString = "D_"+actDialogID + "_" + (actDialogBlock.BlockID*10) + "_" + (diaElement.UID*10);
							GameStates.GetSharedGameDataInstance().SetTopicEnabled(topicString, true, "D_"+ actDialogID);
						}
					}

					return true;
				}
				else if (sendSucess == 2)
				{
					GameContainer.GetGC().ActLS.StopLipSyncTriggered();
					return true;
				}
				else
				{
					GameContainer.GetGC().ActLS.StopLipSyncTriggered();
					// The element's own jump takes precedence. Clearing the exit flag here stops
					// the check below from moving again to the father block.
					if (actDialogElement.JumpToBlockID != -1)
					{
						if (!JumpToBlock(actDialogElement.JumpToBlockID))
						{
							Debug.LogError("ERROR JUMP TO BLOCK ID: Could not find desired BLOCK ID!");
						}
						exitBlockFlag = false;
						exitBlockFlagId = -1;
					}

					if (exitBlockFlag)
					{
						if (!JumpToBlock(exitBlockFlagId))
						{
							Debug.LogError("ERROR JUMP TO BLOCK ID: Could not find desired BLOCK ID!");
						}
						exitBlockFlag = false;
						exitBlockFlagId = -1;
					}

					return false;
				}
			}
			return false;
		}

		/// <summary>
		/// Resolves which count variant of the chosen option plays, then increments that topic's
		/// persistent talk count. It makes the option the active element and shows its first
		/// sentence.
		/// </summary>
		public void HandleSelection(int givenSelectionID)
		{
			interactionEnabled = false;

			DialogOption foundDialog = CheckForDialogOptionsCountObjects(givenSelectionID);

			if (foundDialog != null)
			{

				int actElementId = foundDialog.UID;
				int actBlockId = actDialogBlock.BlockID;
				string topicString = "D_"+actDialogID + "_" + (actBlockId*10) + "_" + (actElementId*10);
			
				int realTalkCount = GameStates.GetSharedGameDataInstance().GetRealTalkedCountForTopic(topicString,"D_"+ actDialogID);
				realTalkCount += 1;
			
				GameStates.GetSharedGameDataInstance().SetRealTopicCount(topicString, realTalkCount, "D_"+ actDialogID);

				
				SetActDialogElement(foundDialog);

			}
			else
			{
				Debug.LogError("ERROR: DialogHandler => checkForCountObjects did not work!");
				// This fallback takes the first option with the ID, without updating any count
				// state.
				SetActDialogElement(actDialogBlock.GetDialogWithId(givenSelectionID));
			}

			int shownResult = actDialogElement.ShowNextSentence();
	
			if (shownResult == 1)
			{
				DialogHandlerEvent ev = new DialogHandlerEvent("showTextOnScreen", false);
				
				ev.SetDataWithText(actDialogElement.ActSentence.Text, actDialogElement.ActSentence.TalkingPos, actDialogElement.ActSentence.Mouth, actDialogElement.ActSentence.Mood, actDialogElement.ActSentence.TalkingCharacterId, actDialogElement.ActSentence.SentenceID);
				DispatchEvent(ev);
			}

			// Interaction comes back for every result except 2. With 2 it waits for the script's
			// finish to drive the dialog on.
			if (shownResult == 2)
			{
				// Script found -> do nothing and wait for script to finished! No advance dialouge here
			}
			else
			{
				interactionEnabled = true;
					
			}
		}

		/// <summary>
		/// Options sharing a UID are variants that differ by Count. The state handler stores which
		/// count plays next for each block and topic. The method returns the variant to play now
		/// and updates that store. It moves to the Count of the option CountFunction returns.
		/// Failing that, it moves to LoopId and greys the topic out unless the variant jumps
		/// blocks. Failing both, it deactivates the topic and clears its enabled flag.
		/// </summary>
		public DialogOption CheckForDialogOptionsCountObjects(int givenID)
		{
			DialogOption retVal = null;

			int actCountState = actDialogStateHandler.GetActualCountStateForTopic(actDialogBlock.BlockID, givenID);
			// -1 means no count is stored yet for this block and topic, so the first-time path
			// below is used.
			if (actCountState != -1)
			{
				retVal = actDialogBlock.GetDialogWithIdAndCount(givenID, actCountState);
				if (retVal != null)
				{
					DialogOption nextOption = actDialogBlock.CountFunction(givenID, actCountState);

					if (nextOption != null)
					{
						actDialogStateHandler.ActualizeCountStates(actDialogBlock.BlockID, givenID, nextOption.Count);
					}
					else if(retVal.LoopId!=-1)
					{
						actDialogStateHandler.ActualizeCountStates(actDialogBlock.BlockID, givenID, retVal.LoopId);
						if (retVal.JumpToBlockID == -1)
						{
							actDialogStateHandler.SetGreyedOutState(actDialogBlock.BlockID, givenID);
							if (!actDialogBlock.SetGreyStateOfOptionsWithId(givenID, true))
							{
								Debug.LogError("ERROR: DialogHandler => Trying to grey out a topic with ID:" + givenID + "This ID does not exist!");
							}
						}
					}
					else
					{
						actDialogStateHandler.RemoveActualCountStateForTopic(actDialogBlock.BlockID, givenID);
						actDialogStateHandler.SetDeactivatedState(actDialogBlock.BlockID, givenID);
						if (!actDialogBlock.SetActiveStateOfOptionsWithID(givenID, false))
						{
							Debug.LogError("ERROR: DialogHandler => Trying to deactivate a topic with ID:" + givenID + "This ID does not exist!");
						}
						else
						{
							string topicString = "D_"+actDialogID + "_" + (actDialogBlock.BlockID*10) + "_" + (retVal.UID*10);
							GameStates.GetSharedGameDataInstance().SetTopicEnabled(topicString, false, "D_"+ actDialogID);
						}
					}
					return retVal;
				}
				else
				{
					Debug.LogError("State is WRONG! There is no DialogOption with that count: " + actCountState);

					return null;
				}
			}
			else
			{
				int count = actCountState;
				
				// Here actCountState is always -1, so the lookup always starts from count 1.
				if (actCountState < 1)
				{
					count=1;
				}

				// Stores the returned option's Count and plays the variant just below it. For
				// example, a returned Count of 2 stores 2 and plays variant 1.
				retVal = actDialogBlock.CountFunction(givenID, count);
				if (retVal != null)
				{
					actDialogStateHandler.ActualizeCountStates(actDialogBlock.BlockID, givenID, retVal.Count );
				
					retVal = actDialogBlock.GetDialogWithIdAndCount(givenID, retVal.Count -1);
					return retVal;
				}
				else
				{
					// No variant followed. A looping topic plays its LoopId variant, and a
					// non-looping one is deactivated and plays variant 1. On this path the stored
					// count is not set to LoopId, unlike the branch above.
					retVal = actDialogBlock.GetDialogWithId(givenID);
					if (retVal.LoopId != -1)
					{
						count = retVal.LoopId;
						retVal = actDialogBlock.GetDialogWithIdAndCount(givenID, count);

						if (retVal.JumpToBlockID == -1)
						{

							actDialogStateHandler.SetGreyedOutState(actDialogBlock.BlockID, givenID);
							if (!actDialogBlock.SetGreyStateOfOptionsWithId(givenID, true))
							{
								Debug.LogError("ERROR: DialogHandler => Trying to grey out e a topic with ID:" + givenID + "This ID does not exist!");
							}
						}
					}
					else
					{
						actDialogStateHandler.RemoveActualCountStateForTopic(actDialogBlock.BlockID, givenID);
						actDialogStateHandler.SetDeactivatedState(actDialogBlock.BlockID, givenID);
						if (!actDialogBlock.SetActiveStateOfOptionsWithID(givenID, false))
						{
							Debug.LogError("ERROR: DialogHandler => Trying to deactivate a topic with ID:" + givenID + "This ID does not exist!");
						}
						else
						{
							string topicString = "D_"+actDialogID + "_" + (actDialogBlock.BlockID*10) + "_" + (retVal.UID*10);
							GameStates.GetSharedGameDataInstance().SetTopicEnabled(topicString, false, "D_"+ actDialogID);
						}
						count = 1;
						retVal = actDialogBlock.GetDialogWithIdAndCount(givenID, count);
					}
					return retVal;
				}
			}
		}


		/// <summary>
		/// Picks which exit of the current block plays. Starting at exit 1, it moves on while the
		/// current exit exists and has been talked at least once, and returns the highest existing
		/// exit reached. For example, with exits 1 and 2 both used once and no exit 3, the check of
		/// key "..._E30" finds no exit and it returns 2, so the last exit repeats.
		/// </summary>
		private int GetToHandleExitID()
		{
			
			// count for number of block exit options
			
			int exitId = 1;
			int retVal = exitId;
			
			int actBlockId = actDialogBlock.BlockID;
		
			string topicString = "D_"+actDialogID + "_" + (actBlockId*10) + "_E" + (exitId*10);
			int realTalkCount = GameStates.GetSharedGameDataInstance().GetRealTalkedCountForTopic(topicString,"D_"+ actDialogID);
			
			
			while(realTalkCount>=1 && actDialogBlock.GetExitOptionWithId(retVal)!=null)
			{
				retVal++;
				topicString = "D_"+actDialogID + "_" + (actBlockId*10) + "_E" + (retVal*10);
				realTalkCount = GameStates.GetSharedGameDataInstance().GetRealTalkedCountForTopic(topicString,"D_"+ actDialogID);
				if(actDialogBlock.GetExitOptionWithId(retVal)!=null)
				{
					exitId = retVal;
				}
			}
			return exitId;
		} 
		
		/// <summary>
		/// Plays the chosen exit's first sentence and bumps its talk count. From a child block, it
		/// then moves straight to the father block, drops the active element and leaves a pending
		/// jump to the father. From the root block, an existing exit is only shown. When no exit
		/// exists, the game autosaves, plays the save animation, hides the options and closes the
		/// dialog.
		/// </summary>
		public void HandleExit()
		{
			int toHandleExit = GetToHandleExitID();

			if (actDialogBlock.HasFather)
			{
				int fatherBlockId = actDialogBlock.FatherID;
				SetActDialogElement(actDialogBlock.GetExitOptionWithId(toHandleExit));
				if (actDialogElement != null)
				{
					string topicString = "D_" + actDialogID + "_" + (actDialogBlock.BlockID * 10) + "_E" + (toHandleExit * 10);
					int realTalkCount = GameStates.GetSharedGameDataInstance().GetRealTalkedCountForTopic(topicString, "D_" + actDialogID);
					realTalkCount += 1;
					GameStates.GetSharedGameDataInstance().SetRealTopicCount(topicString, realTalkCount, "D_" + actDialogID);
					
					actDialogElement.ShowNextSentence();
					DialogHandlerEvent ev = new DialogHandlerEvent("showTextOnScreen", false);
					ev.SetDataWithText(actDialogElement.ActSentence.Text, actDialogElement.ActSentence.TalkingPos, actDialogElement.ActSentence.Mouth, actDialogElement.ActSentence.Mood, actDialogElement.ActSentence.TalkingCharacterId, actDialogElement.ActSentence.SentenceID);
					DispatchEvent(ev);
					JumpToBlock(actDialogBlock.FatherID);
					// Assigned directly rather than through SetActDialogElement, so the exit's
					// script listener stays attached.
					actDialogElement = null;
				}
				else
				{
					JumpToBlock(actDialogBlock.FatherID);
					actDialogElement = null;
				}
				
				
				exitBlockFlag = true;
				exitBlockFlagId = fatherBlockId;
			}
			else
			{
				SetActDialogElement(actDialogBlock.GetExitOptionWithId(toHandleExit));
				if (actDialogElement != null)
				{
					string topicString = "D_"+actDialogID + "_" + (actDialogBlock.BlockID*10) + "_E" + (toHandleExit*10);
					int realTalkCount = GameStates.GetSharedGameDataInstance().GetRealTalkedCountForTopic(topicString,"D_"+ actDialogID);
					realTalkCount += 1;
					GameStates.GetSharedGameDataInstance().SetRealTopicCount(topicString, realTalkCount, "D_"+ actDialogID);

					actDialogElement.ShowNextSentence();
					DialogHandlerEvent ev = new DialogHandlerEvent("showTextOnScreen", false);
					
					ev.SetDataWithText(actDialogElement.ActSentence.Text, actDialogElement.ActSentence.TalkingPos, actDialogElement.ActSentence.Mouth, actDialogElement.ActSentence.Mood, actDialogElement.ActSentence.TalkingCharacterId, actDialogElement.ActSentence.SentenceID);
					DispatchEvent(ev);
					
				}
				else
				{
					SeldevexContainer.GetTheSeldevex().TriggerAutoSave();
					SeldevexContainer.GetTheSeldevex().ShowSaveAnim();
					GameContainer.GetGC().ActLS.DialogManager.HideCurrentOptions(false);
					GameContainer.GetGC().ActLS.DialogManager.ExitDialog();
				}
				
			}
			
		}
		/// <summary>
		/// A value of 0 or less stops lip sync and hides the options without playing an exit. A
		/// positive value only selects the branch: the exit played is the one GetToHandleExitID
		/// picks, and no talk count is updated. Both paths end by closing the dialog.
		/// </summary>
		public void ForceExit(int toHandleExit)
		{
			
			if (toHandleExit <= 0)
			{
				GameContainer.GetGC().ActLS.StopLipSyncTriggered();
				GameContainer.GetGC().ActLS.DialogManager.HideCurrentOptions(false);
			}
			else
			{
			int exitId = GetToHandleExitID();
			SetActDialogElement(actDialogBlock.GetExitOptionWithId(exitId));
			if (actDialogElement != null)
			{
				actDialogElement.ShowNextSentence();
				DialogHandlerEvent ev = new DialogHandlerEvent("showTextOnScreen", false);
				
				ev.SetDataWithText(actDialogElement.ActSentence.Text, actDialogElement.ActSentence.TalkingPos, actDialogElement.ActSentence.Mouth, actDialogElement.ActSentence.Mood, actDialogElement.ActSentence.TalkingCharacterId, actDialogElement.ActSentence.SentenceID);
				DispatchEvent(ev);
				
			}
			}
			
			GameContainer.GetGC().ActLS.DialogManager.ExitDialog();
		}
		/// <summary>
		/// When the ID is not found, the current block stays unchanged and the method returns
		/// false.
		/// </summary>
		public bool JumpToBlock(int givenBlockId)
		{
			
			DialogBlock dBlock = actDialog.GetDialogBlockWithID(givenBlockId);
			if (dBlock != null)
			{
				actDialogBlock = dBlock;
				return true;
			} else
			{
				return false;
			}
		}
		
		/// <summary>
		/// Collects the current block's activated options in block order, keeping only the first
		/// per UID. At step i the list holds at most i entries, so posToIgnore never matches an
		/// index and each UID appears once.
		/// </summary>
		public List<DialogOption> ShowOptions()
		{
			List<DialogOption> optionList = new List<DialogOption>();
			
			for (int i = 0; i < actDialogBlock.DialogOptions.Count ; i++)
				
			{
				if (actDialogBlock.DialogOptions[i].Activated)
				{
					if (!CheckIfDialogElementIDIsInOptionsArray(actDialogBlock.DialogOptions[i].UID, i, optionList))
					{
						optionList.Add(actDialogBlock.DialogOptions[i]);
					}
				}
			}
			return optionList;
		}
		/// <summary>
		/// Returns true when any entry other than the one at index posToIgnore has UID gID.
		/// </summary>
		public bool CheckIfDialogElementIDIsInOptionsArray(int gID, int posToIgnore, List<DialogOption> gList)
		{
			
			for (int i = 0; i < gList.Count ; i++)
			{
				if (i != posToIgnore)
				{
					if (gList[i].UID == gID)
					{
						return true;
					}
				}
			}
			return false;
			
		}
		
		/// <summary>
		/// Builds an identifier without the underscore after D. Examples are "D3_G10" for greeting
		/// 1, "D3_B20_E10" for exit 1 of block 2, and "D3_B20_T60_C20" for option UID 5 with count
		/// 2. The topic number is UID plus one, and the appended "0" mimics the times-ten form.
		/// </summary>
		public string GetCurrentSentenceDescriptionString()
		{
			string retVal = "";
			
			retVal = "D" + actDialogID;
			
			if (this.actDialogElement is DialogGreeting)
			{
				//greeting!
				retVal = retVal + "_G" + actDialogElement.UID + "0";
				
			} else
			{
				retVal = retVal + "_B" + actDialogBlock.BlockID + "0";
				if (this.actDialogElement is DialogExitOption)
				{
					retVal = retVal + "_E" + actDialogElement.UID + "0";
				}
				else
				{
					retVal = retVal + "_T" + (actDialogElement.UID + 1) + "0";
					retVal = retVal + "_C" + actDialogElement.Count + "0";
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Strips a four-character extension and appends the localization suffix. If no such
		/// resource exists, it cuts three characters and loads the unsuffixed name, which assumes a
		/// three-character suffix. If neither loads, it logs an error and returns with actDialog
		/// left unset.
		/// </summary>
		public void ParseDescriptionsFile(string gDescFileName)
		{
			if (string.IsNullOrEmpty(gDescFileName))
			{
				return;
			}
			
			string filename = gDescFileName.Substring(0, gDescFileName.Length - 4) + SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizationFileSuffix();
			
			TextAsset targetFile = Resources.Load<TextAsset>(filename);
			if (!targetFile)
			{
				//no language -> try to find otherfile
				filename = filename.Substring(0, filename.Length-3);
			}
			targetFile = Resources.Load<TextAsset>(filename);
			if (!targetFile)
			{
				Debug.LogError("!*CRIT-ERROR: AFDialogHandler -> Could not find file: "+filename);
				return;
			}
			
			
			
			ParseXML(targetFile.text);
		}
		/// <summary>
		/// Anything except these three literals counts as true, including null from a missing
		/// attribute.
		/// </summary>
		public bool TranslateBoolString(string s)
		{
			return ((s != "Falsch") && (s != "no") && (s != "false"));
		}
		
		/// <summary>
		/// Destroying this GameObject also removes the greeting, option and exit components that
		/// ParseXML attached to it.
		/// </summary>
		void OnDestroy()
		{
			if (actDialog != null)
			{
				Destroy(actDialog.gameObject);

			}
		}
		
		
		
		/// <summary>
		/// Builds the whole tree from the root's dialogID and dialogName. GreetingsArray and
		/// ExitArray are optional, but BlocksArray and each block's OptionsArray must exist. A
		/// sentence with a scriptID becomes a DialogScript. Any other sentence needs an ID, a mood
		/// and a Text child. When all blocks are added, "dialogDataLoaded" is dispatched.
		/// </summary>
		void ParseXML(string xml)
		{
			XElement data = XElement.Parse(xml);

			{
				int dID = (int)data.Attribute("dialogID");
				actDialogID = dID;
				string dName = (string)data.Attribute("dialogName");
				actDialog = Dialog.CreateAndAddDialog(new GameObject(dName), actDialogID);
				actDialog.DialogName = dName;
			
				//Parse all Greetings
				if (data.Element("GreetingsArray") != null)
				{
					foreach (XElement greeting in data.Element("GreetingsArray").Elements("Greeting"))
					{
						int greetingID = (int)greeting.Attribute("ID");
				

						tempGreeting = DialogGreeting.CreateAndAdDialogGreeting(actDialog.gameObject, greetingID);

						foreach (XElement sentence in greeting.Elements("Sentence"))
						{					
							if (sentence.Attribute("scriptID") != null)
							{

								DialogScript newDScript = new DialogScript((string)sentence.Attribute("scriptID"));
								tempDTO = newDScript;
							}
							else
							{
								int sentenceID = (int)sentence.Attribute("ID");
						
									// The text is passed empty and set afterwards through SetText.
									DialogSentence newDSentence = new DialogSentence(sentenceID, (string)sentence.Attribute("talkingCharacterID"), (string)sentence.Attribute("mood"),"");
								tempDTO = newDSentence;
								tempDTO.SetText(sentence.Element("Text").Value);
								
							}
							tempGreeting.SentencesArray.Add(tempDTO);
						}
						actDialog.GreetingsArray.Add(tempGreeting);
					}
				}
				
				//Parse all Blocks
				foreach (XElement block in data.Element("BlocksArray").Elements("Block"))
				{
					int blockID = (int)block.Attribute("ID");
					
					bool blockFather = TranslateBoolString((string)block.Attribute("hasFather"));
					// The explicit int cast throws on a missing attribute, so fatherID must be
					// present even when hasFather is false.
					tempBlock = new DialogBlock(blockID, blockFather ,(int)block.Attribute("fatherID") );
					
					//Parse all Options
					foreach (XElement option in block.Element("OptionsArray").Elements("Option"))
					{
						
						int optionID = (int)option.Attribute("ID");
						bool optionActive = TranslateBoolString((string)option.Attribute("activated"));

						int optionLoopID = (int)option.Attribute("loopID");

						// count, activateID, jumpToBlockID and loopID are likewise required
						// integer attributes.
						tempParsingOption = DialogOption.CreateAndAddDialogOption(actDialog.gameObject, optionID, (string)option.Attribute("name"), (int)option.Attribute("count"), optionActive, (int)option.Attribute("activateID"), (int)option.Attribute("jumpToBlockID"), optionLoopID);

						foreach (XElement sentence in option.Elements("Sentence"))
						{
							if (sentence.Attribute("scriptID") != null)
							{

								DialogScript newDScript = new DialogScript((string)sentence.Attribute("scriptID"));
								tempDTO = newDScript;
							}
							else
							{
								int sentenceID = (int)sentence.Attribute("ID");
								
								DialogSentence newDSentence = new DialogSentence(sentenceID, (string)sentence.Attribute("talkingCharacterID"), (string)sentence.Attribute("mood"),"");
								tempDTO = newDSentence;
								tempDTO.SetText(sentence.Element("Text").Value);
							
							}
							tempParsingOption.SentencesArray.Add(tempDTO);

						}
						tempBlock.DialogOptions.Add(tempParsingOption);
						
					}
					
					//Parse all Exits!
					
					if(block.Element("ExitArray")!=null)

					{

						foreach (XElement ex in block.Element("ExitArray").Elements("Exit"))
						{
							// Every exit is created with count 1.
							tempExit = DialogExitOption.CreateAndAddDialogExitOption(actDialog.gameObject, (int)ex.Attribute("ID"), 1);

							foreach (XElement sentence in ex.Elements("Sentence"))
							{
								if (sentence.Attribute("scriptID") != null)
								{

									DialogScript newDScript = new DialogScript((string)sentence.Attribute("scriptID"));
									tempDTO = newDScript;
								}
								else
								{
									int sentenceID = (int)sentence.Attribute("ID");
									
									DialogSentence newDSentence = new DialogSentence(sentenceID,(string)sentence.Attribute("talkingCharacterID"), (string)sentence.Attribute("mood"),"");
									tempDTO = newDSentence;
									tempDTO.SetText(sentence.Element("Text").Value);
									
								}
								tempExit.SentencesArray.Add(tempDTO);
								
							}
							tempBlock.DialogExits.Add(tempExit);
						}
					}
					actDialog.DialogBlocks.Add(tempBlock);

				}
			}

			DialogHandlerEvent ev2 = new DialogHandlerEvent("dialogDataLoaded", false);
			DispatchEvent(ev2);
		}
		
	}
}
