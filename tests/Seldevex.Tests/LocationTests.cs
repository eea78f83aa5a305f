/*
 * Checks location screens after entering them: the starting player and position, walking and
 * scaling, hotspot look and use, exits, character switching, the set-up of every screen, the
 * new-game intro and one animation. EnterGlade enters the glade as Hack, or as Robert when the
 * character-switch flag is set first, and returns the loaded screen.
 * AssertAtEntryPointInsideTheWalkArea compares the player's position with the entry point scaled
 * by DeviceMultiplier. It reads WalkContainer's private containers field by reflection to test
 * that point against the walk polygon that was built. Close-ups skip that check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.LocationScreen;
using RaltaVan.Pathfinding;
using RaltaVan.Screen;
using RaltaVan.Sound;
using UnityEngine.UI;
using Spine.Unity;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;
using Object = UnityEngine.Object;

namespace Seldevex.Tests
{
	public class LocationTests : GameTest
	{
		static LS EnterGlade(bool gAsRobert)
		{
			// Without the flag the glade starts with Hack active and Robert locked, as the first
			// test asserts.
			if (gAsRobert)
			{
				GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			}
			return EnterLocation("LS10#EN_10.10");
		}

		[Fact]
		public void EnteringTheGladeStartsAsHackAtTheEntryPointAndSaves()
		{
			LS glade = EnterGlade(false);
			Assert.IsType<LS10Glade>(glade);
			Assert.Same(glade.hack, glade.actPlayer);
			Assert.True(glade.robert.ActivationLocked);
			Assert.Equal(new Vector2(375, -844), (Vector2)glade.hack.transform.localPosition);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "TheInnerWorld2", "savegames", "saveFile-1.tiw2")));
			Assert.Equal("CH_20", GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("changedScreenWithChar"));
		}

		[Fact]
		public void WalkingRoundTheHoleArrivesAtTheClickedPointScaledAndRunsTheTriggerBlocks()
		{
			LS glade = EnterGlade(true);
			Assert.Same(glade.robert, glade.actPlayer);
			string arrived = null;
			// The listener records which character arrived, and the loop below ends on the first
			// arrival.
			glade.actWalkContainer.AddEventListener<WalkEvent>("walkArrived", e => arrived = e.charId);
			InteractiveArea cave = glade.interactiveZoneList.Find(a => a.UID == "GO_10.70");
			Assert.False(cave.isActive);
			bool caveOpened = false;
			// minScale starts at 2 and maxScale at 0, so the first sample replaces both. farthest
			// tracks the largest distance from y -844, the height of the click.
			float farthest = 0, minScale = 2, maxScale = 0;
			LocationScene.Click(new Vector2(1700, -844));
			Assert.True(RunUntil(() =>
			{
				caveOpened |= cave.isActive;
				farthest = Math.Max(farthest, Math.Abs(glade.robert.y + 844));
				minScale = Math.Min(minScale, glade.robert.ActScale);
				maxScale = Math.Max(maxScale, glade.robert.ActScale);
				return arrived != null;
			}));
			Assert.Equal("CH_00", arrived);
			Assert.True(Vector2.Distance(new Vector2(1700, -844), glade.robert.transform.localPosition) <= 7, "arrived within the waypoint radius");
			// A distance of more than 150 from that line shows that the path bent round the hole
			// rather than going straight.
			Assert.True(farthest > 150, "the path goes round the hole");
			Assert.Equal(0.75, glade.robert.ActScale, 2);
			Assert.True(maxScale - minScale > 0.05, "the scale follows the scale regions");
			// The cave area is switched on by the trigger's enter block during the walk and off by
			// its exit block, so it must have been active in some frame and be inactive at the
			// end.
			Assert.True(caveOpened, "TA_10.10-onEnter ran");
			Assert.False(cave.isActive, "TA_10.10-onExit ran");
		}

		[Fact]
		public void AClickIntoTheHoleWalksToItsNearestEdge()
		{
			LS glade = EnterGlade(true);
			LocationScene.Click(new Vector2(1180, -830));
			// The wait ends only once Robert has stopped and stands past x 400.
			Assert.True(RunUntil(() => !glade.actWalkContainer.IsCharacterMoving("CH_00") && glade.robert.x > 400));
			// x 1180 lies in the hole, so Robert stops at its edge, between x 1219 and 1226, on
			// the same y of -830.
			Assert.InRange(glade.robert.x, 1219, 1226);
			Assert.Equal(-830, glade.robert.y, 0);
		}

		[Fact]
		public void LookAndUseOnAHotspotRunTheirBlocks()
		{
			LS glade = EnterGlade(true);
			LocationScene.Point(new Vector2(1400, -1090));
			// Pointing alone shows the hotspot's tag, and the single active tag must read
			// "Anthill".
			Assert.Equal("Anthill", LocationScene.Interface.tagsArray.Find(t => t.gameObject.activeSelf)?.actText);
			LocationScene.Click(new Vector2(1400, -1090));
			Assert.Equal("GO_10.60", LocationScene.Interface.actCM.ID);
			LocationScene.ClickOption("Left");
			Text bubble = LocationScene.Bubble;
			Assert.True(RunUntil(() => bubble.text.Trim() == "Ants live there."));
			Assert.True(RunUntil(() => !glade.ActScriptHandler.HandlingScript));
			// After the look block the actor plays ANI_10.220. Use switches it to ANI_10.270,
			// which is checked without waiting.
			Assert.Equal("ANI_10.220", glade.GetCharacterByID("ACT_10.60").ActAnimationHandler.GetCurrentPlayingAnim());

			LocationScene.Click(new Vector2(1400, -1090));
			LocationScene.ClickOption("Right");
			Assert.Equal("ANI_10.270", glade.GetCharacterByID("ACT_10.60").ActAnimationHandler.GetCurrentPlayingAnim());
		}

		[Fact]
		public void AnExitLoadsTheNextLocation()
		{
			EnterGlade(true);
			LocationScene.Click(new Vector2(1830, -630));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS20"));
			Assert.IsType<LS20Marketplace>(LocationScene.Screen);
			Assert.Equal("LS10", GameContainer.GetGC().LastLSID);
			Assert.Equal("LS20", GameStates.GetSharedGameDataInstance().CurrentLSID);
			Assert.Equal("EN_20.10", GameContainer.GetGC().LastEntryPointID);
		}

		[Fact]
		public void SwitchingToHackParksRobert()
		{
			LS glade = EnterGlade(true);
			PlayerInput.Click(LocationScene.Interface.changeCharacterButton.transform.Find("Hack").gameObject);
			Assert.Same(glade.hack, glade.actPlayer);
			Assert.Equal("CH_00", GameContainer.GetGC().ActInterface.actItemCont.Owner);
			// Robert must reach the parking point within 7 units, and sequence mode must have
			// ended.
			Assert.True(RunUntil(() => Vector2.Distance(new Vector2(1781, -656), glade.robert.transform.localPosition) <= 7 && !SeldevexContainer.GetTheSeldevex().SeqModeON));
			// Hack ends off the ground, with y between -600 and -563.
			Assert.False(glade.hack.GetComponent<PCHack>().IsOnGround);
			Assert.InRange(glade.hack.y, -600, -563);
		}

		[Fact]
		public void ALockedCharacterIsNotSwitchedTo()
		{
			LS glade = EnterGlade(false);
			PlayerInput.Click(LocationScene.Interface.changeCharacterButton.transform.Find("Robert").gameObject);
			Assert.Same(glade.hack, glade.actPlayer);
			// The refused switch must also leave controller updates running.
			Assert.False(glade.pauseControllerUpdate);
		}

		/// <summary>
		/// Each entry is a cheat code made of a location ID, '#' and an entry point ID. The test
		/// splits on '#' to get both parts. LS00 and LS240 both enter at EN_220.40.
		/// </summary>
		public static TheoryData<string> Screens => new TheoryData<string>("LS00#EN_220.40 LS10#EN_10.10 LS20#EN_20.10 LS30#EN_30.10 LS40#EN_40.10 LS50#EN_50.10 LS60#EN_60.10 LS70#EN_70.10 LS75#EN_75.01 LS80#EN_80.10 LS90#EN_90.10 LS100#EN_100.10 LS110#EN_110.10 LS120#EN_120.10 LS130#EN_130.10 LS140#EN_140.30 LS150#EN_150.10 LS160#EN_160.10 LS170#EN_170.10 LS175#EN_175.10 LS180#EN_180.10 LS190#EN_190.10 LS195#EN_195.10 LS200#EN_200.10 LS205#EN_205.10 LS210#EN_210.10 LS220#EN_220.10 LS230#EN_230.10 LS240#EN_220.40".Split(' '));

		/// <summary>
		/// The close-ups, whose code loads no walk area.
		/// </summary>
		static readonly string[] CloseUps = { "LS70", "LS100", "LS130", "LS175", "LS195", "LS205" };

		/// <summary>
		/// The active player stands at the entry point of its walk data (scaled as the screen places it), inside the walk
		/// polygon the game built from that data.
		/// </summary>
		static void AssertAtEntryPointInsideTheWalkArea(string gEntryPoint)
		{
			LS screen = LocationScene.Screen;
			string player = screen.actPlayer.objectID;
			LSEntryPoint entry = screen.actWalkContainer.GetEntryPointWithID(gEntryPoint, player);
			Assert.True(entry != null, screen.lsID + ": no " + gEntryPoint + " in the walk area of " + player);
			Vector2 at = screen.actPlayer.transform.localPosition;
			float scale = SeldevexContainer.GetTheSeldevex().DeviceMultiplier;
			// Example: with DeviceMultiplier 1, an entry point at (375.4, -843.6) must put the
			// player exactly at (375, -844).
			Assert.Equal(new Vector2(Mathf.Round(entry.pointA.x * scale), Mathf.Round(entry.pointA.y * scale)), at);
			// containers is private, so reflection fetches it. If the field is renamed, GetField
			// returns null and this line fails at run time.
			var walkAreas = (Dictionary<string, CharacterWalkContainer>)typeof(WalkContainer).GetField("containers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen.actWalkContainer);
			Assert.True(walkAreas[player].ComplexPolygon.PointInComplexPolygon(at), screen.lsID + ": " + gEntryPoint + " lies outside the walk area");
		}

		[Theory]
		[MemberData(nameof(Screens))]
		public void EveryScreenIsSetUpToItsFadeIn(string gCheatCode)
		{
			EnterLocation(gCheatCode);
			Assert.Equal(gCheatCode.Split('#')[0], LocationScene.Screen.lsID);
			// An index below 0 means the screen is not a close-up and has a walk area to check.
			if (Array.IndexOf(CloseUps, LocationScene.Screen.lsID) < 0)
			{
				AssertAtEntryPointInsideTheWalkArea(gCheatCode.Split('#')[1]);
			}
		}

		[Fact]
		public void ANewGamePlaysTheIntroAndGoesOnToTheGlade()
		{
			StartUpScene.Add();
			LocationScene.Add();
			Program.CreateFirstScene();
			Assert.True(RunUntil(() => SeldevexContainer.theSeldevex != null && SeldevexContainer.theSeldevex.actStartScreen != null));
			UnityPlayer.RunFrame();
			// The new-game button opens the save menu, and clicking its first slot starts the game
			// in LS00.
			StartUpScene.MenuButton("newGameButton").onClick.Invoke();
			UnityPlayer.RunFrame();
			PlayerInput.Click(Object.FindObjectOfType<SaveMenuContainer>().GetComponentsInChildren<SaveMenuObject>()[0].gameObject);
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS00"));
			List<string> music = new List<string>();
			// Collects each distinct intro10b_ clip while it plays, in the order first heard,
			// until the glade takes input.
			Assert.True(RunUntil(() =>
			{
				foreach (AudioSource source in SoundManager.GetSharedSoundManager().GetComponentsInChildren<AudioSource>())
				{
					if (source.isPlaying && source.clip.name.StartsWith("intro10b_") && !music.Contains(source.clip.name))
					{
						music.Add(source.clip.name);
					}
				}
				return LocationScene.InputOn && LocationScene.Screen.lsID == "LS10";
			}));
			// All five parts must have played, in order, before the glade took over.
			Assert.Equal(new[] { "intro10b_part1", "intro10b_part2", "intro10b_part3", "intro10b_part4", "intro10b_part5" }, music);
			Assert.Equal("EN_10.10", GameContainer.GetGC().LastEntryPointID);
			AssertAtEntryPointInsideTheWalkArea("EN_10.10");
		}

		/// <summary>
		/// Kuschel's second idle (ANI_220.6130) shows its own clip. No step of the outro plays it, so the
		/// tests' own block "kuschel_idle02" (TestData/GO_Tests_kuschel.xml) plays it on the outro, entered as the debug start enters it.
		/// </summary>
		[Fact]
		public void KuschelsSecondIdleShowsItsOwnClip()
		{
			EnterLocation("LS240#EN_220.40");
			AddTestBlocks("GO_Tests_kuschel");
			Assert.True(LocationScene.Screen.ActScriptHandler.StartScriptBlockWithID("TEST-kuschel_idle02"));
			// One frame is enough for the block to set the current animation on track 0.
			UnityPlayer.RunFrame();
			Assert.Equal("ANI_220.6130", LocationScene.Screen.GetCharacterByID("CH_170B").GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0).Animation.Name);
		}
	}
}
