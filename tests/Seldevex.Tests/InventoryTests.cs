/*
 * Checks the inventory bar against the shared game data as scripts, clicks and drags add, look at,
 * use, combine and remove items. EnterGlade seeds items for CH_00 in GameStates before the glade
 * loads and then adds the tests' script blocks. RunScript starts a block by ID and waits until the
 * location's script handler is idle. Items reads the slots' item IDs in bar order, so one string
 * comparison checks both content and order. SaysThen and the combine test also wait on the item
 * script handler, because quotes and combines finish over several frames.
 */
using System.Linq;
using RaltaVan;
using RaltaVan.GameState;
using RaltaVan.Interface.Inventory;
using RaltaVan.SeldevexObject;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using LS = RaltaVan.LocationScreen.LocationScreen;

namespace Seldevex.Tests
{
	public class InventoryTests : GameTest
	{
		static ItemContainer Inventory => GameContainer.GetGC().ActInterface.actItemCont;

		/// <summary>
		/// Example: slots holding IT_790, IT_800 and IT_790 give "IT_790 IT_800 IT_790", and an
		/// empty bar gives "".
		/// </summary>
		static string Items => string.Join(" ", Inventory.inventoryItems.Select(s => s.actItem.itemID));

		static GameStates States => GameStates.GetSharedGameDataInstance();

		/// <summary>
		/// Enters the glade as Robert with the given items in his inventory, as a saved game holds them.
		/// </summary>
		static LS EnterGlade(params string[] gItems)
		{
			States.SetCustomDataSetEntry("characterSwitchEnabled", "YES");
			foreach (string item in gItems)
			{
				// Both entries are written: Got with owner CH_00, and the in-inventory flag.
				States.UpdateItemData(item, ItemDataType.Got, 1, "CH_00");
				States.SetItemInInventoryStatFor(item, true);
			}
			EnterLocation("LS10#EN_10.10");
			// The test blocks are added once the location exists, so RunScript can start them by
			// ID.
			AddTestBlocks();
			return LocationScene.Screen;
		}

		static void RunScript(LS gScreen, string gKey)
		{
			// A false return fails here, before any waiting.
			Assert.True(gScreen.ActScriptHandler.StartScriptBlockWithID(gKey));
			Assert.True(RunUntil(() => !gScreen.ActScriptHandler.HandlingScript, 600));
		}

		[Fact]
		public void AnItemAddedByAScriptShowsInTheInventoryAndIsGoneAfterARemove()
		{
			LS glade = EnterGlade();
			RunScript(glade, "TEST-inv_add");
			Assert.Equal("IT_790", Items);
			Assert.Equal(1, States.GetItemData("IT_790", ItemDataType.Got));
			Assert.Equal(1, States.GetItemData("IT_790", ItemDataType.InInventory));
			Assert.Equal("CH_00", States.InventorySpecDataSets["IT_790"].owner);

			RunScript(glade, "TEST-inv_rem");
			// The remove finishes over frames, so the test waits for the bar to empty. Afterwards
			// the item counts as spent and is no longer in the inventory.
			Assert.True(RunUntil(() => Items == ""));
			Assert.Equal(1, States.GetItemData("IT_790", ItemDataType.Spent));
			Assert.Equal(0, States.GetItemData("IT_790", ItemDataType.InInventory));
		}

		/// <summary>
		/// A remove takes one slot of an item held twice, also when another item lies between the two.
		/// </summary>
		[Fact]
		public void ARemoveTakesOneSlotOfAnItemHeldTwice()
		{
			LS glade = EnterGlade("IT_790", "IT_800");
			RunScript(glade, "TEST-inv_add");
			// The seeded IT_790 and IT_800 come first, and the script's IT_790 goes to the end.
			Assert.Equal("IT_790 IT_800 IT_790", Items);

			RunScript(glade, "TEST-inv_rem");
			// Had the first IT_790 been taken, the bar would read "IT_800 IT_790". The expected
			// "IT_790 IT_800" means the last slot was removed.
			Assert.True(RunUntil(() => Items == "IT_790 IT_800", 600), Items);
		}

		[Fact]
		public void ItemsStayWithTheirOwnerThroughAScreenChangeAndASavedGame()
		{
			// IT_800 belongs to CH_10, so the bar of the player entering as CH_00 starts empty.
			States.UpdateItemData("IT_800", ItemDataType.Got, 1, "CH_10");
			States.SetItemInInventoryStatFor("IT_800", true);
			LS glade = EnterGlade();
			Assert.Equal("", Items);
			RunScript(glade, "TEST-inv_add");
			LocationScene.Click(new Vector2(1830, -630));
			LocationScene.ClickOption("Left");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS20"));
			Assert.Equal("IT_790", Items);

			// After FreshStart, loading slot "1" must bring back LS20 with the same item, so the
			// saved game holds the location and the owned item.
			FreshStart();
			LocationScene.Add();
			SeldevexContainer.GetTheSeldevex().LoadGameWithGivenFile("1");
			Assert.True(RunUntil(() => LocationScene.InputOn && LocationScene.Screen.lsID == "LS20"));
			Assert.Equal("IT_790", Items);
		}

		static ItemSlot Slot(string gID) => Inventory.GetSlotByID(gID);

