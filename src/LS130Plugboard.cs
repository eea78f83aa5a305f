/*
 * Runs a switchboard close-up in which twelve sockets each take one coloured plug, and a
 * board-wide match against two fixed layouts picks which script to run. SetUp loads the atlas, and
 * the base screen then calls InitReferences, InitCharActivation and InitScreen. InitScreen
 * registers twenty plug graphics, four per colour, and then has InitPlugs rebuild the socket
 * states from the saved game data. Custom codes "place-…" and "take-…" change one socket, save its
 * colour, update the inventory and re-run CheckPlugSolution. CheckPlugSolution starts one of three
 * scripts and swaps each plug's graphic between its normal and alternate variants; CCFinished
 * reports the stored code back once that script ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RaltaVan.LocationScreen;
using RaltaVan.Script.ScriptType;
using RaltaVan.Script;
using RaltaVan.GameState;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.Dialog;
using Rewired;
using RaltaVan.Interface;
using RaltaVan;

public class LS130Plugboard : LocationScreen, SetUpAble
{
	

	
	/// <summary>
	/// Script started by the last CheckPlugSolution; CCFinished needs it to remove its own
	/// listener, and each check overwrites it.
	/// </summary>
	private Script myScript;
	
	
	[SerializeField]
	private CharacterObject mysteriosa;
	
	/// <summary>
	/// Code reported as finished when the solution script ends; it stays empty until the first
	/// place or take code arrives.
	/// </summary>
	private string myScriptId = string.Empty;
	
	/// <summary>
	/// Target colour for each plug index; an empty string means the socket must stay empty. This
	/// array differs from plugSolutionMinus only at indices 9 and 10, so at most one of the two
	/// layouts can match at a time.
	/// </summary>
	private string[] plugSolutionPlus = new string[]{"blue","white","white","orange","orange","yellow","blue","yellow",string.Empty,"red",string.Empty,"red"};
	private string[] plugSolutionMinus = new string[]{"blue","white","white","orange","orange","yellow","blue","yellow",string.Empty,string.Empty,"red","red"};
	/// <summary>
	/// Twelve sockets, in the order of every second interactive zone; CheckPlugSolution compares
	/// entry i with entry i of each solution array.
	/// </summary>
	private Plug[] plugs;
	
	/// <summary>
	/// Value type: SetPlug returns a changed copy, so callers must store the result back into
	/// plugs.
	/// </summary>
	private struct Plug{
		public string color;
		public string interactiveArea;
		public GameObject graphic;
		public Vector3 position;
		}
			
	
	/// <summary>
	/// Per colour, slots 0 and 1 hold the normal graphics and slots 2 and 3 their alternates, which
	/// are shown while a solution layout is matched. Slot 0 pairs with 2 and slot 1 with 3, so two
	/// plugs of one colour never share a graphic.
	/// </summary>
	private GameObject[] blue = new GameObject[4] ;
	private GameObject[] red =new GameObject[4] ;
	private GameObject[] orange =new GameObject[4];
	private GameObject[] white =new GameObject[4] ;
	private GameObject[] yellow =new GameObject[4] ;
	
		
		
	/// <summary>
	/// Atlas 130 loads first; the screen goes on only in AtlasLoaded, once the loaded event fires.
	/// </summary>
	public void SetUp()
	{
        actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager(gameObject, 130);
        actAtlasMgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
        actAtlasMgr.LoadAtlas(false);
    }

    private void AtlasLoaded(RaltaVan.Events.Event e)
    {
		Debug.Log("Send event from LS130Plugboard::SetUp");

        OnAtlasLoaded();
    }
	
	protected override void InitScreen ()
	{
        // Rounded so the speed stays whole, for example a multiplier of 1.5 gives 15.
        actScrollHandler.scrollingSpeed = Mathf.Round(10 * SeldevexContainer.GetTheSeldevex().DeviceMultiplier);

        RaltaVan.Sound.SoundManager.GetSharedSoundManager().PlayMusicWithFileName("LS110_130_BGM", true);
        RaltaVan.Sound.SoundManager.GetSharedSoundManager().PlayAtmoWithFileName("ATMO_130.10");

		GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("currentChapter", "CH3");
        
        SeldevexContainer.GetTheSeldevex().achievementManager.SetPresenceString(RichPresenceEnum.chapter3);

        actInterfaceManager.InterfaceExtension.IsInCloseUp = true;
		GameContainer.GetGC().ActInterface.UpdateInterface();
		
		// The twenty plug graphics are added with the last flag false, unlike GO_130.340 and
		// GO_130.360 below. SetPlug turns on only those that sit in a socket.
		AddGOObject("SingleGameObjects/LS130/GO_130.130","GO_130.130","MG","startState",false);
		blue[0] = GetObjectByID("GO_130.130").gameObject;
		GetObjectByID("GO_130.130").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.140","GO_130.140","MG","startState",false);
		blue[1] = GetObjectByID("GO_130.140").gameObject;
		GetObjectByID("GO_130.140").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.150","GO_130.150","MG","startState",false);
		white[0] = GetObjectByID("GO_130.150").gameObject;
		GetObjectByID("GO_130.150").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.160","GO_130.160","MG","startState",false);
		white[1] = GetObjectByID("GO_130.160").gameObject;
		GetObjectByID("GO_130.160").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.170","GO_130.170","MG","startState",false);
		yellow[0] = GetObjectByID("GO_130.170").gameObject;
		GetObjectByID("GO_130.170").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.180","GO_130.180","MG","startState",false);
		yellow[1] = GetObjectByID("GO_130.180").gameObject;
		GetObjectByID("GO_130.180").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.190","GO_130.190","MG","startState",false);
		orange[0] = GetObjectByID("GO_130.190").gameObject;
		GetObjectByID("GO_130.190").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.200","GO_130.200","MG","startState",false);
		orange[1] = GetObjectByID("GO_130.200").gameObject;
		GetObjectByID("GO_130.200").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.210","GO_130.210","MG","startState",false);
		red[0] = GetObjectByID("GO_130.210").gameObject;
		GetObjectByID("GO_130.210").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.220","GO_130.220","MG","startState",false);
		red[1] = GetObjectByID("GO_130.220").gameObject;
		GetObjectByID("GO_130.220").z = 0;

		AddGOObject("SingleGameObjects/LS130/GO_130.230","GO_130.230","MG","startState",false);
		blue[2] = GetObjectByID("GO_130.230").gameObject;
		GetObjectByID("GO_130.230").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.240","GO_130.240","MG","startState",false);
		blue[3] = GetObjectByID("GO_130.240").gameObject;
		GetObjectByID("GO_130.240").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.250","GO_130.250","MG","startState",false);
		white[2] = GetObjectByID("GO_130.250").gameObject;
		GetObjectByID("GO_130.250").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.260","GO_130.260","MG","startState",false);
		white[3] = GetObjectByID("GO_130.260").gameObject;
		GetObjectByID("GO_130.260").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.270","GO_130.270","MG","startState",false);
		yellow[2] = GetObjectByID("GO_130.270").gameObject;
		GetObjectByID("GO_130.270").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.280","GO_130.280","MG","startState",false);
		yellow[3] = GetObjectByID("GO_130.280").gameObject;
		GetObjectByID("GO_130.280").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.290","GO_130.290","MG","startState",false);
		orange[2] = GetObjectByID("GO_130.290").gameObject;
		GetObjectByID("GO_130.290").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.300","GO_130.300","MG","startState",false);
		orange[3] = GetObjectByID("GO_130.300").gameObject;
		GetObjectByID("GO_130.300").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.310","GO_130.310","MG","startState",false);
		red[2] = GetObjectByID("GO_130.310").gameObject;
		GetObjectByID("GO_130.310").z = 0;
		
		AddGOObject("SingleGameObjects/LS130/GO_130.320","GO_130.320","MG","startState",false);
		red[3] = GetObjectByID("GO_130.320").gameObject;
		GetObjectByID("GO_130.320").z = 0;
		
		
		
		AddGOObject("SingleGameObjects/LS130/GO_130.340","GO_130.340","MG","startState",true);
		GetObjectByID("GO_130.340").z = 0;

		AddGOObject("SingleGameObjects/LS130/GO_130.360","GO_130.360","MG","startState",true);
		// Placed at z -1, in front of the plug graphics at z 0.
		GetObjectByID("GO_130.360").z = -1;

		// The twelve hotspots GO_130.15 to GO_130.125, in steps of 10, are switched off here.
		SetActiveStateForHotspotWithIDAndCheck("GO_130.15", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.25", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.35", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.45", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.55", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.65", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.75", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.85", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.95", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.105", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.115", false, true);

		SetActiveStateForHotspotWithIDAndCheck("GO_130.125", false, true);

		
		AddCharObject(mysteriosa,"CH_210","MG",null,true,string.Empty,1f);
		
		SetIAInteractionModes();
		SetPlayerToSavedEntryPoint();



		
		HandleFadeInScriptBefore(true);
		
		
		// Must run after the colour arrays are filled, because SetPlug reads them along with
		// hotSpotArray.
		InitPlugs();
		
	}

    protected override void InitReferences()
    {
        ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler(gameObject, "Data/Scripting/GO_LS130_Schaltbrett_General");
		// Only CH_10, the character made the player in InitCharActivation, gets its own
		// description script.
		ActScriptHandler.AddCharDescFile("Data/Scripting/GO_LS130_Schaltbrett_Laura","CH_10");
		ActScriptHandler.SetActiveCharScripts("CH_10");
    }

    protected override void InitCharActivation()
    {
        SetAllCharsToParkPosition(string.Empty,true);
        ChangePlayerCharacter("CH_10", true ,true);
    }


	public override void OnRCVDHEvent(DialogHandlerEvent e)
	{
		
	string mymood;
		
		
		
		// Pads the id to two digits, so 7 gives "S07" and 12 gives "S12". The result is appended
		// to the sentence description, for example "desc_S07", to name the bubble sequence.
		if( e.GivenSentenceId < 10 )
		{
			mymood = "S0" + e.GivenSentenceId;
		}
		else
		{
			mymood = "S"+e.GivenSentenceId;
		}

		
		string actSequenceString = tempDH.GetCurrentSentenceDescriptionString()+"_"+mymood;
		
		
		ShowSpeechBubbleWithGivenTextAndPos(e.GivenText,e.GivenCharacterId,e.GivenPos,e.GivenMouth,e.GivenMood,e.GivenSentenceId,false, false,actSequenceString);
		
		
	talkingCharacterID = e.GivenCharacterId;


		
		// Only the player character CH_10 animates its mouth, mood and transform; other speakers
		// get only the speech bubble above.
		if(talkingCharacterID == "CH_10")
		{
			
		
			
			actPlayer.StartTalkingWithKey(e.GivenMouth);
		}
		
		if(talkingCharacterID != "CH_10")
		{
			return;
		}
		
		
		actPlayer.StartMood(e.GivenMood,true);
		
		actPlayer.StartTransFor(e.GivenPos);
	}

    public override void OnRcvDHScriptEvent(DialogHandlerEvent e)
    {
        switch (e.GivenText)
        {
            // After the talk ends, the sound script block runs and GO_130.360 is made visible. Its
            // position, layer, state, visibility and scroll factor are written to this screen's
            // saved set, so it is still shown when the screen is loaded again.
            case "end_Mysteriosa_Talk":
	            EndCharTalk(mysteriosa);
		            ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished",DialogScriptEventFinished);
		            ActScriptHandler.StartScriptBlockWithID("LS130-playSound");
		
				LocationScreenObject tempHotspot = GetObjectByID("GO_130.360");

		tempHotspot.Visible = true;

                GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).SetLSObjectWithID(tempHotspot.objectID, tempHotspot.transform.position, "MG", tempHotspot.ActStateID, tempHotspot.Visible);
                GameStates.GetSharedGameDataInstance().GetLSSetForID(lsID).GetLSObjectObjectWithID(tempHotspot.objectID).ScrollFactor = tempHotspot.ScrollFactor;

				break;
    
			default:
				break;
		
		}
	}

	
	
	/// <summary>
	/// Walks interactive zones 0, 2, … 22, so plug k uses zone 2k and the list needs at least 23
	/// zones. A saved "EMPTY" leaves the socket empty; any other saved value is taken as the colour
	/// and gets a graphic. Earlier sockets are already filled in when later ones call SetPlug, so
	/// two saved plugs of one colour get different graphics.
	/// </summary>
	private void InitPlugs()
	{
		plugs = new Plug[12];

		for(int i = 0; i < plugs.Length*2; i+=2)
		{
			plugs[i/2].interactiveArea = GameContainer.GetGC().ActLS.interactiveZoneList[i].UID;
			string currentState = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry(GameContainer.GetGC().ActLS.interactiveZoneList[i].UID);

			if(currentState == "EMPTY")
			{
				plugs[i/2].color = string.Empty;
			}
			else
			{
				plugs[i/2].color = currentState;
				plugs[i/2] = SetPlug(plugs[i/2]);	
			}

		}
		
		// Runs once at the end, so a saved board that already matches a layout starts in its
		// alternate graphics and runs its script.
		CheckPlugSolution();
	}
	
	/// <summary>
	/// Looks for another socket with the same colour and takes the graphic it uses. It only checks
	/// that graphic against slot 0: if the other plug holds slot 0, this one gets slot 1, and
	/// otherwise slot 0. The chosen graphic is then moved to the matching hotspot.
	/// </summary>
	private Plug SetPlug(Plug plug)
	{
		GameObject tempGO = null;
		
		foreach(Plug tempPlug in plugs)
		{
			// If more than one other socket matches, the last one in array order decides.
			if(tempPlug.interactiveArea != plug.interactiveArea && tempPlug.color == plug.color)
			{
				tempGO = tempPlug.graphic;
			}
		}

		switch(plug.color)
		{
			case "blue":
				plug.graphic = (tempGO == blue[0])? blue[1] :blue[0];
                break;
			case "white":
				plug.graphic = (tempGO == white[0])? white[1] :white[0];
                break;

			case "yellow":
				plug.graphic = (tempGO == yellow[0])? yellow[1] :yellow[0];
                break;

			case "orange":
				plug.graphic = (tempGO == orange[0])? orange[1] :orange[0];
                break;

			case "red":
				plug.graphic = (tempGO == red[0])? red[1] :red[0];
                break;
		}
		
		foreach(Hotspot hotSpot in hotSpotArray)
		{
			if(hotSpot.interactiveAreaID == plug.interactiveArea)
			{
				plug.graphic.SetActive(true);
				// The offset moves the plug 170 left and 180 up from the hotspot; a hotspot at
				// (1000,500,0) puts the plug at (830,680,0). The position is kept so
				// CheckPlugSolution can put the plug back after swapping its graphic.
				plug.position = hotSpot.gameObject.transform.position - new Vector3(170,-180,0);
				plug.graphic.transform.position = plug.position;
			}
		}
		
		return plug;
	}
	
	public override void ExecuteCustomCodeWithID(string gCodeID)
	{
		// The code has the form "place-<zone UID>-<colour>", for example "place-A-blue", which
		// splits into ["place","A","blue"]. The colour is saved under the zone UID, the same key
		// InitPlugs reads.
		if(gCodeID.StartsWith("place"))
		{
			string[] gCodeSplit = gCodeID.Split(new char[1]{'-'});
			for(int i = 0; i < plugs.Length; i ++)
			{
				if(plugs[i].interactiveArea == gCodeSplit[1])
				{
					plugs[i].color = gCodeSplit[2];
					GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry(gCodeSplit[1],plugs[i].color);
					plugs[i] = SetPlug(plugs[i]);
				}
			}
			
			myScriptId = gCodeID;
			
			CheckPlugSolution();
		}
		else if(gCodeID.StartsWith("take"))
		{
			string[] gCodeSplit = gCodeID.Split(new char[1]{'-'});
			
			string toRemove = string.Empty;
			string toAdd = string.Empty;
			
			for(int i = 0; i < plugs.Length; i ++)
			{
				if(plugs[i].interactiveArea == gCodeSplit[1])
				{
					switch(plugs[i].color)
					{
						case "blue":
							if(GameContainer.GetGC().ActInterface.RecieveItemCountForID(810) == 1)
							{
								toRemove = "IT_810";
								toAdd = "IT_815";
							}
							else
							{
								toAdd = "IT_810";

							}
                            break;
						case "yellow":
							if(GameContainer.GetGC().ActInterface.RecieveItemCountForID(820) == 1)
							{
								toRemove = "IT_820";
								toAdd = "IT_825";
							}
							else
							{
								toAdd = "IT_820";

							}
                            break;
						case "orange":
							if(GameContainer.GetGC().ActInterface.RecieveItemCountForID(830) == 1)
							{
								toRemove = "IT_830";
								toAdd = "IT_835";
							}
							else
							{
								toAdd = "IT_830";

							}
                            break;
						case "red":
							if(GameContainer.GetGC().ActInterface.RecieveItemCountForID(790) == 1)
							{
								toRemove = "IT_790";
								toAdd = "IT_795";
							}
							else
							{
								toAdd = "IT_790";

							}
                            break;
						case "white":
							if(GameContainer.GetGC().ActInterface.RecieveItemCountForID(800) == 1)
							{
								toRemove = "IT_800";
								toAdd = "IT_805";
							}
							else
							{
								toAdd = "IT_800";

							}
                            break;
					}
					
					plugs[i].graphic.SetActive(false);
					plugs[i].graphic = null;
					plugs[i].color = string.Empty;
					// "EMPTY" is the saved marker that InitPlugs reads back as an empty socket.
					GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry(gCodeSplit[1],"EMPTY");
				}
			}
			
			myScriptId = gCodeID;
			
			
			// The inventory changes in a coroutine, which also re-runs CheckPlugSolution once the
			// items are swapped.
			StartCoroutine(ModifyInventory(toRemove, toAdd));
		}
		// Any non-empty code, including ones not handled above, is reported finished at once.
		// CCFinished later reports myScriptId again when the solution script ends.
		if(gCodeID != string.Empty)
			SendCustomCodeFinishedEvent(gCodeID);
	}


	/// <summary>
	/// Exactly one of three scripts runs: activatePlus, activateMinus, or deactivateBoth when
	/// neither layout matches. Each runs on a new ScriptHandler added to this object, and its
	/// finish triggers CCFinished.
	/// </summary>
	private void CheckPlugSolution()
	{
		bool isPlusState = true;
		bool isMinusState = true;

		for(int i =0; i < plugs.Length; i ++)
		{
			if(plugs[i].color != plugSolutionPlus[i])
			{
				isPlusState = false;
			}
			if(plugs[i].color != plugSolutionMinus[i])
			{
				isMinusState = false;
			}
		}

		if(isPlusState)
		{
			ScriptHandler tempSH = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
			myScript = ActScriptHandler.GetScriptWithKey("LS130-activatePlus");
            
            myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);

            tempSH.HandleScript(myScript, true);
		}
		if(isMinusState)
		{
			ScriptHandler tempSH = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
			myScript = ActScriptHandler.GetScriptWithKey("LS130-activateMinus");
            
            myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);

            tempSH.HandleScript(myScript, true);
		}
		if(!isPlusState && !isMinusState)
		{
			ScriptHandler tempSH = ScriptHandler.CreateAndAddScriptHandler(gameObject, null);
			myScript = ActScriptHandler.GetScriptWithKey("LS130-deactivateBoth");
            
            myScript.AddEventListener<ScriptEvent>("scriptFinished", CCFinished);

            tempSH.HandleScript(myScript, true);
		}


		// In the plus layout, slot 0 maps to slot 2 and anything else to slot 3. The minus layout
		// changes only graphics still in slot 0 or 1. Otherwise alternates go back, slot 2 to slot
		// 0 and slot 3 to slot 1. Every graphic is switched off first and then the result is
		// turned on at the stored position, so the old graphic does not stay visible.
		for(int i =0; i < plugs.Length; i ++)
		{
			if(plugs[i].graphic != null)
			{
				plugs[i].graphic.SetActive(false);
				switch(plugs[i].color)
				{
				case "blue":
					if(isPlusState  || (isMinusState && plugs[i].graphic != blue[2] && plugs[i].graphic != blue[3] ))
					{
						plugs[i].graphic = (plugs[i].graphic == blue[0])? blue[2] :blue[3];
					}
					else
					{
						if(plugs[i].graphic != blue[0] && plugs[i].graphic != blue[1]	)
						plugs[i].graphic = (plugs[i].graphic == blue[2])? blue[0] :blue[1];
					}

					break;
				case "white":
					if(isPlusState || (isMinusState && plugs[i].graphic != white[2] && plugs[i].graphic != white[3]))
					{
						plugs[i].graphic = (plugs[i].graphic == white[0])? white[2] :white[3];
					}
					else
					{
						if(plugs[i].graphic != white[0] && plugs[i].graphic != white[1])
						plugs[i].graphic = (plugs[i].graphic == white[2])? white[0] :white[1];
					}
					break;
				case "yellow":
					if(isPlusState || (isMinusState && plugs[i].graphic != yellow[2] && plugs[i].graphic != yellow[3] ))
					{
						plugs[i].graphic = (plugs[i].graphic == yellow[0])? yellow[2] :yellow[3];
					}
					else
					{
						if(plugs[i].graphic != yellow[0] && plugs[i].graphic != yellow[1])
						plugs[i].graphic = (plugs[i].graphic == yellow[2])? yellow[0] :yellow[1];
					}
					break;
				case "orange":
						if(isPlusState || (isMinusState && plugs[i].graphic != orange[2] && plugs[i].graphic != orange[3]))
					{
						plugs[i].graphic = (plugs[i].graphic == orange[0])? orange[2] :orange[3];
					}
					else
					{
						if(plugs[i].graphic != orange[0] && plugs[i].graphic != orange[1])
						plugs[i].graphic = (plugs[i].graphic == orange[2])? orange[0] :orange[1];
					}
					break;
				case "red":
					if(isPlusState || (isMinusState && plugs[i].graphic != red[2] && plugs[i].graphic != red[3]) )
					{
						plugs[i].graphic = (plugs[i].graphic == red[0])? red[2] :red[3];
					}
					else
					{
						if(plugs[i].graphic != red[0] && plugs[i].graphic != red[1])
						plugs[i].graphic = (plugs[i].graphic == red[2])? red[0] :red[1];
					}
					break;
				}
				plugs[i].graphic.SetActive(true);
				plugs[i].graphic.transform.position = plugs[i].position;
			}
		}
	}
	
	
	/// <summary>
	/// Waits for the end of the frame before changing the inventory. When removing, it marks the
	/// step as not the last one and waits half a second before adding. It ends with a new solution
	/// check.
	/// </summary>
	private IEnumerator ModifyInventory(string toRemove, string toAdd)
	{
		
		
		yield return new WaitForEndOfFrame();
		
		if(toRemove != string.Empty)
		{
			ScriptModifyInventory script = ScriptModifyInventory.CreateAnddAddScriptModifyInventory(gameObject, ModifyType.RemoveItem, toRemove);
			script.isLastOne = false;
			script.ExecuteStep();
			yield return new WaitForSeconds(0.5f);
		}
		
		ScriptModifyInventory.CreateAnddAddScriptModifyInventory(gameObject, ModifyType.AddItem, toAdd).ExecuteStep();
		CheckPlugSolution();
	}
	
	 /// <summary>
	 /// Removes the listener first, so an older script finishing later cannot report again.
	 /// </summary>
	 public void CCFinished(ScriptEvent e)
    {
        myScript.RemoveListener<ScriptEvent>("scriptFinished",CCFinished);
        SendCustomCodeFinishedEvent(myScriptId);
    }
	/// <summary>
	/// Leaving the close-up always goes to screen LS120 at entry EN_120.10.
	/// </summary>
	public override void ExitCloseUp ()
	{
		RequestChangeScreenToID("LS120","EN_120.10");
	}
}
