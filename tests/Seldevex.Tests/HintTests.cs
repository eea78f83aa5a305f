/*
 * Drives the hint screen through its Rewired actions and reads back what it shows. Each test
 * enters a location, opens the screen with the hints action, and then moves between the quest list
 * and one quest's hints by pressing the OPEN, REVEAL, BACK and EXIT ids. OpenHelp and Rows read
 * the Scroll/Rows children of whatever screen Help returns at that moment. Game state set
 * beforehand, such as the custom data entry or the ant hill choices, decides which quests and
 * hints the rows hold.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using RewiredExtension;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Screen;
using Xunit;

namespace Seldevex.Tests
{
	/// <summary>
	/// The hint screen over the glade (chapter CH1: Resources/Data/HelpSystemData/HSData_CH1_EN) and in a chapter-2
	/// location, driven by the Rewired actions the screen listens to: 34 opens the selected quest, 35 exits, 36 reveals the
	/// next hint, 37 goes back.
	/// </summary>
	public class HintTests : GameTest
	{
		/// <summary>
		/// Press takes raw action ids, so these sit beside the cast PlayerAction value used in
		/// OpenHelp.
		/// </summary>
		const int OPEN = 34, EXIT = 35, REVEAL = 36, BACK = 37;

		/// <summary>
		/// Read afresh on each use, so it follows the screen the interface holds now, and it reads
		/// null after EXIT once that screen is gone.
		/// </summary>
		static HelpSystemScreen Help => GameContainer.GetGC().ActInterface.actHelpScreen;

		static void EnterGlade()
		{
			// Set before EnterLocation, so the glade loads with this entry already in the shared
			// game data.
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			EnterLocation("LS10#EN_10.10");
		}

		/// <summary>
		/// The rows in order: a hidden row as "-", a quest shown done with " (done)".
		/// </summary>
		static List<string> OpenHelp()
		{
			Press((int)RInput.PlayerAction.ShowHints);
			// Rows is read straight after Press, so the screen must be built within the frames
			// Press runs.
			return Rows();
		}

		static List<string> Rows()
		{
			List<string> rows = new List<string>();
			// Iterating a Transform gives its direct children in hierarchy order, which is the
			// order the assertions expect.
			foreach (Transform row in Help.transform.Find("Scroll/Rows"))
			{
				HelpSystemScreenObject hsso = row.GetComponent<HelpSystemScreenObject>();
				// Children without a HelpSystemScreenObject are skipped and add nothing to the
				// list.
				if (hsso != null)
				{
					// An inactive row gives "-" whatever its text. An active row gets " (done)"
					// only when it is a quest and its Done child is active, so hint rows never
					// carry the suffix.
					rows.Add(!row.gameObject.activeSelf ? "-" : hsso.tf.text + (hsso.IsQuest() && row.Find("Done").gameObject.activeSelf ? " (done)" : ""));
				}
			}
			return rows;
		}

		/// <summary>
		/// Clicks the ant hill and picks Left when gLook is true and Right otherwise. It then waits
		/// for the location's script to finish, so the state that choice sets is in place before
		/// the next step.
		/// </summary>
		static void AntHill(bool gLook)
		{
			LocationScene.Click(new Vector2(1400, -1090));
			if (gLook)
			{
				LocationScene.ClickOption("Left");
			}
			else
			{
				LocationScene.ClickOption("Right");
			}
			Assert.True(RunUntil(() => !LocationScene.Screen.ActScriptHandler.HandlingScript));
		}

		[Fact]
		public void TheHintButtonOpensTheFirstQuestWithOneHintAndRevealsTheNextOneByOne()
		{
			EnterGlade();
			Assert.Equal(new[] { "Explore the glade" }, OpenHelp());
			Assert.False(Help.transform.Find("Scroll/Rows/Back").gameObject.activeSelf);
			// Inside a quest only the first hint is revealed and the Back row is shown; in the
			// quest list it is hidden.
			Press(OPEN);
			Assert.Equal(new[] { "Have a look around the glade.", "-", "-" }, Rows());
			Assert.True(Help.transform.Find("Scroll/Rows/Back").gameObject.activeSelf);
			Press(REVEAL);
			Assert.Equal(new[] { "Have a look around the glade.", "Something lives in the ant hill.", "-" }, Rows());
			Press(BACK);
			Assert.Equal(new[] { "Explore the glade" }, Rows());
			Assert.False(Help.transform.Find("Scroll/Rows/Back").gameObject.activeSelf);
			// Reopening still shows the second hint, so revealed hints persist across BACK.
			Press(OPEN);
			Assert.Equal(new[] { "Have a look around the glade.", "Something lives in the ant hill.", "-" }, Rows());
			Press(EXIT);
			Assert.True(Help == null);
		}

		[Fact]
		public void LeavingTheScreenFromAQuestsHintsGivesBackTheInputMapsItFound()
		{
			EnterGlade();
			RewiredStackElement before = RewiredStack.GetStack().GetCurrentElement();
			Assert.Equal(new[] { "Explore the glade" }, OpenHelp());
			Press(OPEN);
			Press(REVEAL);
			Press(EXIT);
			Assert.True(Help == null);
			Assert.Same(before, RewiredStack.GetStack().GetCurrentElement());
		}

		/// <summary>
		/// The ant hill choice made before opening the screen decides which branch's single hint
		/// shows.
		/// </summary>
		[Theory]
		[InlineData(true, "Now try to use the ant hill.")]
		[InlineData(false, "Now look at the ant hill.")]
		public void TheHintsComeFromTheFirstBranchWhoseConditionHolds(bool gLook, string gHint)
		{
			EnterGlade();
			AntHill(gLook);
			Assert.Equal(new[] { "Explore the glade" }, OpenHelp());
			Press(OPEN);
			Assert.Equal(new[] { gHint }, Rows());
		}

		[Fact]
		public void InAChapterTwoLocationTheHintScreenShowsThatChaptersQuestsAndCloses()
		{
			EnterLocation("LS90#EN_90.10");
			Assert.Equal(new[] { "Answer Oboe's knocking", "Order a meal", "Talk to Emil" }, OpenHelp());
			Press(EXIT);
			Assert.True(Help == null);
		}

		[Fact]
		public void MeetingTheDoneConditionMarksTheQuestDoneAndOpensTheNext()
		{
			EnterGlade();
			Assert.Equal(new[] { "Explore the glade" }, OpenHelp());
			Press(EXIT);
			AntHill(true);
			AntHill(false);
			// After both ant hill choices the first quest shows as done and a second one appears.
			// OPEN then shows the second quest's hint, not the done quest's.
			Assert.Equal(new[] { "Explore the glade (done)", "Leave the glade" }, OpenHelp());
			Press(OPEN);
			Assert.Equal(new[] { "The marketplace lies to the right." }, Rows());
		}
	}
}