		static void SaysThen(LS gScreen, string gText)
		{
			Assert.True(RunUntil(() => LocationScene.Bubble.text.Trim() == gText, 600), "says " + gText + ", not " + LocationScene.Bubble.text);
			// Waits on both handlers, because a quote can come from the location's block or from
			// the item's block.
			Assert.True(RunUntil(() => !gScreen.ActScriptHandler.HandlingScript && !GameObjectDataContainer.GetSharedDataInstance().itemScriptHandler.HandlingScript, 600));
		}

		[Theory]
		[InlineData("IT_790", ItemDataType.Looked, "A red plug.")]
		[InlineData("IT_830", ItemDataType.Used, "That doesn't work.")]
		[InlineData("IT_790", ItemDataType.Used, "That goes in a socket.")]
		public void LookingAtOrUsingAnItemRunsItsBlockOrAStandardQuote(string gItem, ItemDataType gCount, string gText)
		{
			LS glade = EnterGlade(gItem);
			PlayerInput.Click(Slot(gItem).gameObject);
			// Left looks and Right uses. The counter for the chosen action on the item must read 1
			// afterwards.
			LocationScene.ClickOption(gCount == ItemDataType.Looked ? "Left" : "Right");
			SaysThen(glade, gText);
			Assert.Equal(1, States.GetItemData(gItem, gCount));
		}

		[Theory]
		[InlineData("IT_790", "IT_800", "IT_830 IT_830", null)]
		[InlineData("IT_800", "IT_790", "IT_830 IT_830", null)]
		[InlineData("IT_830", "IT_790", "IT_790 IT_800 IT_830", "Those don't go together.")]
		public void DroppingAnItemOnAnotherCombinesThemOrGivesAStandardQuote(string gDragged, string gTarget, string gItems, string gQuote)
		{
			LS glade = EnterGlade("IT_790", "IT_800", "IT_830");
			AddTestBlocks("GO_Tests_plugs");
			Drop(gDragged, gTarget);
			if (gQuote != null)
			{
				SaysThen(glade, gQuote);
			}
			// The bar is read only once neither the item script nor the Combining flag is active.
			// A combine leaves two IT_830 whichever plug is dragged; a failed one leaves the bar
			// unchanged.
			Assert.True(RunUntil(() => !GameObjectDataContainer.GetSharedDataInstance().itemScriptHandler.HandlingScript && !Inventory.Combining, 600));
			Assert.Equal(gItems, Items);
		}

		static void Drop(string gDragged, string gTarget)
		{
			// Sends the events in the order a real drag produces them: press and begin drag on the
			// dragged slot, drop on the target, then release and end drag on the dragged slot.
			EventTrigger dragged = Slot(gDragged).GetComponent<EventTrigger>();
			dragged.Send(EventTriggerType.PointerDown);
			dragged.Send(EventTriggerType.BeginDrag);
			Slot(gTarget).GetComponent<EventTrigger>().Send(EventTriggerType.Drop);
			dragged.Send(EventTriggerType.PointerUp);
			dragged.Send(EventTriggerType.EndDrag);
		}

		/// <summary>
		/// Hack has no combine of his own for two items: Robert, beside him on the glade, remarks on it.
		/// </summary>
		[Fact]
		public void HacksCombineWithoutABlockIsRemarkedOnByTheHeroBesideHim()
		{
			// changedScreenWithChar CH_20 is the entry the glade writes when Hack starts there,
			// and the Same check confirms that Hack is active.
			States.SetCustomDataSetEntry("changedScreenWithChar", "CH_20");
			States.SetCustomDataSetEntry("fossilizedRobert", "NO");
			LS glade = EnterGlade("IT_790", "IT_800");
			Assert.Same(glade.hack, glade.actPlayer);
			Drop("IT_800", "IT_790");
			SaysThen(glade, "Those don't go together.");
		}

		[Theory]
		[InlineData("IT_790", "The ants don't want a plug.")]
		[InlineData("IT_800", "Those don't go together.")]
		public void AnItemDroppedOnAnAreaRunsTheAreasItemBlockOrAStandardQuote(string gItem, string gText)
		{
			LS glade = EnterGlade(gItem);
			AddTestBlocks("GO_Tests_plugs");
			// Drags the item to the ant hill point that the other tests click.
			PlayerInput.Run("drag " + gItem + " 1400 -1090");
			SaysThen(glade, gText);
		}

		/// <summary>
		/// A script-opened inventory closes SHOW_TAG_TIME after its latest opening, so an item added shortly after
		/// another (its appear animation running past the first closing time) still ends its step.
		/// </summary>
		[Fact]
		public void AnItemAddedShortlyAfterAnotherStillEndsItsStep()
		{
			LS glade = EnterGlade();
			// next lies 0.5 s short of one SHOW_TAG_TIME after the first add starts, so the second
			// add begins while the bar from the first is still open.
			float next = Time.time + ItemContainer.SHOW_TAG_TIME - 0.5f;
			RunScript(glade, "TEST-inv_add");
			RunUntil(() => Time.time >= next);
			RunScript(glade, "TEST-inv_add");
			Assert.Equal("IT_790 IT_790", Items);
		}
	}
}
