/*
 * Drives the fog-valley location screen. It loads its atlas, builds the scene objects and the five
 * stacked stones of the monolith, restores their saved states, and answers custom codes sent by
 * the script system. Progress lives in GameStates custom entries (Monolith1 to Monolith5,
 * MonolithHeight, MonolithMelted, FogRemoved), and the fields height and stoneStates mirror them
 * at run time. Custom codes either send their finished event at once or leave it to a coroutine or
 * delayed call that sends it after the animation. Rotating the stones leads to CheckSymbols,
 * which, once every stone is at state 0, plays the correct-combination script and raises and melts
 * the monolith.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RaltaVan;
using RaltaVan.Events;
using Event = RaltaVan.Events.Event;
using RaltaVan.Sound;
using RaltaVan.Script;
using ScriptType = RaltaVan.Script.ScriptType;
using RaltaVan.Animation;
using RaltaVan.Dialog;
using RaltaVan.GameState;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;

public class LS190FoggyValley : LocationScreen, SetUpAble
{
	/// <summary>
	/// Holds the script last looked up by key; CCFinished removes its listener from whatever this
	/// field holds when it runs.
	/// </summary>
	private Script myScript;

	[SerializeField] private LS190Monolith1 monolith1;
	[SerializeField] private LS190Monolith2 monolith2;
	[SerializeField] private LS190Monolith3 monolith3;
	[SerializeField] private LS190Monolith4 monolith4;
	[SerializeField] private LS190Monolith5 monolith5;
	[SerializeField] private CharacterObject notenrund;
	[SerializeField] private LS190MonolithFull monolithFull;
	[SerializeField] private CharacterObject stift;
	[SerializeField] private GameObject shop;
	[SerializeField] private Animator monolith;
	[SerializeField] private GameObject stoneHolder;
	[SerializeField] private Animator monastery;
	[SerializeField] private GameObject holeInWindow;
	[SerializeField] private GameObject symbolParticles;
	[SerializeField] private ParticleSystem[] fogParticles;
	[SerializeField] private SpriteRenderer flashbackHider;
	/// <summary>
	/// Current stone level of the monolith, 0 at the bottom. It is raised up to 6, or up to 5 once
	/// LS170 object GO_170.170 is flagged, and saved as MonolithHeight.
	/// </summary>
	private int height;
	/// <summary>
	/// One rotation state per stone, index 0 for monolith1 through 4 for monolith5. A state of 0
	/// shows that stone's symbol, and all five at 0 is the correct combination.
	/// </summary>
	private int[] stoneStates = new int[5];
	/// <summary>
	/// Set when upRobert parents Robert to monolith1, cleared when MoveEnded brings the monolith
	/// back to height 0.
	/// </summary>
	private bool robertOnStone;
	/// <summary>
	/// Symbol object IDs in the same order as stoneStates, so CheckSymbols can show entry i when
	/// stone i is at state 0.
	/// </summary>
	private string[] gfxIDs = new string[] {"GO_190.80", "GO_190.85", "GO_190.90", "GO_190.95", "GO_190.100"};

	/// <summary>
	/// Only starts atlas loading; the screen continues in AtlasLoaded once the manager raises its
	/// loaded event.
	/// </summary>
	public new void SetUp ()
	{
		actAtlasMgr = LSAtlasManager.CreateAndAddLSAtlasManager (base.gameObject, 190);
		// The listener is attached before LoadAtlas so the loaded event is caught even if the call
		// raises it right away.
		actAtlasMgr.AddEventListener<Event> (LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, AtlasLoaded);
		actAtlasMgr.LoadAtlas (false);
	}

	private void AtlasLoaded (Event e)
	{
		Debug.Log ("Send event from LS190FoggyValley::SetUp");
		OnAtlasLoaded ();
	}

	protected override void InitScreen ()
	{
		SoundManager.GetSharedSoundManager ().PlayMusicWithFileName ("LS170_190_BGM", true);

		// Set Scroll Container
		actScrollHandler.rightBorder = Mathf.RoundToInt ( -563 * SeldevexContainer.GetTheSeldevex ().DeviceMultiplier);
		actScrollHandler.scrollingSpeed = Mathf.Round (8 * SeldevexContainer.GetTheSeldevex ().DeviceMultiplier);
		actScrollHandler.scrollType = ScrollHandler.ScrollType.SCROLL_VERTICAL;
		actScrollHandler.downBorder = 690;

		// Set Walk-Container
		actWalkContainer.SetActCharacter (actPlayer);
		actScrollHandler.actScrollToPos = 0;

		actScrollHandler.AddEventListener<ScrollingEvent> (ScrollingEvent.EVENT_TYPE_SCROLL_TO, actScrollHandler.RecieveScrollEvent);

		// Entering this screen marks chapter 5 in both the save data and the rich presence.
		GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("currentChapter", "CH5");
		SeldevexContainer.GetTheSeldevex ().achievementManager.SetPresenceString (RichPresenceEnum.chapter5);

		// Scene objects are loaded by prefab path under an ID and then given a z depth; later code
		// finds them again with GetObjectByID.
		AddGOObject ("SingleGameObjects/LS190/GO_190.25", "GO_190.25", "MG", "startState");
		GetObjectByID ("GO_190.25").z = -5;
		AddGOObject ("SingleGameObjects/LS190/GO_190.50", "GO_190.50", "MG", "startState", true);
		GetObjectByID ("GO_190.50").z = -2;
		AddGOObject ("SingleGameObjects/LS190/GO_190.60", "GO_190.60", "MG", "startState", true);
		GetObjectByID ("GO_190.60").z = -2;

		// The five symbol overlays share one depth, -1925, and are the objects CheckSymbols
		// toggles through gfxIDs.
		AddGOObject ("SingleGameObjects/LS190/GO_190.80", "GO_190.80", "MG", "startState");
		GetObjectByID ("GO_190.80").z = -1925;
		AddGOObject ("SingleGameObjects/LS190/GO_190.85", "GO_190.85", "MG", "startState");
		GetObjectByID ("GO_190.85").z = -1925;
		AddGOObject ("SingleGameObjects/LS190/GO_190.90", "GO_190.90", "MG", "startState");
		GetObjectByID ("GO_190.90").z = -1925;
		AddGOObject ("SingleGameObjects/LS190/GO_190.95", "GO_190.95", "MG", "startState");
		GetObjectByID ("GO_190.95").z = -1925;
		AddGOObject ("SingleGameObjects/LS190/GO_190.100", "GO_190.100", "MG", "startState");
		GetObjectByID ("GO_190.100").z = -1925;

		AddGOObject ("SingleGameObjects/LS190/GO_190.110", "GO_190.110", "MG", "startState");
		GetObjectByID ("GO_190.110").z = -1920;
		// The symbol particles are reparented under GO_190.110 so they move with that object.
		symbolParticles.transform.SetParent (GetObjectByID ("GO_190.110").transform);

		AddGOObject ("SingleGameObjects/LS190/GO_190.120", "GO_190.120", "MG", "startState", true);
		GetObjectByID ("GO_190.120").z = -5;
		AddGOObject ("SingleGameObjects/LS190/GO_190.130", "GO_190.130", "MG", "startState", true);
		GetObjectByID ("GO_190.130").z = -8;
		AddGOObject ("SingleGameObjects/LS190/GO_190.140", "GO_190.140", "MG", "startState", true);
		GetObjectByID ("GO_190.140").z = -3;
		AddGOObject ("SingleGameObjects/LS190/GO_190.160", "GO_190.160", "MG", "startState");
		GetObjectByID ("GO_190.160").z = -3;
		AddGOObject ("SingleGameObjects/LS190/GO_190.162", "GO_190.162", "MG", "startState", true);
		GetObjectByID ("GO_190.162").z = 5;
		AddGOObject ("SingleGameObjects/LS190/GO_190.165", "GO_190.165", "MG", "startState");
		GetObjectByID ("GO_190.165").z = 5;

		AddGOObject ("SingleGameObjects/LS190/GO_190.470", "GO_190.470", "MG", "startState");
		GetObjectByID ("GO_190.470").z = -1105;
		AddGOObject ("SingleGameObjects/LS190/GO_190.480", "GO_190.480", "MG", "startState");
		GetObjectByID ("GO_190.480").z = -1105;
		AddGOObject ("SingleGameObjects/LS190/GO_190.490", "GO_190.490", "MG", "startState");
		GetObjectByID ("GO_190.490").z = -1105;
		AddGOObject ("SingleGameObjects/LS190/GO_190.500", "GO_190.500", "MG", "startState");

		AddGOObject ("SingleGameObjects/LS190/GO_190.560", "GO_190.560", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.570", "GO_190.570", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.580", "GO_190.580", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.590", "GO_190.590", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.600", "GO_190.600", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.610", "GO_190.610", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.620", "GO_190.620", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.630", "GO_190.630", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.640", "GO_190.640", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.650", "GO_190.650", "MG", "startState");
		AddGOObject ("SingleGameObjects/LS190/GO_190.660", "GO_190.660", "MG", "startState");

		AddGOObject ("SingleGameObjects/LS190/GO_190.220", "GO_190.220", "MG", "startState");

		SetActiveStateForHotspotWithIDAndCheck ("GO_190.20", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.25", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.30", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.40", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.120", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.130", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.140", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.150", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.155", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.170", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.225", false, true);
		SetActiveStateForHotspotWithIDAndCheck ("GO_190.540", false, true);

		// Each stone is registered as a character, reparented under the monolith animator with its
		// world position kept, and then placed in a column 90 units apart (y -300 to -660) with z
		// rising from -4 to 0.
		AddCharObject (monolith1, "ACT_190.10", "MG", "ANI_190.10");
		GetCharacterByID ("ACT_190.10").transform.SetParent (monolith.transform, true);
		GetCharacterByID ("ACT_190.10").transform.position = new Vector3 (-4, -300, -4);

		AddCharObject (monolith2, "ACT_190.20", "MG", "ANI_190.90");
		GetCharacterByID ("ACT_190.20").transform.SetParent (monolith.transform, true);
		GetCharacterByID ("ACT_190.20").transform.position = new Vector3 (-4, -390, -3);

		AddCharObject (monolith3, "ACT_190.30", "MG", "ANI_190.170");
		GetCharacterByID ("ACT_190.30").transform.SetParent (monolith.transform, true);
		GetCharacterByID ("ACT_190.30").transform.position = new Vector3 (-4, -480, -2);

		AddCharObject (monolith4, "ACT_190.40", "MG", "ANI_190.250");
		GetCharacterByID ("ACT_190.40").transform.SetParent (monolith.transform, true);
		GetCharacterByID ("ACT_190.40").transform.position = new Vector3 (-4, -570, -1);

		AddCharObject (monolith5, "ACT_190.50", "MG", "ANI_190.330");
		GetCharacterByID ("ACT_190.50").transform.SetParent (monolith.transform, true);
		GetCharacterByID ("ACT_190.50").transform.position = new Vector3 (-4, -660, 0);

		// Rebind comes after all five stones are reparented, so the animator binds its animated
		// properties to the new hierarchy.
		monolith.Rebind ();

		AddCharObject (notenrund, "ACT_190.470", "MG", "ANI_190.460", true);
		notenrund.z = -1110;

		AddCharObject (monolithFull, "ACT_190.60", "MG", "ANI_190.600", true);
		monolithFull.z = -1120;
		monolithFull.x = 8;

		AddCharObject (stift, "CH_290", "MG", "ANI_160.10");
		stift.z = -120;
		stift.x = -480;
		stift.y = 150;

		// If hotspot GO_190.20 is saved as active, the monastery animator starts in idle02.
		if (GameStates.GetSharedGameDataInstance ().GetActiveStateForIA ("GO_190.20", "LS190"))
		{
			monastery.Play ("idle02");
		}

		// The window hole is shown only when GO_190.620 is recorded for LS190; the holeInWindow
		// custom code shows it during play.
		if (GameStates.GetSharedGameDataInstance ().CheckIfLS ("LS190", "GO_190.620"))
		{
			holeInWindow.SetActive (true);
		}
		else
		{
			holeInWindow.SetActive (false);
		}

		SetupTriggerAreas ();
		SetIAInteractionModes ();
		SetPlayerToSavedEntryPoint ();
		HandleFadeInScriptBefore (true);

		// Runs after the animator was rebound above, so the state clip it plays acts on the
		// reparented stones.
		InitMonolithStates ();
		InitFogState ();
	}

	/// <summary>
	/// Reads each saved entry only when it is not the EMPTY marker, so unsaved stones keep 0 in
	/// stoneStates; int.Parse throws on a non-numeric entry. When MonolithMelted is set, the stone
	/// column is hidden and monolithFull moves from ANI_190.600 to ANI_190.620. Otherwise the
	/// animator jumps to the state for the saved height (height 3 plays state3), and the stone
	/// holder gets z -5 at the bottom or -1000 above it.
	/// </summary>
	private void InitMonolithStates ()
	{
		if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith1") != "EMPTY")
		{
			stoneStates [0] = monolith1.state = int.Parse (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith1"));
		}

		if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith2") != "EMPTY")
		{
			stoneStates [1] = monolith2.state = int.Parse (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith2"));
		}

		if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith3") != "EMPTY")
		{
			stoneStates [2] = monolith3.state = int.Parse (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith3"));
		}

		if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith4") != "EMPTY")
		{
			stoneStates [3] = monolith4.state = int.Parse (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith4"));
		}

		if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith5") != "EMPTY")
		{
			stoneStates [4] = monolith5.state = int.Parse (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("Monolith5"));
		}

		if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("MonolithHeight") != "EMPTY")
		{
			height = int.Parse (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("MonolithHeight"));
		}

		if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("MonolithMelted") != "EMPTY")
		{
			stoneHolder.SetActive (false);

			if (monolithFull.ActAnimationHandler.GetCurrentPlayingAnim () == "ANI_190.600")
			{
				monolithFull.PlayAnimationWithGivenKey ("ANI_190.620");
			}
		}
		else
		{
			monolith.Play ("state" + height);

			if (height == 0)
			{
				stoneHolder.transform.position = new Vector3 (stoneHolder.transform.position.x, stoneHolder.transform.position.y, -5);
			}
			else
			{
				stoneHolder.transform.position = new Vector3 (stoneHolder.transform.position.x, stoneHolder.transform.position.y, -1000);
			}
		}
	}

	/// <summary>
	/// Once FogRemoved is saved, the fog particle objects are destroyed outright and ATMO_190.20
	/// plays; otherwise ATMO_190.10 plays.
	/// </summary>
	private void InitFogState ()
	{
		if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("FogRemoved") == "true")
		{
			foreach (ParticleSystem p in fogParticles)
			{
				Destroy (p.gameObject);
			}

			SoundManager.GetSharedSoundManager ().PlayAtmoWithFileName ("ATMO_190.20");
		}
		else
		{
			SoundManager.GetSharedSoundManager ().PlayAtmoWithFileName ("ATMO_190.10");
		}
	}

	/// <summary>
	/// Builds the script handler from the general LS190 script file, adds Robert's description file
	/// under CH_00 and makes it active, then sets the starting walk area WA_Robert_4 before
	/// switching the player to CH_00.
	/// </summary>
	protected override void InitReferences ()
	{
		ActScriptHandler = ScriptHandler.CreateAndAddScriptHandler (base.gameObject, "Data/Scripting/GO_LS190_Nebelsenke_General");
		ActScriptHandler.AddCharDescFile ("Data/Scripting/GO_LS190_Nebelsenke_Robert", "CH_00");
		ActScriptHandler.SetActiveCharScripts ("CH_00");

		SetInitialWalkContainer ("WalkAreas/LS190/Robert/LS190_WA_Robert_4", robert.objectID);
		ChangePlayerCharacter ("CH_00", true, true);
	}

	/// <summary>
	/// Pads the sentence ID to two digits, so 7 becomes S07 and 12 stays S12, and appends it to the
	/// current sentence description as description_S07 to form the key passed to the speech bubble.
	/// Only CH_00 and CH_10 get mouth, mood and transform animation, and only when a player object
	/// exists for that ID.
	/// </summary>
	public override void OnRCVDHEvent (DialogHandlerEvent e)
	{
		string sentenceIDString;

		if (e.GivenSentenceId < 10)
		{
			sentenceIDString = "S0" + e.GivenSentenceId;
		}
		else
		{
			sentenceIDString = "S" + e.GivenSentenceId;
		}

		string sentenceKeyOnceCharacterInDH = tempDH.GetCurrentSentenceDescriptionString () + "_" + sentenceIDString;

		ShowSpeechBubbleWithGivenTextAndPos (e.GivenText, e.GivenCharacterId, e.GivenPos, e.GivenMouth, e.GivenMood, e.GivenSentenceId, false, false, sentenceKeyOnceCharacterInDH);

		talkingCharacterID = e.GivenCharacterId;

		if (talkingCharacterID == "CH_00" || talkingCharacterID == "CH_10")
		{
			PlayerSprite charObj = GetPlayerObjectByID (talkingCharacterID);

			if (charObj != null)
			{
				charObj.StartTalkingWithKey (e.GivenMouth);
				charObj.StartMood (e.GivenMood);
				charObj.StartTransFor (e.GivenPos);
			}
		}
	}

	/// <summary>
	/// Dialog script events need no handling on this screen.
	/// </summary>
	public override void OnRcvDHScriptEvent (DialogHandlerEvent e)
	{
	}

	/// <summary>
	/// Runs six seconds after blowFog through Invoke by name, so it must keep this name. It
	/// destroys the particle system components and saves FogRemoved so InitFogState clears the fog
	/// on the next visit. It then switches the ambience, and only then does it finish the blowFog
	/// code.
	/// </summary>
	private void RemoveFog ()
	{
		foreach (ParticleSystem p in fogParticles)
		{
			Destroy (p);
		}

		GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("FogRemoved", "true");
		SoundManager.GetSharedSoundManager ().PlayAtmoWithFileName ("ATMO_190.20");

		SendCustomCodeFinishedEvent ("blowFog");
	}

	/// <summary>
	/// Dispatches custom codes from the scripts by ID. Every branch reports completion with
	/// SendCustomCodeFinishedEvent, either directly or from a coroutine or delayed call, and
	/// unknown IDs get the invalid-finished event; a new branch should send one on every path as
	/// the existing ones do.
	/// </summary>
	public override void ExecuteCustomCodeWithID (string gCodeID)
	{
		if (gCodeID == "StopFosfosDance")
		{
			StopFosfosDancingToSong ();
			SendCustomCodeFinishedEvent (gCodeID);
		}
		else if (gCodeID == "blowFog")
		{
			foreach (ParticleSystem p in fogParticles)
			{
				// Copies the live particles so their velocities can be changed and written back
				// with SetParticles.
				ParticleSystem.Particle[] _particles = new ParticleSystem.Particle[p.particleCount];
				p.GetParticles (_particles); // Copy the particles

				for (int cnt = 0; cnt < _particles.Length; cnt++)
				{
					int velocityX = 0;

					// Keeps drawing while the sideways speed lies strictly between -75 and 75.
					// Starting from 0 forces at least one draw, so every particle ends with a
					// sideways speed of at least 75 in magnitude.
					for (; velocityX < 75 && velocityX > -75; velocityX = UnityEngine.Random.Range (250, -250))
					{
						//do nothing
					}

					_particles [cnt].velocity = new Vector3 (velocityX, UnityEngine.Random.Range (-200, -100), 0); // Modify the particle
				}

				p.SetParticles (_particles, _particles.Length);
				// New particles are emitted fully transparent, so only the pushed ones stay
				// visible until RemoveFog runs.
				p.startColor = new Color (0, 0, 0, 0);
			}

			// Completion of blowFog is sent from RemoveFog, not here.
			Invoke ("RemoveFog", 6);
		}
		else if (gCodeID == "setUpShop")
		{
			shop.SetActive (true);

			SendCustomCodeFinishedEvent (gCodeID);
		}
		else if (gCodeID == "activateMonolith")
		{
			// Only shows the stone objects; their states are set separately, for example by
			// setMonolithStart.
			monolith1.gameObject.SetActive (true);

			monolith2.gameObject.SetActive (true);

			monolith3.gameObject.SetActive (true);

			monolith4.gameObject.SetActive (true);

			monolith5.gameObject.SetActive (true);

			SendCustomCodeFinishedEvent (gCodeID);
		}
		else if (gCodeID == "holeInWindow")
		{
			holeInWindow.SetActive (true);

			SendCustomCodeFinishedEvent (gCodeID);
		}
		else if (gCodeID == "resetMonolith")
		{
			// Saves height 0 and jumps the animator straight to state0 without the step
			// animations; the walk area and the stoneHolder depth are left as they are.
			GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("MonolithHeight", "0");
			height = 0;
			monolith.Play ("state0");

			SendCustomCodeFinishedEvent (gCodeID);
		}
		else if (gCodeID == "setMonolithStart")
		{
			// Sets the start puzzle to states 1, 3, 2, 0, 2, each mirrored into stoneStates, the
			// save data and the matching stone animation, with the monolith at height 1. With
			// these values only stone 4 is at 0, so CheckSymbols, called without a code, shows
			// only GO_190.95 and does not test for a win.
			stoneStates [0] = 1;
			GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith1", "1");
			monolith1.PlayAnimationWithGivenKey ("ANI_190.30");
			stoneStates [1] = 3;
			GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith2", "3");
			monolith2.PlayAnimationWithGivenKey ("ANI_190.150");
			stoneStates [2] = 2;
			GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith3", "2");
			monolith3.PlayAnimationWithGivenKey ("ANI_190.210");
			stoneStates [3] = 0;
			GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith4", "0");
			monolith4.PlayAnimationWithGivenKey ("ANI_190.250");
			stoneStates [4] = 2;
			GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith5", "2");
			monolith5.PlayAnimationWithGivenKey ("ANI_190.370");
			GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("MonolithHeight", "1");
			height = 1;
			monolith.Play ("state1");

			CheckSymbols ();

			SendCustomCodeFinishedEvent (gCodeID);
		}
		else if (gCodeID == "up")
		{
			// GO_190.590 selects the mode where monolithFull moves as one block, so height jumps
			// between 0 and 5 through MoveMonolithUp and MoveMonolithDown instead of stepping.
			if (GameStates.GetSharedGameDataInstance ().CheckIfLS ("LS190", "GO_190.590"))
			{
				if (height < 5)
				{
					// The monastery animator gets the opposite trigger to the monolith's
					// direction, and CheckFosfos shows one of its two objects before the climb
					// starts.
					monastery.SetTrigger ("down");

					CheckFosfos ();

					StartCoroutine (MoveMonolithUp (gCodeID));
				}
				else
				{
					SendCustomCodeFinishedEvent (gCodeID);
				}
			}
			else
			{
				// Leaving the bottom switches Robert's walk area to WA_Robert_2 and pushes the
				// stone holder to z -1000 before the first step.
				if (height == 0)
				{
					GameContainer.GetGC ().ActLS.SwitchWalkContainer ("WalkAreas/LS190/Robert/LS190_WA_Robert_2", "CH_00");

					stoneHolder.transform.position = new Vector3 (stoneHolder.transform.position.x, stoneHolder.transform.position.y, -1000);
				}

				// Top height is 6, or 5 once GO_170.170 is flagged in LS170; MoveEnded uses the
				// same rule to decide when the reachedTop script runs.
				int heightLimit = 6;

				if (GameStates.GetSharedGameDataInstance ().CheckIfLS ("LS170", "GO_170.170"))
				{
					heightLimit = 5;
				}

				// Height changes before the animation so MoveEnded sees the new value; at the
				// limit no step plays and the code finishes at once.
				if (height < heightLimit)
				{
					height++;

					monolith.SetTrigger ("up");

					StartCoroutine (MoveEnded (gCodeID));
				}
				else
				{
					SendCustomCodeFinishedEvent (gCodeID);
				}
			}
		}
		else if (gCodeID == "down")
		{
			if (GameStates.GetSharedGameDataInstance ().CheckIfLS ("LS190", "GO_190.590"))
			{
				// Going down in block mode hides both GO_190.160 and GO_190.162 and records that
				// in the saved set, undoing what CheckFosfos showed on the way up.
				if (height > 0)
				{
					monastery.SetTrigger ("up");

					GetObjectByID ("GO_190.160").Visible = false;

					LocationScreenObject obj = GetObjectByID ("GO_190.160");
					GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).SetLSObjectWithID (obj.objectID, obj.transform.position, "MG", obj.ActStateID, obj.Visible);
					GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).GetLSObjectObjectWithID (obj.objectID).ScrollFactor = obj.ScrollFactor;

					GetObjectByID ("GO_190.162").Visible = false;

					obj = GetObjectByID ("GO_190.162");
					GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).SetLSObjectWithID (obj.objectID, obj.transform.position, "MG", obj.ActStateID, obj.Visible);
					GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).GetLSObjectObjectWithID (obj.objectID).ScrollFactor = obj.ScrollFactor;

					StartCoroutine (MoveMonolithDown (gCodeID));
				}
				else
				{
					SendCustomCodeFinishedEvent (gCodeID);
				}
			}
			else
			{
				if (height > 0)
				{
					// Lowered before the animation so MoveEnded sees 0 when the bottom is reached
					// and runs its bottom handling.
					height--;

					monolith.SetTrigger ("down");

					StartCoroutine (MoveEnded (gCodeID));
				}
				else
				{
					SendCustomCodeFinishedEvent (gCodeID);
				}

				// This check runs after both branches, so the walk area switches to WA_Robert_3
				// whenever height is 0 here, including when no step was taken.
				if (height == 0)
				{
					GameContainer.GetGC ().ActLS.SwitchWalkContainer ("WalkAreas/LS190/Robert/LS190_WA_Robert_3", "CH_00");
				}
			}
		}
		else if (gCodeID == "upRobert")
		{
			// Robert is parented to monolith1 so he moves with the stones. The cap here is 5
			// regardless of GO_170.170, and MoveEnded runs even when no step was taken, which
			// still finishes the code.
			robert.transform.SetParent (monolith1.transform);

			robertOnStone = true;

			if (height < 5)
			{
				height++;

				monolith.SetTrigger ("up");
			}

			StartCoroutine (MoveEnded (gCodeID));
		}
		else if (gCodeID == "rotate")
		{
			// Rotation is skipped in block mode. Otherwise every stone except the one whose index
			// equals the height turns: at height 2, monolith1, 2, 4 and 5 turn and monolith3
			// stays. At height 5 all five turn, and at height 6 none do, but the states are still
			// saved and checked.
			if (!GameStates.GetSharedGameDataInstance ().CheckIfLS ("LS190", "GO_190.590"))
			{
				switch (height)
				{
					case 0:
						stoneStates [1] = monolith2.Rotate ();
						stoneStates [2] = monolith3.Rotate ();
						stoneStates [3] = monolith4.Rotate ();
						stoneStates [4] = monolith5.Rotate ();
						break;
					case 1:
						stoneStates [0] = monolith1.Rotate ();
						stoneStates [2] = monolith3.Rotate ();
						stoneStates [3] = monolith4.Rotate ();
						stoneStates [4] = monolith5.Rotate ();
						break;
					case 2:
						stoneStates [0] = monolith1.Rotate ();
						stoneStates [1] = monolith2.Rotate ();
						stoneStates [3] = monolith4.Rotate ();
						stoneStates [4] = monolith5.Rotate ();
						break;
					case 3:
						stoneStates [0] = monolith1.Rotate ();
						stoneStates [1] = monolith2.Rotate ();
						stoneStates [2] = monolith3.Rotate ();
						stoneStates [4] = monolith5.Rotate ();
						break;
					case 4:
						stoneStates [0] = monolith1.Rotate ();
						stoneStates [1] = monolith2.Rotate ();
						stoneStates [2] = monolith3.Rotate ();
						stoneStates [3] = monolith4.Rotate ();
						break;
					case 5:
						stoneStates [0] = monolith1.Rotate ();
						stoneStates [1] = monolith2.Rotate ();
						stoneStates [2] = monolith3.Rotate ();
						stoneStates [3] = monolith4.Rotate ();
						stoneStates [4] = monolith5.Rotate ();
						break;
				}

				// All five states are saved after every rotation, including the ones that did not
				// change.
				GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith1", stoneStates [0].ToString ());
				GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith2", stoneStates [1].ToString ());
				GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith3", stoneStates [2].ToString ());
				GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith4", stoneStates [3].ToString ());
				GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("Monolith5", stoneStates [4].ToString ());

				// The 0.8 s wait in RotateEnded lets the turn play before the symbols are checked.
				StartCoroutine (RotateEnded (gCodeID));
			}
			else
			{
				SendCustomCodeFinishedEvent (gCodeID);
			}
		}
		else if (gCodeID == "exitScreenForReal")
		{
			// Builds a one-step script that exits the screen with the arguments LS180, 20 and
			// CH_00 and hands it to the screen's script handler.
			Script tempScript = Script.CreateAndAddScript (ActScriptHandler.gameObject, "exitScreen");
			ScriptType.ScriptStep exitTS = ScriptType.ScriptExitScreen.CreateAndAddScriptExitScreen (base.gameObject, "LS180", "20", "CH_00");
			tempScript.AddScriptStep (exitTS);

			ActScriptHandler.HandleScript (tempScript, true);

			SendCustomCodeFinishedEvent (gCodeID);
		}
		else
		{
			SendCustomCodeInvalidFinishedEvent (gCodeID);
		}
	}

	private IEnumerator RotateEnded (string gCodeID)
	{
		yield return new WaitForSeconds (0.8f);

		// Passing the code ID makes CheckSymbols test for the win and finish the rotate code.
		CheckSymbols (gCodeID);
	}

	/// <summary>
	/// Waits 2 s at height 6 and 1 s otherwise, plus one end of frame. At the top height (6, or 5
	/// with GO_170.170) it starts reachedTop. At height 0 it hands Robert back to gfxContainer,
	/// restores stoneHolder z -5 and starts reachedBottom. Each script runs on a new handler added
	/// to this object, and the height is saved and the code finished last.
	/// </summary>
	private IEnumerator MoveEnded (string gCodeID)
	{
		yield return new WaitForSeconds (height == 6 ? 2 : 1);

		yield return new WaitForEndOfFrame ();

		if ((!GameStates.GetSharedGameDataInstance ().CheckIfLS ("LS170", "GO_170.170") && height == 6) || (GameStates.GetSharedGameDataInstance ().CheckIfLS ("LS170", "GO_170.170") && height == 5))
		{
			ScriptHandler tempHandler = ScriptHandler.CreateAndAddScriptHandler (gameObject, null);
			myScript = GameContainer.GetGC ().ActLS.ActScriptHandler.GetScriptWithKey (GameContainer.GetGC ().ActLS.lsID + "-reachedTop");

			tempHandler.HandleScript (myScript, false);
		}

		if (height == 0)
		{
			robert.transform.SetParent (gfxContainer.transform);
			robertOnStone = false;
			stoneHolder.transform.position = new Vector3 (stoneHolder.transform.position.x, stoneHolder.transform.position.y, -5);

			ScriptHandler tempHandler = ScriptHandler.CreateAndAddScriptHandler (gameObject, null);
			myScript = GameContainer.GetGC ().ActLS.ActScriptHandler.GetScriptWithKey (GameContainer.GetGC ().ActLS.lsID + "-reachedBottom");

			tempHandler.HandleScript (myScript, false);
		}

		GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("MonolithHeight", height.ToString ());

		SendCustomCodeFinishedEvent (gCodeID);
	}

	/// <summary>
	/// Shows each symbol object whose stone is at state 0, hides the others, and writes each
	/// visibility into the saved LS set. The empty default only refreshes the display. With a code
	/// ID, a full match starts the correctCombination script and MoveUpAndMelt, and CCFinished
	/// later finishes the code. A mismatch finishes the code at once: states 0, 0, 0, 0, 1 hide
	/// GO_190.100 and end without a win.
	/// </summary>
	private void CheckSymbols (string gCodeID = "")
	{
		bool correctCombination = true;

		for (int i = 0; i < stoneStates.Length; i++)
		{
			if (stoneStates [i] == 0)
			{
				GetObjectByID (gfxIDs [i]).Visible = true;
				LocationScreenObject obj = GetObjectByID (gfxIDs [i]);
				GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).SetLSObjectWithID (obj.objectID, obj.transform.position, "MG", obj.ActStateID, obj.Visible);
				GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).GetLSObjectObjectWithID (obj.objectID).ScrollFactor = obj.ScrollFactor;
			}
			else
			{
				GetObjectByID (gfxIDs [i]).Visible = false;
				LocationScreenObject obj = GetObjectByID (gfxIDs [i]);
				GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).SetLSObjectWithID (obj.objectID, obj.transform.position, "MG", obj.ActStateID, obj.Visible);
				GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).GetLSObjectObjectWithID (obj.objectID).ScrollFactor = obj.ScrollFactor;
				correctCombination = false;
			}
		}

		if (gCodeID != string.Empty)
		{
			if (correctCombination)
			{
				myScript = GameContainer.GetGC ().ActLS.ActScriptHandler.GetScriptWithKey (GameContainer.GetGC ().ActLS.lsID + "-correctCombination");
				myScript.AddEventListener<ScriptEvent> ("scriptFinished", CCFinished);
				ActScriptHandler.HandleScript (myScript, true);

				StartCoroutine (MoveUpAndMelt ());
			}
			else
			{
				SendCustomCodeFinishedEvent (gCodeID);
			}
		}
	}

	/// <summary>
	/// Shows GO_190.160 when GO_190.630 is recorded for LS190 and GO_190.162 otherwise, and saves
	/// the shown object's visibility.
	/// </summary>
	private void CheckFosfos ()
	{
		if (GameStates.GetSharedGameDataInstance ().CheckIfLS ("LS190", "GO_190.630"))
		{
			GetObjectByID ("GO_190.160").Visible = true;

			LocationScreenObject obj = GetObjectByID ("GO_190.160");
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).SetLSObjectWithID (obj.objectID, obj.transform.position, "MG", obj.ActStateID, obj.Visible);
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).GetLSObjectObjectWithID (obj.objectID).ScrollFactor = obj.ScrollFactor;
		}
		else
		{
			GetObjectByID ("GO_190.162").Visible = true;

			LocationScreenObject obj = GetObjectByID ("GO_190.162");
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).SetLSObjectWithID (obj.objectID, obj.transform.position, "MG", obj.ActStateID, obj.Visible);
			GameStates.GetSharedGameDataInstance ().GetLSSetForID (lsID).GetLSObjectObjectWithID (obj.objectID).ScrollFactor = obj.ScrollFactor;
		}
	}

	/// <summary>
	/// Finishes the up code after the 3 s block animation. On the next end of frame it sets and
	/// saves height 5 and starts reachedTop, so the code is reported finished before the height
	/// changes.
	/// </summary>
	private IEnumerator MoveMonolithUp (string gCodeID)
	{
		monolithFull.MoveUp ();

		yield return new WaitForSeconds (3);

		SendCustomCodeFinishedEvent (gCodeID);

		yield return new WaitForEndOfFrame ();

		height = 5;

		GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("MonolithHeight", "5");

		ScriptHandler tempHandler = ScriptHandler.CreateAndAddScriptHandler (gameObject, null);
		myScript = GameContainer.GetGC ().ActLS.ActScriptHandler.GetScriptWithKey (GameContainer.GetGC ().ActLS.lsID + "-reachedTop");

		tempHandler.HandleScript (myScript, false);
	}

	/// <summary>
	/// Saves MonolithMelted first, so a reload hides the stone column. It then steps the height
	/// toward 5 with one up trigger and sound every 1.2 s; from height 2, three steps take 3.6 s.
	/// After saving height 5 and starting reachedTop, it melts monolithFull and hides the stone
	/// holder 2 s later.
	/// </summary>
	private IEnumerator MoveUpAndMelt ()
	{
		GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("MonolithMelted", "true");
		stoneHolder.transform.position = new Vector3 (stoneHolder.transform.position.x, stoneHolder.transform.position.y, -1000);

		while (height != 5)
		{
			SoundManager.GetSharedSoundManager ().PlaySoundEffectWithFileName ("SFX_190.50");

			monolith.SetTrigger ("up");

			yield return new WaitForSeconds (1.2f);

			height++;
		}

		GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("MonolithHeight", "5");

		ScriptHandler tempHandler = ScriptHandler.CreateAndAddScriptHandler (gameObject, null);
		myScript = GameContainer.GetGC ().ActLS.ActScriptHandler.GetScriptWithKey (GameContainer.GetGC ().ActLS.lsID + "-reachedTop");

		tempHandler.HandleScript (myScript, false);

		monolithFull.Melt ();

		yield return new WaitForSeconds (2);

		stoneHolder.SetActive (false);
	}

	/// <summary>
	/// Finishes the down code after 3 s, then sets and saves height 0 and starts reachedBottom;
	/// Robert's parent and the walk area are not changed here.
	/// </summary>
	private IEnumerator MoveMonolithDown (string gCodeID)
	{
		monolithFull.MoveDown ();

		yield return new WaitForSeconds (3);

		SendCustomCodeFinishedEvent (gCodeID);

		yield return new WaitForEndOfFrame ();

		height = 0;

		GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("MonolithHeight", "0");

		ScriptHandler tempHandler = ScriptHandler.CreateAndAddScriptHandler (gameObject, null);
		myScript = GameContainer.GetGC ().ActLS.ActScriptHandler.GetScriptWithKey (GameContainer.GetGC ().ActLS.lsID + "-reachedBottom");

		tempHandler.HandleScript (myScript, false);
	}

	/// <summary>
	/// Called when the correctCombination script ends. It unsubscribes, so a later run of that
	/// script does not report again, and it finishes the rotate code that CheckSymbols left open.
	/// </summary>
	public void CCFinished (ScriptEvent e)
	{
		myScript.RemoveListener<ScriptEvent> ("scriptFinished", CCFinished);

		SendCustomCodeFinishedEvent ("rotate");
	}

	protected override void OnCHChangeFinished()
	{
		base.OnCHChangeFinished();

		// After a character change, the item container owner is set back to CH_00.
		GameContainer.GetGC().ActInterface.actItemCont.Owner = "CH_00";
	}
}
