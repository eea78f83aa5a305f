using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.GameState;
using RaltaVan.Interface.TouchInterface;

using DG.Tweening;
using RewiredExtension;
using Rewired;
using Event = RaltaVan.Events.Event;
namespace RaltaVan.Interface.Inventory
{
	using Screen = UnityEngine.Screen;
    /// <summary>
	/// This Class handles all InventoryItems currently found at the ItemContainer
	/// </summary>
    public class ItemContainer : SeldevexSprite
    {
		/// <summary>
		/// Scale used while items are shown large in mid-screen during a combination;
		/// ITEM_REGULAR_SCALE is the size an item settles back to inside its slot.
		/// </summary>
		public const float ITEM_BIG_SCALE		= 1.547f;
		public const float ITEM_REGULAR_SCALE	= 0.65f;
		public const float SHOW_TAG_TIME		= 2.0f;

		
		/// <summary>
		/// Set to "CH_00" in Awake and passed as the owner on every UpdateItemData call this class
		/// makes.
		/// </summary>
		public string Owner { get; set;} //Just owns a name for GameData
		

		
		//Graphics
		[SerializeField]
		private GameObject itemSlot;
		
		private RectTransform plusSign;
		
		//Controls
		private int actDevice;

		//Item Behavior
		public bool IACombineMode				= false;
		public bool ItemCombineMode				= false;
		/// <summary>
		/// Slot layout: slot i sits at anchored x = slotXStart + i * slotXInc, so slots 0, 1, 2 sit
		/// at 42, 162 and 282.
		/// </summary>
		private int slotXStart					= 42;
		private int slotXInc					= 120;
		/// <summary>
		/// Result item ID stored by HandleCombinationOf and consumed later by FeedbackReachedEnd
		/// when the new slot is prepared.
		/// </summary>
		private string newItemID				= string.Empty;		
		public List<ItemSlot> inventoryItems = null;
		private List<Hotspot> hotspots;
		
		//Content
		[SerializeField]
		private CanvasGroup darkenLayer = null;
		private SeldevexSprite itemLayer;
		private Image touchLayer;

		//Combine
		[HideInInspector]
		public ItemSlot				itemA					= null;
		[HideInInspector]
		public ItemSlot				itemB					= null;
		private Item				newItem					= null;
		
		private int					itemMaxCount			= 0;
		
		//Scroll Here to Tap Buttons.
		private ItemContainerButton scrollLeftButton		= null;
		private ItemContainerButton scrollRightButton		= null;
		
		//Item Removal
		private string				toRemoveItemID			= null;
		/// <summary>
		/// Queue of item IDs awaiting removal; RemoveAnimReachedEnd takes from its end, one ID per
		/// finished pinhole animation.
		/// </summary>
		private List<string>		toRemoveItemIDs			= null;
		
		private bool				itemDragSwitch			= false;
		
		//Tagging
		private ItemSlot			lastAddedItemSlot		= null;
		
		//Timing
		private bool				Activated				= false;
		
		private float				timeToWait				= 0;
		private float				passedTimeTillNow		= 0;
		private bool				timerActivated			= false;
		
		public bool					dragging				= false;
		
		//Touch Handling
		private bool				doubleTapFlag			= false;
		private bool				doubleTapExecute		= false;
		
		private bool				scrollable				= false;
		
		public bool					Combining				= false;
		public bool					CombinigOnScene			= false;
		
		private ItemSlot			touchedItem				= null;
		
		private int					selectedHotspot			= 0;

		private ActionFeedback		feedbackPreview			= null;

		private ItemSlot			touchedSlot				= null;
		
		private RaltaVan.Interface.TouchInterface.ContextMenu actCM = null;

		//Item Scroll
		private Image				leftScrollHider			= null;
		private Image				rightScrollHider		= null;
		
		//Item Arrived
		private TagBubble			newItemTag				= null;
		
		/// <summary>
		/// World-space point at the screen centre with z forced to 0; the combination tweens and
		/// the new item's tag are placed relative to it.
		/// </summary>
		private Vector3				middlePoint				= Vector3.zero;
		
		//Cache
		private bool				selectLeft				= false;
		/// <summary>
		/// Debounce flags: while one is true, further left or right presses are ignored until the
		/// delayed selection clears it.
		/// </summary>
		private bool				selectRight				= false;

		/// <summary>
		/// Shared input-map stack; maps pushed for the combination modes must be popped again on
		/// every exit path or the wrong controls stay active.
		/// </summary>
		private RewiredStack		stack					= null;
		
