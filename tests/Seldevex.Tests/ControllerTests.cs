using System.Linq;
using Rewired;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Screen;
using RewiredExtension;
using UnityEngine;
using Xunit;
using A = RewiredExtension.RInput.PlayerAction;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	/// <summary>
	/// Controller mode and the Rewired map stack. The joystick and its actions come from the Rewired stand-in;
	/// the bare action ids (12, 14, 52) are the ones the context menu and the in-game menu listen for.
	/// </summary>
	public class ControllerTests : GameTest
	{
		static SeldevexContainer Seldevex => SeldevexContainer.GetTheSeldevex();

		static LS EnterGlade()
		{
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			return EnterLocation("LS10#EN_10.10");
		}

		/// <summary>
		/// Holds any button for exactly one frame, then releases it so that later frames do not see
		/// it held.
		/// </summary>
		static void PressJoystickButton()
		{
			Joystick pad = ReInput.controllers.AddJoystick("pad");
			pad.SetAnyButton(true);
			UnityPlayer.RunFrame();
			pad.SetAnyButton(false);
		}

		/// <summary>
		/// The text of the first visible tag, or null when no tag shows.
		/// </summary>
		static string Tag => LocationScene.Interface.tagsArray.Find(t => t.gameObject.activeSelf)?.actText;

		[Fact]
		public void AJoystickButtonSwitchesToControllerModeAndAMouseClickBack()
		{
			EnterGlade();
			LocationScene.Click(new Vector2(1400, -1090));
			Assert.NotNull(LocationScene.Interface.actCM);
			PressJoystickButton();
			Assert.True(Seldevex.IsControllerVersion);
			Assert.False(Cursor.visible);
			Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
			// Switching to controller mode closes the context menu that the click had opened.
			Assert.Null(LocationScene.Interface.actCM);

			// One frame with the left mouse button down is enough to switch back.
			Input.PressMouseButton(0);
			UnityPlayer.RunFrame();
			Input.ReleaseMouseButton(0);
			Assert.False(Seldevex.IsControllerVersion);
			Assert.True(Cursor.visible);
			Assert.Equal(CursorLockMode.None, Cursor.lockState);
		}

		/// <summary>
		/// Hack's first use of the anthill on a new game's glade: the cut-scene that frees Robert, then the
		/// character-switch tutorial.
		/// </summary>
		[Fact]
		public void AJoystickButtonSwitchesOnlyOnceTheCutSceneAndItsTutorialHaveEnded()
		{
			EnterLocation("LS10#EN_10.10");
			LocationScene.Click(new Vector2(1400, -1090));
			LocationScene.ClickOption("Left");
			ReInput.controllers.AddJoystick("pad").SetAnyButton(true);
			// The condition never holds, so this only lets 10 frames pass with the button held.
			RunUntil(() => false, 10);
			Assert.True(Seldevex.SeqModeON);
			Assert.True(RunUntil(() => Seldevex.actTutorialHandler.isScreenActive, 1200));
			RunUntil(() => false, 40);
			// The button has been held through the cut-scene and the tutorial without switching
			// modes.
			Assert.False(Seldevex.IsControllerVersion);
			PlayerInput.Click(Object.FindObjectOfType<TutorialScreen>().transform.Find("Button").gameObject);
			// Once the tutorial is closed, the same held button switches to controller mode.
			Assert.True(RunUntil(() => Seldevex.IsControllerVersion, 600));
			Assert.False(Seldevex.SeqModeON || Seldevex.actTutorialHandler.isScreenActive);
		}

		[Theory]
		[InlineData(1f, true)]
		[InlineData(0.5f, false)]
		public void TheStickWalksThePlayerButAHalfTiltOnlyTurnsHim(float gTilt, bool gWalks)
		{
			LS glade = EnterGlade();
			PressJoystickButton();
			float x = glade.actPlayer.x;
			ReInput.players.GetPlayer(0).SetAxis(0, gTilt);
			Assert.Equal(gWalks, RunUntil(() => glade.actPlayer.x > x + 150, 120));
			ReInput.players.GetPlayer(0).SetAxis(0, 0);
			// Letting go of the stick stops the walk within 10 frames.
			Assert.True(RunUntil(() => !glade.actWalkContainer.IsCharacterMoving("CH_00"), 10));
		}

		[Fact]
		public void NextHotspotSelectsTheNextAreaAndTheActionButtonUsesIt()
		{
			LS glade = EnterGlade();
			LocationScene.Click(new Vector2(1600, -844));
			// Hack waits until Robert has walked past x 1500, so the hotspot order starts from
			// there.
			Assert.True(RunUntil(() => !glade.actWalkContainer.IsCharacterMoving("CH_00") && glade.robert.x > 1500));
			PressJoystickButton();
			Press((int)A.NextHotspot);
			Assert.Equal("Marketplace", Tag);
			Press((int)A.CancelButton);
			Assert.Null(Tag);
			// Cancel dropped the selection. Two presses from here land on the anthill.
			Press((int)A.NextHotspot);
			Press((int)A.NextHotspot);
			Assert.Equal("Anthill", Tag);
			Press((int)A.ActionButton);
			Assert.Equal("GO_10.60", LocationScene.Interface.actCM.ID);
			Press(12);
			Press(14);
			Assert.True(RunUntil(() => glade.GetCharacterByID("ACT_10.60").ActAnimationHandler.GetCurrentPlayingAnim() == "ANI_10.270"));
		}

		/// <summary>
		/// Robert, beside the anthill, plugs in a pad, opens the inventory by it, takes the white plug's "use with" (the item's action, up,
		/// confirm) and presses the plus sign, which the pad's selection has moved onto the anthill.
		/// </summary>
		[Fact]
		public void AnItemUsedOnAHotspotByPadGivesTheHotspotsLine()
		{
			// Puts IT_800 into CH_00's inventory before the glade loads.
			GameStates.GetSharedGameDataInstance().UpdateItemData("IT_800", ItemDataType.Got, 1, "CH_00");
			GameStates.GetSharedGameDataInstance().SetItemInInventoryStatFor("IT_800", true);
			LS glade = EnterGlade();
			LocationScene.Click(new Vector2(1350, -1000));
			Assert.True(RunUntil(() => !glade.actWalkContainer.IsCharacterMoving("CH_00")));
			foreach (string line in new[] { "action 200", "wait 30", "action ShowInventory", "wait 60", "action 17", "wait 30", "action 11", "wait 30", "action 14", "wait 60", "action UISubmit" })
			{
				PlayerInput.Run(line);
			}
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == "Those don't go together."));
			// The combine map is popped again after the line is spoken.
			Assert.True(RunUntil(() => !RewiredStack.GetStack().GetCurrentElement().Maps.Contains("ItemCombineInScreen")));
		}

		[Theory]
		[InlineData(A.ShowMenu, 52)]
		[InlineData(A.ShowInventory, (int)A.ShowInventory)]
		public void AMenuOrTheInventoryStopsTheStickUntilItsMapIsPopped(A gOpen, int gClose)
		{
			LS glade = EnterGlade();
			PressJoystickButton();
			RewiredStack stack = RewiredStack.GetStack();
			Press((int)gOpen);
			Assert.DoesNotContain("Walk", stack.GetCurrentElement().Maps);
			float x = glade.actPlayer.x;
			ReInput.players.GetPlayer(0).SetAxis(0, 1);
			// With the stick fully tilted for 60 frames, the player must not move while the map is
			// pushed.
			RunUntil(() => false, 60);
			Assert.Equal(x, glade.actPlayer.x);

			Press(gClose);
			Assert.Contains("Walk", stack.GetCurrentElement().Maps);
			Assert.True(RunUntil(() => glade.actPlayer.x > x + 150, 120));
		}
	}
}
