using System.Linq;
using UnityEngine;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface;
using RaltaVan.Screen;
using Rewired;
using RewiredExtension;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// The dialog D_900_LS10 (Resources/Data/DialogData), started by Robert's talk with Mama Dola (CH_40) on the
	/// glade; the tests' blocks "dlg_moss" (ModDialogue) and "dlg_quit" (ExitDialog) reach the steps no player's path has.
	/// </summary>
	public class DialogTests : GameTest
	{
		static void Say(string gText)
		{
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == gText), gText);
		}

		/// <summary>
		/// Robert talks to Mama Dola (the first talk shows the flashback before the dialog).
		/// </summary>
		static LS StartDialog()
		{
			LS glade = LocationScene.Screen;
			LocationScene.Click(new Vector2(2413, -317));
			LocationScene.ClickOption("Right");
			Say("Hello, glade.");
			return glade;
		}

		/// <summary>
		/// The glade as a save made after Robert joined holds it; Robert walks to its right, where Mama Dola is.
		/// </summary>
		static LS EnterGladeAndTalk(string gFirstBlock = null)
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fossilizedRobert", "NO");
			EnterLocation("LS10#EN_10.10");
			LocationScene.Click(new Vector2(1800, -700));
			Assert.True(RunUntil(() => LocationScene.Screen.robert.x > 1750 && !LocationScene.Screen.actWalkContainer.IsCharacterMoving("CH_00"), 600));
			if (gFirstBlock != null)
			{
				AddTestBlocks();
				LocationScene.Screen.ActScriptHandler.StartScriptBlockWithID(gFirstBlock);
			}
			LS glade = StartDialog();
			// The game's first dialog shows the dialog tutorial; the player closes it.
			RunUntil(() => false, 40);
			PlayerInput.Click(Object.FindObjectOfType<TutorialScreen>().transform.Find("Button").gameObject);
			UnityPlayer.RunFrame();
			return glade;
		}

		[Fact]
		public void TalkingToMamaDolaStartsTheDialogWithItsGreetingAndTheFirstBlocksOptions()
		{
			LS glade = EnterGladeAndTalk();
			Assert.True(glade.CheckIfDialogueIsRunning());
			Assert.False(glade.ActScriptHandler.HandlingScript);
			Assert.True(GameContainer.GetGC().ActInterface.dialogeModeOn);
			Assert.Equal("Trees,Stones", Options());
			Assert.True(DialogCanvas.Find("Background/Exit").gameObject.activeSelf);
			Assert.False(DialogCanvas.Find("Background/GoUp").gameObject.activeSelf);
		}

		[Fact]
		public void AnOptionRunsItsSentencesAndMovesToItsBlockAndGoingUpReturns()
		{
			EnterGladeAndTalk();
			Options();
			Choose("Trees");
			Say("About the trees.");
			Assert.Equal("Oaks", Options());
			Assert.False(DialogCanvas.Find("Background/Exit").gameObject.activeSelf);
			Assert.True(DialogCanvas.Find("Background/GoUp").gameObject.activeSelf);
			Player player = ReInput.players.GetPlayer(0);
			player.SetButton((int)RInput.PlayerAction.Back, true);
			UnityPlayer.RunFrame();
			player.SetButton((int)RInput.PlayerAction.Back, false);
			Assert.Equal("Trees,Stones", Options());
			Assert.Equal(1, GameStates.GetSharedGameDataInstance().GetRealTalkedCountForTopic("D_900_0_0", "D_900"));
		}

		/// <summary>
		/// The second option ("Stones"), chosen by the host's numbered click or by the pad: a plugged-in pad selects the
		/// first option, the stick moves the selection to its right and submit presses it.
		/// </summary>
		[Theory]
		[InlineData("click DialogElement(Clone) 2")]
		[InlineData("action 200|wait 30|stick 1 0|stick 0 0|action UISubmit")]
		public void AnOptionAfterTheFirstIsChosenByItsNumberOrByThePadsStick(string gLines)
		{
			EnterGladeAndTalk();
			Assert.Equal("Trees,Stones", Options());
			foreach (string line in gLines.Split('|'))
			{
				PlayerInput.Run(line);
			}
			Say("Stones are grey.");
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AUsedUpOptionIsGoneAndTheGreetingCountedWhenTheDialogIsStartedAgainOrLoaded(bool gLoad)
		{
			LS glade = EnterGladeAndTalk();
			Options();
			Choose("Stones");
			Say("Stones are grey.");
			Say("And heavy.");
			Assert.Equal("Trees,Moss", Options());
			PlayerInput.Click(DialogCanvas.Find("Background/Exit").gameObject);
			Assert.True(RunUntil(() => !glade.CheckIfDialogueIsRunning()));
			if (gLoad)
			{
				FreshStart();
				LocationScene.Add();
				SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");
				Assert.True(RunUntil(() => LocationScene.InputOn, 600));
			}
			StartDialog();
			Assert.Equal("Trees,Moss", Options());
			Assert.Equal(2, GameStates.GetSharedGameDataInstance().GetTalkedCountForTopic("G1", "D_900"));
		}

		[Fact]
		public void ATopicEnabledByTheModDialogueStepRunsItsSentenceAndScript()
		{
			LS glade = EnterGladeAndTalk("TEST-dlg_moss");
			Assert.Equal("Trees,Stones,Moss", Options());
			Choose("Moss");
			Say("Moss is soft.");
			Assert.Equal("Trees,Stones,Moss", Options());
			Assert.True(DialogElements.Single(e => e.descText == "Moss").greyedOut);
			Assert.Equal("SEQ_20.40", glade.GetCharacterByID("CH_40.10").ActAnimationHandler.GetCurrentPlayingAnim());
		}

		/// <summary>
		/// "Acorns" has two variants and no loop; the second line of "Oaks" enables it again.
		/// </summary>
		[Fact]
		public void AUsedUpTopicEnabledAgainInTheSameTalkStartsAgainAtItsFirstVariant()
		{
			void Talk(string gOption, string gLine)
			{
				Options();
				Choose(gOption);
				Say(gLine);
			}
			EnterGladeAndTalk();
			Talk("Trees", "About the trees.");
			Talk("Oaks", "Acorns grow on them.");
			Talk("Acorns", "Acorns are small.");
			Talk("Acorns", "Squirrels eat them.");
			Assert.Equal("Oaks", Options());
			Talk("Oaks", "Acorns grow on them.");
			Assert.Equal("Oaks,Acorns", Options());
			Talk("Acorns", "Acorns are small.");
		}

		[Fact]
		public void ADialogQuitByAScriptInASubBlockStartsAgainAtItsFirstBlock()
		{
			EnterGladeAndTalk();
			AddTestBlocks();
			Options();
			Choose("Trees");
			Assert.Equal("Oaks", Options());
			LocationScene.Screen.ActScriptHandler.StartScriptBlockWithID("TEST-dlg_quit");
			Assert.True(RunUntil(() => !LocationScene.Screen.CheckIfDialogueIsRunning()));
			StartDialog();
			Assert.Equal("Trees,Stones", Options());
		}

		/// <summary>
		/// The exit has two lines; the Exit button and a script's ExitDialog both start with its first.
		/// </summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ExitEndsDialogModeAndTheGameGoesOn(bool gByScript)
		{
			LS glade = EnterGladeAndTalk();
			AddTestBlocks();
			Options();
			if (gByScript)
			{
				glade.ActScriptHandler.StartScriptBlockWithID("TEST-dlg_quit");
			}
			else
			{
				PlayerInput.Click(DialogCanvas.Find("Background/Exit").gameObject);
			}
			Say("Bye, glade.");
			Assert.True(RunUntil(() => !glade.CheckIfDialogueIsRunning()));
			Assert.False(GameContainer.GetGC().ActInterface.dialogeModeOn);
			Assert.Null(glade.tempDH);
			Assert.False(glade.ActScriptHandler.HandlingScript);
			Assert.Empty(DialogElements);
			LocationScene.Click(new Vector2(1700, -844));
			Assert.True(RunUntil(() => glade.actWalkContainer.IsCharacterMoving("CH_00")));
		}
	}
}