		///_------------------------------------------------------------------------------------------
		
		
		private void Awake() 
		{
			Owner = "CH_00";
			toRemoveItemIDs = new List<string>();
			// Needs Camera.main at Awake; the screen centre is taken once, so a later resolution
			// change does not move middlePoint.
			middlePoint = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * .5f, Screen.height * .5f));
			middlePoint.z = 0;
			SubscribeInput();
		}

		private void SubscribeInput()
		{
			stack = RewiredStack.GetStack();
			
			// Action numbers and handlers must match exactly in UnsubscribeInput, otherwise the
			// delegates stay registered after this object is destroyed.
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, SelectNextHotSpot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 24);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, SelectPrevHotSpot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 25);
			RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, EndHotspotCombination, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 27);
		}
		
		void OnDestroy()
		{
			// Relies on SetItemContainer having created inventoryItems; each slot's tweens are
			// killed so none of them touch destroyed components.
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				DOTween.Kill(inventoryItems[i].actItem.GetComponent<Image>());
				DOTween.Kill(inventoryItems[i].actItem.GetComponent<RectTransform>());
				DOTween.Kill(inventoryItems[i].GetComponent<RectTransform>());
			}
			// Cancels the string-based Invoke calls (tag hiding, first-item selection, delayed
			// left and right selection) scheduled on this object.
			CancelInvoke();
			UnsubscribeInput();
		}
		
		private void UnsubscribeInput()
		{
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, SelectNextHotSpot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 24);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, SelectPrevHotSpot, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 25);
			RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, EndHotspotCombination, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 27);
			
			stack = null;
		}

		/// <summary>
		/// Rebuilds the bar from the saved inventory; passing true keeps AddItem from counting the
		/// items as newly received again.
		/// </summary>
		public void SetItemContainer() 
		{
			inventoryItems	= new List<ItemSlot>();
			List<string> lIDs = GameStates.GetSharedGameDataInstance().GetItemsIDcurrentlyInInventory();
			
			for(int i = 0; i < lIDs.Count; i++)
			{
				AddItem(lIDs[i], true);
			}
		}

		public bool CheckForActCM()
		{
			return actCM != null;
		}
			
		public void RemoveActCM()
		{
			if(CheckForActCM())
			{
				// Only the reference is cleared; the menu object is deactivated, not destroyed,
				// because it belongs to its slot and is reused.
				actCM.gameObject.SetActive(false);
				actCM = null;
			}
		}
			
		/// <summary>
		/// Remembers the slot so RcvCMEvent knows which item the chosen menu entry applies to.
		/// </summary>
		public void AddNewCMForGivenIA(ItemSlot gIS)
		{
			touchedSlot = gIS;
			gIS.contextMenu.gameObject.SetActive(true);
			gIS.contextMenu.StartFadeIn();
			actCM = gIS.contextMenu;
		}

		/// <summary>
		/// The open menu is closed first, so whichever entry was picked, no context menu remains
		/// active afterwards.
		/// </summary>
		public void RcvCMEvent(Feedback feed)
		{
			RemoveActCM();
			
			switch(feed)
			{
				case Feedback.LOOK_FEEDBACK:					
					if(touchedSlot != null)
					{
						// LOOK maps to the single-tap path and USE to the double-tap path of
						// HandleFoundItemSlot.
						HandleFoundItemSlot(touchedSlot, TapType.Single);
					}
					break;
				case Feedback.USE_FEEDBACK:
					if(touchedSlot != null)
					{
						HandleFoundItemSlot(touchedSlot, TapType.Double);
					}
					break;
				case Feedback.GIVE_FEEDBACK:
					// GIVE starts item-to-item combining with itemA as the first item; it does not
					// use touchedSlot.
					ItemCombineMode = true;
					GameContainer.GetGC().ActInterface.DeselectAll();
					itemA.SetForCombination();	
					RemoveActCM();
					break;
			}
		}

		public void MoveActItemDown()
		{
			if(itemA != null)
			{
				Vector2 temp = itemA.actItem.GetComponent<RectTransform>().anchoredPosition;
				// Shifts the active item's graphic 114 units down from its current anchored
				// position; repeated calls keep moving it further.
				temp.y -= 114;
				itemA.actItem.GetComponent<RectTransform>().anchoredPosition = temp;
			}
		}

		public void TurnOffAllHighlightItems()
		{
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				inventoryItems[i].TurnOffHighlightGraphic();
			}
		}

		public void HandleCombinationOf(string gSlotA, string gSlotB, string gRID)
		{
			// Stored now and used only once the feedback icon signals "iconCanBeKilled", which
			// starts FeedbackReachedEnd.
			newItemID	= gRID;
			
			itemA		= GetSlotByID(gSlotA);
			itemB		= GetSlotByID(gSlotB);

			GameContainer.GetGC().ActLS.actInterfaceManager.ShowFeedbackWithTypeAtPos(Feedback.USE_FEEDBACK, itemA.transform.position, itemA.gameObject, 0.5f);
			GameContainer.GetGC().ActLS.actInterfaceManager.actActFeed.AddEventListener<Event>("iconCanBeKilled", FeedbackReachedEnd);

			// Stays true until a slot move in RearrangeItemGraphics completes; while set,
			// RemoveAnimReachedEnd does not send its own "interfaceAnimComplete".
			Combining = true;
		}

		public void CheckItemsCombination()
		{
			if(itemA != null && itemB != null && itemA != itemB)
			{
				// The script key is itemA's ID, a dash and itemB's ID, so the order matters: A-B
				// and B-A are looked up as different scripts. A slot is never combined with
				// itself.
				if(GameObjectDataContainer.GetSharedDataInstance().CheckItemScriptWithScriptID(itemA.actItem.itemID + "-" + itemB.actItem.itemID))
				{
					GameObjectDataContainer.GetSharedDataInstance().HandleItemScriptWithScriptID(itemA.actItem.itemID + "-" + itemB.actItem.itemID);
					itemA.TurnOffHighlightGraphic();
					itemB.TurnOffHighlightGraphic();
				}
			}
		}

		public void ShowFeedbackPreviewWithType(Feedback gFeedbackType, ItemSlot gSlot)
		{
			Debug.LogError("ShowFeedbackPreviewWithType Not Implemented Yet!");
		}

		public void DestroyFeedbackPreview()
		{
			if(feedbackPreview != null)
			{
				feedbackPreview = null;
			}
		}
		
		/// <summary>
		/// Single tap runs the item's "-look" script and raises its Looked counter by one; any
		/// other tap type runs "-use" and raises Used. For example a Looked value of 2 is stored
		/// back as 3.
		/// </summary>
		public void HandleFoundItemSlot(ItemSlot gSlot, TapType gTapCount)
		{
			if(gTapCount == TapType.Single)
			{
				touchedItem = gSlot;
				GameObjectDataContainer.GetSharedDataInstance().HandleItemScriptWithScriptID(touchedItem.actItem.itemID + "-look");

				int lastameters = GameStates.GetSharedGameDataInstance().GetItemData(touchedItem.actItem.itemID, ItemDataType.Looked);
				GameStates.GetSharedGameDataInstance().UpdateItemData(touchedItem.actItem.itemID, ItemDataType.Looked, lastameters + 1, Owner);

				touchedItem = null;
			}
			else
			{
				touchedItem = gSlot;
				GameObjectDataContainer.GetSharedDataInstance().HandleItemScriptWithScriptID(touchedItem.actItem.itemID + "-use");
				int lastUsed = GameStates.GetSharedGameDataInstance().GetItemData(touchedItem.actItem.itemID, ItemDataType.Used);
				GameStates.GetSharedGameDataInstance().UpdateItemData(touchedItem.actItem.itemID, ItemDataType.Used, lastUsed + 1, Owner);

				touchedItem = null;
			}
			DestroyFeedbackPreview();
		}
		
		/// <summary>
		/// Expects touchedItem to be set before the feedback ends; it runs the look script, counts
		/// the look, hides the tag and clears the reference.
		/// </summary>
		public void SingleTapFeedbackReachedEnd(UnityEngine.Event gEvent)
		{
			RemoveListener<Event>("iconCanBeKilled", FeedbackReachedEnd);
			GameObjectDataContainer.GetSharedDataInstance().HandleItemScriptWithScriptID(touchedItem.actItem.itemID + "-look");
				int lastameters = GameStates.GetSharedGameDataInstance().GetItemData(touchedItem.actItem.itemID, ItemDataType.Looked);
				GameStates.GetSharedGameDataInstance().UpdateItemData(touchedItem.actItem.itemID, ItemDataType.Looked, lastameters + 1, Owner);
			touchedItem.HideTag();
			touchedItem = null;
		}

		/// <summary>
		/// Same as the single-tap ending but for the "-use" script and the Used counter.
		/// </summary>
		public void DoubleTapFeedbackReachedEnd(UnityEngine.Event gEvent)
		{
			GameObjectDataContainer.GetSharedDataInstance().HandleItemScriptWithScriptID(touchedItem.actItem.itemID + "-use");
				int lastUsed = GameStates.GetSharedGameDataInstance().GetItemData(touchedItem.actItem.itemID, ItemDataType.Used);
				GameStates.GetSharedGameDataInstance().UpdateItemData(touchedItem.actItem.itemID, ItemDataType.Used, lastUsed + 1, Owner);
			touchedItem.HideTag();
			touchedItem = null;
		}

		#region item combination
		/// <summary>
		/// Second step of the combination chain: the listener is removed so it fires only once, the
		/// result slot is created hidden, and both source items are reset into their slots before
		/// flying out.
		/// </summary>
		public void FeedbackReachedEnd(Event e)
		{
			GameContainer.GetGC().ActLS.actInterfaceManager.actActFeed.RemoveListener<Event>("iconCanBeKilled", FeedbackReachedEnd);
			PrepareNewItem(newItemID);
			itemA.actItem.rectT.localPosition = Vector3.zero;
			itemB.actItem.rectT.localPosition = Vector3.zero;
			
			// itemA goes 180 pixels right of the screen centre and itemB 180 pixels left, both 30
			// pixels below centre. On a 1920x1080 screen these are x 1140 and 780 at y 510, before
			// conversion to world space.
			float centerX_Left	= Screen.width * .5f + 180;
			float centerX_Right	= Screen.width * .5f - 180;
			float Centery		= Screen.height * .5f - 30;
			
			Vector3 TLPos		= new Vector3(centerX_Left, Centery, 0);
			Vector3 TRPos		= new Vector3(centerX_Right, Centery, 0);
			
			TLPos				= Camera.main.ScreenToWorldPoint(TLPos);
			TRPos				= Camera.main.ScreenToWorldPoint(TRPos);
			
			TLPos.z				= 0;
			TRPos.z				= 0;
			
			itemA.actItem.transform.DOMove(TLPos, 0.56f);
			itemB.actItem.transform.DOMove(TRPos, 0.56f);
			
			itemA.actItem.transform.DOScale(Vector3.one * ITEM_BIG_SCALE, 0.56f);
			// Only itemB's scale tween carries the callback; both tweens last 0.56 s, so they
			// finish together and the chain continues once.
			itemB.actItem.transform.DOScale(Vector3.one * ITEM_BIG_SCALE, 0.56f).OnComplete(TweenInScreenMiddle);

			// The inventory is hidden and a darkening layer fades from 0 to half opacity behind
			// the animation.
			GameContainer.GetGC().ActInterface.ShowInterfaceWithID(InterfaceType.INVENTORY, false);
			
			darkenLayer.gameObject.SetActive(true);
			darkenLayer.alpha = 0;
			
			darkenLayer.DOFade(0.5f, 0.5f);
		}
		
		/// <summary>
		/// Third step: both items shrink to 0.3 and spin one full turn while meeting in the middle;
		/// only itemA's rotation triggers the next step.
		/// </summary>
		public void TweenInScreenMiddle()
		{
			itemA.actItem.transform.DOMove(middlePoint, 0.4f);
			itemB.actItem.transform.DOMove(middlePoint, 0.4f);
			
			itemA.actItem.transform.DOScale(Vector3.one * 0.3f, 0.4f);
			itemB.actItem.transform.DOScale(Vector3.one * 0.3f, 0.4f);
			
			itemA.actItem.transform.DORotate(new Vector3(0,0,360), 0.4f, RotateMode.FastBeyond360).OnComplete(MiddleTweenReachedEnd);
			itemB.actItem.transform.DORotate(new Vector3(0,0,360), 0.4f, RotateMode.FastBeyond360);
		}
		
		/// <summary>
		/// Fourth step: the source items are hidden and the new item appears at the middle, growing
		/// to ITEM_BIG_SCALE over three turns in 1.2 s.
		/// </summary>
		public void MiddleTweenReachedEnd()
		{
			ShowNewItem();
			newItem.gameObject.SetActive(true);
			newItem.transform.position = middlePoint;
			
			itemA.actItem.gameObject.SetActive(false);
			itemB.actItem.gameObject.SetActive(false);
			
			newItem.transform.DOScale(Vector3.one * ITEM_BIG_SCALE, 1.2f).SetEase(Ease.OutSine);
			newItem.transform.DORotate(new Vector3(0,0,360*3), 1.2f, RotateMode.FastBeyond360).OnComplete(ScaleUpTweenComplete);
		}
		
		/// <summary>
		/// Fifth step: both source IDs are queued for removal, and the last slot, which
		/// PrepareNewItem appended, takes the new item as its content.
		/// </summary>
		public void ScaleUpTweenComplete()
		{	
				toRemoveItemIDs.Clear();
				toRemoveItemIDs.Add(itemA.actItem.itemID);
				toRemoveItemIDs.Add(itemB.actItem.itemID);
				
				inventoryItems[inventoryItems.Count - 1].actItem = this.newItem;
				newItemTag = newItem.actSlot.actTag;
				newItemTag.gameObject.SetActive(true);
				newItemTag.GetComponent<CanvasGroup>().alpha = 0;
				newItemTag.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
				StartCoroutine(TagDelay());
		}
		
		/// <summary>
		/// Waits a frame so the freshly activated tag has its layout before being placed 180 units
		/// below the middle, then shows it for one second.
		/// </summary>
		IEnumerator TagDelay()
		{
			yield return new WaitForEndOfFrame();
			newItemTag.transform.position = middlePoint + new Vector3(0, -180, -10);
			yield return new WaitForSeconds(1f);
			TaglineWasShown();
		}
		
		/// <summary>
		/// The tag is returned to its default anchored spot (0, 50) for later use, the new item
		/// shrinks and slides to its slot's origin, and removal of the source items starts at the
		/// same time.
		/// </summary>
		public void TaglineWasShown()
		{
			newItemTag.gameObject.SetActive(false);
			
			newItemTag.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
			
			ItemSlot lIS = inventoryItems[inventoryItems.Count - 1];
			
			lIS.actItem.GetComponent<RectTransform>().DOScale(Vector3.one * ITEM_REGULAR_SCALE, 0.6f);
			lIS.actItem.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0,0), 0.6f).OnComplete(ItemToSlotReachedEnd);

			RemoveItemsWithID();
			RearrangeItemGraphics();
		}
		
		/// <summary>
		/// Final step: pops the top input map, clears all combine modes, reselects the first item
		/// on controllers, tells listeners the animation is done and releases InventoryBusy.
		/// </summary>
		public void ItemToSlotReachedEnd()
		{
			stack = RewiredStack.GetStack();	
			stack.Pop();
			ResetContainer();
			if(SeldevexContainer.GetTheSeldevex().IsControllerVersion)
			{
				Invoke("SelectFirstItemInvoked", 0.01f);
			}
			Event lDE = new Event("interfaceAnimComplete", true);
			DispatchEvent(lDE);
			
			darkenLayer.gameObject.SetActive(false);
			GameContainer.GetGC().ActInterface.InventoryBusy = false;
		}
		#endregion
		
		public void ShowNewItem()
		{
			newItem.gameObject.SetActive(true);
			inventoryItems[inventoryItems.Count - 1].gameObject.SetActive(true);
		}

		public void PosItemOnTop(ItemSlot gSlot)
		{
			// Moves the item layer to the end of its parent so it draws above the other children;
			// the slot argument does not affect the result.
			itemLayer.GetComponent<RectTransform>().SetAsLastSibling();
		}

		public void TurnOffHighlightsAtAllItemsExceptFor(ItemSlot gSlot)
		{
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				if(inventoryItems[i] != gSlot)
				{
					inventoryItems[i].TurnOffHighlightGraphic();
				}
			}
		}

		/// <summary>
		/// The point is tested against each slot's local rect, so it must already be in that slot's
		/// local coordinates; the first matching slot wins, null if none.
		/// </summary>
		public ItemSlot GetSlotByTouchPos(Vector2 gPos)
		{
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				if(inventoryItems[i].GetComponent<RectTransform>().rect.Contains(gPos))
				{
					return inventoryItems[i];
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns the first slot whose item has this ID, or null; with duplicate items the
		/// earliest slot in the list is returned.
		/// </summary>
		public ItemSlot GetSlotByID(string gID)
		{
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				if(inventoryItems[i].actItem.itemID == gID)
				{
					return inventoryItems[i];
				}
			}
			
			return null;
		}

		/// <summary>
		/// Slots are placed by list count before the new one is added: with two items present, the
		/// new slot goes to x = 42 + 2 * 120 = 282, y = -63.
		/// </summary>
		public void AddItem(string gItem, bool initFromSG = false) 
		{
			GameObject slot = GameObject.Instantiate(itemSlot, Vector3.zero, Quaternion.identity);
			slot.name = gItem;
			slot.transform.SetParent(transform);
			
			ItemSlot lItemSlot = slot.GetComponent<ItemSlot>();
			lItemSlot.actItem.SetItem(gItem);
			lItemSlot.SetItemSlot();
			
			Vector2 lItemPosIACY = new Vector2(slotXStart + (inventoryItems.Count * slotXInc), -63);
			
			lItemSlot.GetComponent<RectTransform>().anchoredPosition = lItemPosIACY;

			lItemSlot.transform.GetComponent<RectTransform>().localScale = Vector3.one;
			
			inventoryItems.Add(lItemSlot);

			lItemSlot.pinHole.gameObject.SetActive(true);
			lItemSlot.pinHole.AddEventListener<DialogInterfaceEvent>("pinholeEnd", PinholeReachedEnd);
			lItemSlot.pinHole.PlayTransUp();
			
			// Shows the Item with a appear anim:
			lItemSlot.ShowAppearAnimation();
			
			// Rebuilt after every addition so controller navigation includes the new slot.
			SetSelectionOrder();
			
			// A tag still showing from the previous addition is hidden on the next Invoke tick
			// before this slot becomes the last added one.
			if(lastAddedItemSlot)
			{
				Invoke("HideTagAfterDelay", 0.0f);
			}
			lastAddedItemSlot = lItemSlot;
			
			// Only items picked up during play raise the Got counter and wait for the slot's move
			// animation; items restored from the save just appear.
			if(!initFromSG)
			{
				int lbufi = GameStates.GetSharedGameDataInstance().GetItemData(gItem, ItemDataType.Got);
				GameStates.GetSharedGameDataInstance().UpdateItemData(gItem, ItemDataType.Got, lbufi + 1, Owner);
				lastAddedItemSlot.AddEventListener<Event>("itemMovedToSlotFinished", AddItemSlotAnimReachedEnd);
			}
			
			GameStates.GetSharedGameDataInstance().SetItemInInventoryStatFor(gItem, true);
			newItem = lItemSlot.actItem;
		}

		/// <summary>
		/// Shows the new item's tag only while the inventory is open; the tag hide is scheduled
		/// right after, followed by "interfaceAnimComplete".
		/// </summary>
		public void AddItemSlotAnimReachedEnd(Event gEvent)
		{
			if(lastAddedItemSlot != null)
			{
				RemoveListener<Event>("itemMovedToSlotFinished", AddItemSlotAnimReachedEnd);
			}
			
			if(GameContainer.GetGC().ActInterface.inventoryIsUp)
			{
				if(lastAddedItemSlot != null)
				{
					lastAddedItemSlot.ShowTag();
				}
				
				Invoke("HideTagAfterDelay", 0.0f);
				
				Event lDE = new Event("interfaceAnimComplete", true);
				DispatchEvent(lDE);
			}
		}
		
		/// <summary>
		/// Hides the last added slot's tag if any, then always sends "tagAnimComplete" and releases
		/// InventoryBusy, even when there was no tag.
		/// </summary>
		public void HideTagAfterDelay()
		{
			if(lastAddedItemSlot != null)
			{
				lastAddedItemSlot.HideTag();
				lastAddedItemSlot = null;
			}
			Event lDE = new Event("tagAnimComplete",true);
			DispatchEvent(lDE);
			
			if(GameContainer.GetGC().ActInterface != null)
			{
				GameContainer.GetGC().ActInterface.InventoryBusy = false;
			}
		}
		
		public void PinholeReachedEnd(DialogInterfaceEvent gEvent)
		{
			gEvent.target.RemoveListener<DialogInterfaceEvent>("pinholeEnd", PinholeReachedEnd);
		}
		
		/// <summary>
		/// Like AddItem but used for a combination result: the slot is added with its pinhole and
		/// item hidden, the item waits 30 units below the middle, and Got and the inventory flag
		/// are updated at once.
		/// </summary>
		public void PrepareNewItem(string gItem) 
		{
			GameObject slot = GameObject.Instantiate(itemSlot, Vector3.zero, Quaternion.identity);
			slot.name = gItem;
			slot.transform.SetParent(transform);
			
			ItemSlot lItemSlot = slot.GetComponent<ItemSlot>();
			
			lItemSlot.actItem.SetItem(gItem);
			
			Vector2 lItemPosIACY = new Vector2(slotXStart + (inventoryItems.Count * slotXInc), -63);
			
			lItemSlot.GetComponent<RectTransform>().anchoredPosition = lItemPosIACY;
			lItemSlot.transform.GetComponent<RectTransform>().localScale = Vector3.one;

			lItemSlot.SetItemSlot();
			
			lItemSlot.actItem.transform.position = middlePoint + new Vector3(0, -30, 0);
			
			lItemSlot.pinHole.gameObject.SetActive(false);
			lItemSlot.actItem.gameObject.SetActive(false);
			
			newItem = lItemSlot.actItem;
			
			inventoryItems.Add(lItemSlot);
			SetSelectionOrder();
			
			int lbufi = GameStates.GetSharedGameDataInstance().GetItemData(gItem, ItemDataType.Got);
			GameStates.GetSharedGameDataInstance().UpdateItemData(gItem, ItemDataType.Got, lbufi + 1, Owner);
			GameStates.GetSharedGameDataInstance().SetItemInInventoryStatFor(gItem, true);
		}

		//Removing------------------
		public void RemoveEveryItem()
		{
			// Only queues the IDs; the slots are destroyed one by one as their pinhole animations
			// end.
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				AddItemsToDelete(inventoryItems[i].actItem.itemID);
			}
			
			if(toRemoveItemIDs != null)
			{
				RemoveItemsWithID();
			}
		}
		
		public void AddItemsToDelete(string gItemID)
		{
			if(toRemoveItemIDs != null)
			{
				toRemoveItemIDs.Add(gItemID);
			}
			else
			{
				toRemoveItemIDs = new List<string>();
				toRemoveItemIDs.Add(gItemID);
			}
		}
		
		/// <summary>
		/// For each queued ID the last matching slot is picked. A missing ID is logged, dropped
		/// from the queue with the index stepped back, and still reported as complete so waiting
		/// listeners are released.
		/// </summary>
		public void RemoveItemsWithID()
		{
			for(int i = 0; i < toRemoveItemIDs.Count; i++)
			{
				string tID = toRemoveItemIDs[i];
				
				ItemSlot lItemSlot = null;
				
				for(int x = 0; x < inventoryItems.Count; x++)
				{
					if(tID == inventoryItems[x].actItem.itemID)
					{
						lItemSlot = inventoryItems[x];
					}
				}
				
				if(lItemSlot == null)
				{
					Debug.LogError("CRIT ERROR! - Item with id was NOT in inventory: " + tID);
					toRemoveItemIDs.RemoveAt(i);
					i--;
					Event lDE = new Event("interfaceAnimComplete", true);
					DispatchEvent(lDE);
				}
				else
				{
					// The Spent counter and the in-inventory flag change immediately; the slot
					// itself stays until its pinhole animation ends.
					int lbufi = GameStates.GetSharedGameDataInstance().GetItemData(tID, ItemDataType.Spent);
					GameStates.GetSharedGameDataInstance().UpdateItemData(tID, ItemDataType.Spent, lbufi + 1, Owner);
					GameStates.GetSharedGameDataInstance().SetItemInInventoryStatFor(tID, false);
					
					lItemSlot.pinHole.gameObject.SetActive(true);
					lItemSlot.pinHole.AddEventListener<DialogInterfaceEvent>("pinholeEnd", RemoveAnimReachedEnd);
					lItemSlot.pinHole.PlayTransDown(true);
				}
			}
		}
		
		/// <summary>
		/// Each finished pinhole removes the last queued ID and destroys the last slot holding that
		/// ID; clearing the UI selection and disabling the Selectable keeps navigation off the
		/// destroyed slot.
		/// </summary>
		public void RemoveAnimReachedEnd(DialogInterfaceEvent gEvent)
		{
			gEvent.target.RemoveListener<DialogInterfaceEvent>("pinholeEnd", RemoveAnimReachedEnd);
			
			string bufID = toRemoveItemIDs[toRemoveItemIDs.Count - 1];
			
			for(int i = this.inventoryItems.Count - 1; i >= 0; i--)
			{
				ItemSlot lItemSlot = inventoryItems[i];
				
				if(bufID == lItemSlot.actItem.itemID)
				{
					inventoryItems.Remove(lItemSlot);
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
					lItemSlot.GetComponent<Selectable>().enabled = false;
					
					DOTween.Kill(lItemSlot.actItem.GetComponent<Image>());
					DOTween.Kill(lItemSlot.actItem.GetComponent<RectTransform>());
					DOTween.Kill(lItemSlot.GetComponent<RectTransform>());
					
					GameObject.Destroy(lItemSlot.gameObject);
					SetSelectionOrder();
					break;
				}
			}
			
			toRemoveItemIDs.RemoveAt(toRemoveItemIDs.Count - 1);
			
			// Slots are re-laid out only once the queue is empty, so the gaps close in one pass.
			if(toRemoveItemIDs.Count <= 0)
			{
				RearrangeItemGraphics();
			}
			
			if(!Combining)
			{
				Event lDE = new Event("interfaceAnimComplete", true);
				DispatchEvent(lDE);
			}
		}		

		//Touch---------------------
		public void ItemSelected(ItemEvent gEvent)
		{
			Debug.LogError("to be implemented");
		}

		//Combine-------------------
		public void CheckItemCombination() 
		{
			Debug.LogError("to be implemented");
		}

		//Timeset Functions----
		public void StartOwnTimer(float gSeconds) 
		{
			Debug.LogError("to be implemented");
		}
		
		public void StopOwnTimer()
		{
			Debug.LogError("to be implemented");
		}
		
		public void OnEnterFrameForTimer(EnterFrameEvent gEvent) 
		{
			Debug.LogError("to be implemented");
		}
		//----

		//Arrangement---------------
		public void RearrangeItemGraphics() 
		{
			// Target x for index i is 42 + i * 120; after slot 0 is removed, the slot that sat at
			// 162 is now index 0 and is tweened to 42. Only slots whose x differs from the target
			// are tweened.
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				ItemSlot lSlot = inventoryItems[i];
				if(lSlot.x != slotXStart + (i * slotXInc))
				{
					MoveItemSlot(lSlot, slotXStart + (i * slotXInc));
				}
			}
			
			if(SeldevexContainer.GetTheSeldevex().IsControllerVersion)
			{
				SetSelectionOrder();			
			}
		}

		public int GetItemCountForID(int gItemID)
		{
			int number = 0;
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				ItemSlot lSlot = inventoryItems[i];
				
				// Item IDs are compared as "IT_" plus the number, so 7 matches "IT_7" and each
				// slot holding it counts once.
				if(lSlot.actItem.itemID == "IT_" + gItemID)
				{
					number ++;
				}
			}
			
			return number;
		}
		
		public void MoveItemSlot(ItemSlot gItemSlot, int gX)
		{
			// Every slot move fires its own callback, so with several moves the fade and the
			// Combining reset run once per slot.
			gItemSlot.GetComponent<RectTransform>().DOAnchorPosX(gX, 0.6f).SetEase(Ease.InOutSine).OnComplete(MoveItemSlotReachedEnd);
		}
		
		public void MoveItemSlotReachedEnd()
		{
			darkenLayer.DOFade(0f, 0.3f);	
			Combining = false;
		}
		
		#region controller selection
		public void SelectFirstItem()
		{
			// Delayed by 0.01 s so the selection happens after the current frame's UI changes.
			Invoke("SelectFirstItemInvoked", 0.01f);
		}
		
		private void SelectFirstItemInvoked()
		{
			if(inventoryItems.Count > 0)
			{
				inventoryItems[0].GetComponent<Selectable>().Select();
			}
		}
		
		/// <summary>
		/// Only active Selectables take part. With items A, B, C: A goes left to C and right to B,
		/// B goes to A and C, C goes to B and right back to A. Two items point at each other both
		/// ways; one item gets no navigation; none changes nothing.
		/// </summary>
		public void SetSelectionOrder()
		{
			List<Selectable> items = new List<Selectable>();
			
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				if(inventoryItems[i].GetComponent<Selectable>().IsActive())
				{
					items.Add(inventoryItems[i].GetComponent<Selectable>());
				}
			}
			
			// Covers the inner items only; the first and last are wired below with wrap-around.
			for(int i = 1; i < items.Count - 1; i++)
			{
				Navigation bufNav 	= new Navigation();
				bufNav.mode 		= Navigation.Mode.Explicit;
				bufNav.selectOnRight 	= items[i + 1]; 
				bufNav.selectOnLeft 	= items[(i - 1)]; 
				items[i].navigation = bufNav;
			}
			
			if(items.Count >= 2)
			{
				Navigation bufNav 	= new Navigation();
				bufNav.mode 		= Navigation.Mode.Explicit;
				bufNav.selectOnRight 	= items[1]; 
				bufNav.selectOnLeft 	= items[items.Count - 1]; 
				
				items[0].navigation = bufNav;
				
				Navigation bufNav2 	= new Navigation();
				bufNav2.mode 		= Navigation.Mode.Explicit;
				bufNav2.selectOnRight 	= items[0]; 
				bufNav2.selectOnLeft 	= items[(items.Count - 2)]; 
				
				items[items.Count - 1].navigation = bufNav2;
				
			}
			
			if(items.Count == 1)
			{
				Navigation bufNav = new Navigation();
				bufNav.mode = Navigation.Mode.None;
				
				items[0].navigation = bufNav;
			}
			
			if(GameContainer.GetGC().ActInterface != null)
			{
				
				// Auto-selection of the first item is skipped while item combining is active, so
				// the player's current choice is kept.
				if(GameContainer.GetGC().ActInterface.inventoryIsUp && !ItemCombineMode)
				{
					if(SeldevexContainer.GetTheSeldevex().IsControllerVersion)
					{
						Invoke("SelectFirstItemInvoked", 0.01f);
					}
				}
			}
		}
		
		/// <summary>
		/// Waits a frame so slot activity states are up to date, then selects a neighbour of the
		/// last inactive slot: the other one when there are two, the one before when it is last,
		/// otherwise the one after. With one item, combining ends and that item is selected.
		/// </summary>
		public IEnumerator SelectNextForCombinig()
		{
			yield return new WaitForEndOfFrame();
			
			SetSelectionOrder();
			
			List<Selectable> selectableItem = new List<Selectable>();
			int slotPos = -1;
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				if(inventoryItems[i].GetComponent<Selectable>().IsActive())
				{
					selectableItem.Add(inventoryItems[i].GetComponent<Selectable>());
				}else{
					slotPos = i;
				}
			}
			if(slotPos == -1)
			{
				Debug.LogError("No item found for combinig");
			} else if(inventoryItems.Count == 1)
			{
				ItemCombineMode = false;
				inventoryItems[0].GetComponent<Selectable>().Select();
			} else if(inventoryItems.Count < 3)
			{
				if(slotPos == 0){
					inventoryItems[1].GetComponent<Selectable>().Select();
				} else {
					inventoryItems[0].GetComponent<Selectable>().Select();
				}
			} else if(slotPos == inventoryItems.Count - 1)
			{
				inventoryItems[inventoryItems.Count - 2].GetComponent<Selectable>().Select();
			} else {
				inventoryItems[slotPos + 1].GetComponent<Selectable>().Select();
			}
		}
		#endregion
		
		/// <summary>
		/// Resets every slot, clears all three combine flags and rebuilds navigation, which may
		/// reselect the first item.
		/// </summary>
		public void ResetContainer()
		{
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				inventoryItems[i].Reset();
			}
			ItemCombineMode = false;
			IACombineMode = false;
			CombinigOnScene = false;
			SetSelectionOrder();
			GameContainer.GetGC().ActInterface.DeselectAll();
		}

		public void DeselectAllItems()
		{
			for(int i = 0; i < inventoryItems.Count; i++)
			{
				inventoryItems[i].Reset();
			}
			GameContainer.GetGC().ActInterface.DeselectAll();
		}

		public void StartHotspotCombination(Rewired.InputActionEventData e)
		{
			StartHotspotCombination(null);
		}

		/// <summary>
		/// Builds the list of nearby hotspots without exits; with none left it returns before
		/// pushing any input map, so nothing needs popping.
		/// </summary>
		public void StartHotspotCombination(Event e)
		{
			hotspots = GameContainer.GetGC().ActLS.actInterfaceManager.InterfaceExtension.GetNearbyHotspots(GameContainer.GetGC().ActLS.actInterfaceManager.hotSpotArray);

			if(hotspots == null || hotspots.Count == 0)
			{
				return;
			}

			// remove exit hotspots from list:
			for(int i = hotspots.Count - 1; i > -1; i--)
			{
				if(hotspots[i].highlightID == HotspotType.EXIT)
				{
					hotspots.RemoveAt(i);
				}	
			}

			if(hotspots.Count == 0)
			{
				return;
			}

			stack = RewiredStack.GetStack();
			// The pushed map is popped by EndHotspotCombination, or by EndCombination when the
			// current element contains "ItemCombineInScreen".
			stack.Push(InputMaps.COMBINE_SCREEN_CONTROLS);

			GameContainer.GetGC().ActLS.actInterfaceManager.HideLowerInterfaceForHotspots();
			
			// The plus icon is loaded once from Resources and reused on later combinations.
			if(plusSign == null)
			{
				GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Interface/plusIcon"), Vector3.zero, Quaternion.identity);
				go.transform.SetParent(GameContainer.GetGC().ActLS.actInterfaceManager.SceneCanvas.transform);
				plusSign = go.GetComponent<RectTransform>();
			}
			
			// set plus sign position
			plusSign.anchoredPosition = GameContainer.GetGC().ActLS.actInterfaceManager.SceneCanvas.transform.InverseTransformPoint(itemA.transform.position);

			plusSign.gameObject.SetActive(true);
			
			plusSign.DOAnchorPos(hotspots[0].poi, 0.2f).OnComplete(OnStartScreenCombination);
			
			CombinigOnScene	= true;
			IACombineMode	= true;
		}

		public void EndHotspotCombination(Rewired.InputActionEventData e)
		{
			EndHotspotCombination();
		}

		/// <summary>
		/// The map is popped only when screen combining is active, which pairs it with the push in
		/// StartHotspotCombination; the flags and tag bubble are cleared in any case.
		/// </summary>
		public void EndHotspotCombination()
		{
			if(CombinigOnScene)
			{
				stack.Pop();
				GameContainer.GetGC().ActLS.actInterfaceManager.ShowLowerInterfaceForHotspots();

				if(plusSign != null)
				{
					plusSign.gameObject.SetActive(false);
				}
				
				StartCoroutine(SelectNextForCombinig());
			}
			
			GameContainer.GetGC().ActLS.actInterfaceManager.RemoveActTagBubble();
			CombinigOnScene = false;
			IACombineMode = false;
		}
		
		public void EndItemCombination()
		{
			// Pops only when item combining is on and more than one item exists.
			if(ItemCombineMode && GameContainer.GetGC().ActInterface.actItemCont.inventoryItems.Count > 1)
			{
				stack = RewiredStack.GetStack();
				stack.Pop();
					
				GameContainer.GetGC().ActInterface.EnableFluteNoseButton(true);
			}
		}

		public void EndItemCombination(Rewired.InputActionEventData e)
		{
			EndItemCombination();

			ResetContainer();
		}

		/// <summary>
		/// Each pop happens only when the top stack element holds the named map, so unrelated maps
		/// are left alone; the screen map is checked before the inventory map.
		/// </summary>
		public void EndCombination()
		{
			stack = RewiredStack.GetStack();
			
			// check if control set has been pushed and pop them.
			if(stack.HasElements() && stack.GetCurrentElement().ContainsMap("ItemCombineInScreen"))
			{
				stack.Pop();
				GameContainer.GetGC().ActLS.actInterfaceManager.ShowLowerInterfaceForHotspots();
				
			}
			
			// check if control set has been pushed and pop them.
			if(stack.HasElements() && stack.GetCurrentElement().ContainsMap("ItemCombineInInventory"))
			{
				stack.Pop();
			}

			for(int i = 0; i < inventoryItems.Count; i++)
			{
				inventoryItems[i].Reset();
			}

			ItemCombineMode = false;
			IACombineMode = false;
			CombinigOnScene = false;
			GameContainer.GetGC().ActInterface.DeselectAll();

			if(plusSign != null)
			{					
				plusSign.gameObject.SetActive(false);		
				// Stops a running plus-sign tween so its callback cannot show a tag bubble after
				// combining ended.
				plusSign.DOKill();
			}
		}	

		#region plus sign selection
		/// <summary>
		/// Steps to the next hotspot with wrap-around: with three hotspots, index 2 becomes 3 and
		/// then 0. Needs hotspots to be set by StartHotspotCombination.
		/// </summary>
		private void SelectNextHotSpot(Rewired.InputActionEventData e)
		{	
			if(hotspots.Count == 0)
			{
				return;
			}

			selectedHotspot ++;

			selectedHotspot = selectedHotspot > hotspots.Count - 1 ? 0 : selectedHotspot;

			plusSign.DOAnchorPos(hotspots[selectedHotspot].poi, 0.2f).OnComplete(OnReachTarget);

			StartCoroutine(SelectPlusSign());
		}
		
		/// <summary>
		/// Steps back with wrap-around: index 0 becomes -1 and then Count - 1. This tween takes 0.3
		/// s, the forward one 0.2 s.
		/// </summary>
		private void SelectPrevHotSpot(Rewired.InputActionEventData e)
		{
			if(hotspots.Count == 0)
			{
				return;
			}

			selectedHotspot --;

			selectedHotspot = selectedHotspot < 0 ? hotspots.Count - 1 : selectedHotspot;

			plusSign.DOAnchorPos(hotspots[selectedHotspot].poi, 0.3f).OnComplete(OnReachTarget);
			
			StartCoroutine(SelectPlusSign());
		}

		/// <summary>
		/// Runs only on the controller version; the bubble is placed at the plus sign's arrival
		/// point and the UI selection moves to the sign.
		/// </summary>
		public void OnStartScreenCombination()
		{
			if(!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
			{
				return;
			}
			GameContainer.GetGC().ActLS.actInterfaceManager.RemoveActTagBubble();
			GameContainer.GetGC().ActLS.actInterfaceManager.ShowTagBubbleAtGivenHotspot(plusSign.transform.position);

			selectedHotspot = 0;

			StartCoroutine(SelectPlusSign());
		}
		
		public void OnReachTarget()
		{
			GameContainer.GetGC().ActLS.actInterfaceManager.RemoveActTagBubble();
			GameContainer.GetGC().ActLS.actInterfaceManager.ShowTagBubbleAtGivenHotspot(plusSign.transform.position);
		}
		
		/// <summary>
		/// Waits until the end of the frame before selecting, so the selection is applied after
		/// other UI changes made this frame.
		/// </summary>
		IEnumerator SelectPlusSign()
		{
			yield return new WaitForEndOfFrame();
			
			plusSign.GetComponent<Selectable>().Select();
		}
		#endregion

		#region input event handler
		/// <summary>
		/// The first press sets the flag and schedules the move 0.2 s later; presses in between are
		/// ignored until OnSelectLeftItem clears the flag.
		/// </summary>
		public void OnLeftItemSelected(Rewired.InputActionEventData e)
		{
			if(!selectLeft)
			{
				selectLeft = true;	
				Invoke("OnSelectLeftItem", 0.2f);
			}
		}

		public void OnRightItemSelected(Rewired.InputActionEventData e)
		{
			if(!selectRight)
			{
				selectRight = true;
				Invoke("OnSelectRightItem", 0.2f);
			}
		}

		/// <summary>
		/// Ignored while screen combining already runs, so the hotspot list and input map are not
		/// set up twice.
		/// </summary>
		public void OnScreenCombineSelected(Rewired.InputActionEventData e)
		{
			if(!CombinigOnScene)
			{				
				Invoke("OnScreenCombine", 0.2f);
			}
		}
		
		/// <summary>
		/// Follows the navigation built by SetSelectionOrder; a disabled target, such as a slot
		/// being removed, is not selected. The flag is cleared even when nothing is selected.
		/// </summary>
		private void OnSelectLeftItem()
		{
			// Find the only currently selected UI item
			GameObject selectedObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			if(selectedObject != null)
			{
				Selectable select = selectedObject.GetComponent<Selectable>();
				Selectable current = null;
				
				current = select.FindSelectableOnLeft();
				if(current != null && current.enabled)
				{
					current.Select(); // Select the Ui item to the left
				}
			}
			selectLeft = false;
		}
		
		private void OnSelectRightItem()
		{
			// Find the only currently selected UI item
			GameObject selectedObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
			if(selectedObject != null)
			{
				Selectable select = selectedObject.GetComponent<Selectable>();
				Selectable current = null;
				
				current = select.FindSelectableOnRight();
				if(current != null && current.enabled)
				{
					current.Select(); // Select the Ui item to the right
				}
			}
			selectRight = false;
		}
		
		private void OnScreenCombine()
		{
			StartHotspotCombination(null);
		}
		
		#endregion

		#region mouse event handler
		public void OnPointerExit()
		{
			GameContainer.GetGC().ActLS.actInterfaceManager.HideLowerInterface();
		}
		#endregion
	}
}
