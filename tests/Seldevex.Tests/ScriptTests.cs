/*
 * Runs the tests' script blocks on a location entered by cheat code and checks each frame what the
 * script handler does. The checks cover compare branches, loop cycling, step order and the
 * `scriptFinished` event, enqueued and stopped scripts, and unknown custom codes. They also cover
 * saving, leaving the screen and camera scrolls. `Enter` must come first in every test; `Start`
 * then finds blocks under the TEST- prefix. Results are read from shared game state, the speech
 * bubble, the `HandlingScript` flag and `Time.time`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Script;
using RaltaVan.Script.ScriptType;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// The tests' own "sc_" blocks (TestData/GO_Tests.xml, goID TEST), run on the glade through the screen's
	/// ScriptHandler as the screens and hotspots start them.
	/// </summary>
	public class ScriptTests : GameTest
	{
		/// <summary>
		/// Looked up on each use, so it always gives the current shared instance.
		/// </summary>
		static GameStates States => GameStates.GetSharedGameDataInstance();

		static LS Enter(string gCheatCode = "LS10#EN_10.10")
		{
			// Set before entering, so the location starts with the custom entry already in the
			// state.
			States.SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			EnterLocation(gCheatCode);
			AddTestBlocks();
			return LocationScene.Screen;
		}

		static void Start(LS gScreen, string gBlock)
		{
			// A false return fails the test here, rather than later in a timed wait.
			Assert.True(gScreen.ActScriptHandler.StartScriptBlockWithID("TEST-" + gBlock));
		}

		/// <summary>
		/// With nothing set, the block answers Otherwise. A topic count or an item's Got value of 2
		/// picks D or I, while 1 still falls to Otherwise.
		/// </summary>
		[Theory]
		[InlineData("", 0, "Otherwise")]
		[InlineData("D", 2, "D")]
		[InlineData("D", 1, "Otherwise")]
		[InlineData("I", 2, "I")]
		[InlineData("I", 1, "Otherwise")]
		[InlineData("G", 1, "G")]
		[InlineData("M", 1, "M")]
		[InlineData("L", 1, "L")]
		public void ACompareBlockPicksTheBranchTheGameStateHolds(string gKind, int gValue, string gBranch)
		{
			LS glade = Enter();
			switch (gKind)
			{
				case "D": States.SetRealTopicCount("D_10_1", gValue, "D_10"); break;
				case "I": States.UpdateItemData("IT_790", ItemDataType.Got, gValue); break;
				case "G": glade.SetActiveStateForHotspotWithID("GO_10.70", true); break;
				// M and L share one case. The key is the kind plus "_scSeen", such as M_scSeen,
				// under LSXX.
				case "M": case "L": States.SetDataSet(gKind + "_scSeen", "YES", "LSXX"); break;
			}
			Start(glade, "sc_state");
			// The bubble is polled until it holds non-blank text, whose trimmed form names the
			// branch taken.
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() != ""));
			Assert.Equal(gBranch, LocationScene.Bubble.text.Trim());
		}

		[Fact]
		public void AScriptsLoopIdCyclesItsScripts()
		{
			ScriptHandler handler = Enter().ActScriptHandler;
			// Six lookups of the loop key return three scripts in the order 0,1,2,1,2,1. The first
			// is used once, and the last two then alternate.
			List<Script> runs = Enumerable.Range(0, 6).Select(i => handler.GetScriptWithKey("TEST-sc_loop")).ToList();
			Assert.Equal(3, runs.Distinct().Count());
			Assert.Equal(new[] { runs[0], runs[1], runs[2], runs[1], runs[2], runs[1] }, runs);
			// Repeated lookups of sc_late return the same script.
			Assert.Same(handler.GetScriptWithKey("TEST-sc_late"), handler.GetScriptWithKey("TEST-sc_late"));
		}

		[Fact]
		public void AScriptRunsItsStepsInOrderAndEndsWithScriptFinished()
		{
			LS glade = Enter();
			bool finished = false;
			// Subscribed before `Start`, so the end event cannot be missed.
			glade.ActScriptHandler.AddEventListener<ScriptEvent>("scriptFinished", e => finished = true);
			List<string> order = new List<string>();
			float codeTime = 0;
			Start(glade, "sc_steps");
			Assert.True(SeldevexContainer.GetTheSeldevex().SeqModeON);
			// While this block runs the game is in sequence mode, and `CancelScript` returns
			// false.
			Assert.False(glade.ActScriptHandler.CancelScript(), "a cut-scene is not cancelled");
			Assert.True(RunUntil(() =>
			{
				// Each frame checks three effects and records the first frame each appears.
				// `codeTime` ends as the time of the last step seen.
				foreach ((string step, bool done) in new[] { ("sentence", LocationScene.Bubble.text.Trim() == "Talk first."),
					("item", GameContainer.GetGC().ActInterface.RecieveItemCountForID(790) == 1), ("code", States.GetCustomDataSetEntry("lurchiDrown") == "1") })
				{
					if (done && !order.Contains(step))
					{
						order.Add(step);
						codeTime = Time.time;
					}
				}
				return finished;
			}));
			Assert.Equal(new[] { "sentence", "item", "code" }, order);
			// At least one second passes after the last recorded step before `scriptFinished`.
			Assert.True(Time.time - codeTime >= 1, "the wait ran last");
			Assert.False(SeldevexContainer.GetTheSeldevex().SeqModeON);
		}

		/// <summary>
		/// A listener of a script's end that hands it to the handler again gets a whole second run.
		/// </summary>
		[Fact]
		public void AScriptStartedAgainFromItsEndRunsAgain()
		{
			LS glade = Enter();
			Script script = glade.ActScriptHandler.GetScriptWithKey("TEST-sc_camera");
			int ends = 0;
			// The script is handed back only on the first end, so `ends` stops at 2 and the
			// handler must then go idle.
			script.AddEventListener<ScriptEvent>("scriptFinished", e => { if (++ends == 1) glade.ActScriptHandler.HandleScript(script); });
			glade.ActScriptHandler.HandleScript(script);
			Assert.True(RunUntil(() => ends == 2, 600));
			Assert.True(RunUntil(() => !glade.ActScriptHandler.HandlingScript));
		}

		/// <summary>
		/// sc_enqueue sets fossilizedRobert to NO 1 to 1.1 s later, and sc_rand does so 0.5 to 0.8
		/// s later. sc_enqueue followed by sc_stop never sets it. A `gMax` of 0 marks that stopped
		/// case, which waits all 120 frames.
		/// </summary>
		[Theory]
		[InlineData("sc_enqueue", 1f, 1.1f)]
		[InlineData("sc_rand", 0.5f, 0.8f)]
		[InlineData("sc_enqueue sc_stop", 0f, 0f)]
		public void AnEnqueuedScriptStartsAfterItsDelayUnlessStopped(string gBlocks, float gMin, float gMax)
		{
			LS glade = Enter();
			float start = Time.time;
			foreach (string block in gBlocks.Split(' '))
			{
				Start(glade, block);
				// Enqueuing leaves the handler idle, because the queued script has not started
				// yet.
				Assert.False(glade.ActScriptHandler.HandlingScript);
			}
			bool ran = RunUntil(() => States.GetCustomDataSetEntry("fossilizedRobert") == "NO", 120);
			Assert.Equal(gMax > 0, ran);
			if (ran)
			{
				Assert.InRange(Time.time - start, gMin, gMax);
			}
		}

		[Fact]
		public void StoppingAnEnqueuedScriptLeavesTheOthersQueued()
		{
			LS glade = Enter();
			// Queued directly for 0.5 s, this script still runs after sc_stop, while sc_enqueue's
			// script stays unrun for 60 frames.
			glade.ActScriptHandler.EnqueueScript("TEST-media_drown", 0.5f);
			Start(glade, "sc_enqueue");
			Start(glade, "sc_stop");
			Assert.True(RunUntil(() => States.GetCustomDataSetEntry("lurchiDrown") == "1", 120));
			Assert.False(RunUntil(() => States.GetCustomDataSetEntry("fossilizedRobert") == "NO", 60));
		}

		[Fact]
		public void AnAsyncStopRunningScriptEndsTheScriptInFront()
		{
			LS glade = Enter();
			float start = Time.time;
			Start(glade, "sc_hold");
			Assert.True(glade.ActScriptHandler.HandlingScript);
			Assert.True(RunUntil(() => !glade.ActScriptHandler.HandlingScript));
			// sc_hold runs right after `Start` and ends on its own between 0.2 and 1 s later.
			Assert.InRange(Time.time - start, 0.2f, 1f);
		}

		[Theory]
		[InlineData("LS10#EN_10.10")]
		[InlineData("LS140#EN_140.30")]
		[InlineData("LS30#EN_30.10")]
		[InlineData("LS70#EN_70.10")]
		[InlineData("LS190#EN_190.10")]
		public void AnUnknownCustomCodeLetsTheScriptGoOn(string gCheatCode)
		{
			ScriptHandler handler = Enter(gCheatCode).ActScriptHandler;
			// Built in code: an unknown custom code, then a 0.1 s wait. Finishing within 30 frames
			// shows the wait ran after the unknown step.
			Script script = Script.CreateAndAddScript(handler.gameObject, "unknownCode");
			script.AddScriptStep(ScriptCustomCode.CreateAndAddScriptCustomCode(handler.gameObject, "noSuchCode"));
			script.AddScriptStep(ScriptWait.Create(handler.gameObject, 0.1f));
			handler.HandleScript(script);
			Assert.True(RunUntil(() => !handler.HandlingScript, 30));
		}

		[Fact]
		public void SaveGameSavesAndExitScreenChangesTheSceneWhenTheScriptEnds()
		{
			LS glade = Enter();
			string save = Path.Combine(Application.persistentDataPath, "TheInnerWorld2", "savegames", "saveFile-1.tiw2");
			// Deleted first, so its existence right after `Start`, with no frame run, shows the
			// save happened at once. The scene change waits at least 0.5 s, then lands on LS20 at
			// EN_20.10.
			File.Delete(save);
			float start = Time.time;
			Start(glade, "sc_leave");
			Assert.True(File.Exists(save));
			Assert.True(RunUntil(() => GameContainer.GetGC().IsLoading));
			Assert.True(Time.time - start >= 0.5f, "the change waits for the script's end");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS20"));
			Assert.Equal("EN_20.10", GameContainer.GetGC().LastEntryPointID);
		}

		[Fact]
		public void CameraStepsScrollAndComeBackBeforeTheScriptGoesOn()
		{
			LS glade = Enter();
			// `farthest` keeps the smallest x of the graphics container: the scroll reaches -500,
			// and x returns to its start. Both are compared to whole units.
			float x = glade.gfxContainer.x, farthest = x;
			Start(glade, "sc_camera");
			Assert.True(RunUntil(() =>
			{
				farthest = Math.Min(farthest, glade.gfxContainer.x);
				return !glade.ActScriptHandler.HandlingScript;
			}));
			Assert.Equal(-500, farthest, 0);
			Assert.Equal(x, glade.gfxContainer.x, 0);
		}
	}
}
