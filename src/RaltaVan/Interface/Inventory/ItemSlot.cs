/*
 * One inventory slot: it shows an item on a randomly tiled background, shows its description tag
 * on hover or focus, and opens its context menu on release. SetItemSlot must run first, after
 * actItem is assigned, because it fills the cached game container, input stack, RectTransform and
 * tile images that every other method uses. Mouse drag-and-drop and controller focus with the
 * action buttons both reach the same combination step. The two slots' item IDs form a key "A-B",
 * and a matching item script runs; otherwise the first slot falls back to its context menu. Slots
 * share state through the item container's dragging, combine-mode, itemA and itemB fields.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Events;
using RaltaVan.Interface;
using RaltaVan.Sound;
using System;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace RaltaVan.Interface.Inventory
{
    public class ItemSlot : SeldevexSprite, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// Tint palette: SLOT_COLOR at rest, SLOT_HIGHLIGHT_COLOR while highlighted, and
        /// SLOT_ACTIVATED_COLOR after SetForCombination picks this slot.
        /// </summary>
        public static Color SLOT_DEACTIVATED_COLOR = new Color(0.203f, 0.18f, 0.168f);
        public static Color SLOT_COLOR = new Color(0.305f, 0.274f, 0.239f);
        public static Color SLOT_HIGHLIGHT_COLOR = new Color(0.415f, 0.38f, 0.321f);
        public static Color SLOT_ACTIVATED_COLOR = new Color(0.803f, 0.721f, 0.572f);

        public const float ITEM_SCALE = 1.0f;

        /// <summary>
        /// Event type dispatched when the fade tween in ShowAppearAnimation completes.
        /// </summary>
        public const string EVENT_TYPE_ITEM_ANIM_FIN = "itemMovedToSlotFinished";

        /// <summary>
        /// Background plus the four edge tiles, in that order. Index 0 is bgSprite, which BuildBG
        /// handles apart from the edges.
        /// </summary>
        Image[] composeObjects;

        [SerializeField]
        Image topSprite;
        [SerializeField]
        Image LeftSprite;
        [SerializeField]
        Image RightSprite;
        [SerializeField]
        Image BottomSprite;

        [SerializeField]
        Image bgSprite;

        [SerializeField]
        GameObject plus;

        /// <summary>
        /// Created per slot in SetItemSlot. ButtonUp and OnAction hand it to the interface manager
        /// as the active menu.
        /// </summary>
        public TouchInterface.ContextMenu contextMenu;

        [SerializeField]
        GameObject contextMenuGO;


        [HideInInspector]
        public Item actItem;

        int actDevice;

        [HideInInspector]
        public Vector2 actMiddlePoint;

        [SerializeField]
        public TagBubble actTag;

        /// <summary>
        /// Guards HighlightGraphic and TurnOffHighlightGraphic, so repeated calls neither recolour
        /// the tiles nor toggle the tag again.
        /// </summary>
        public bool highlighted = false;

        public InterfaceElementTransAnim pinHole;

        int tileWidth, rightTileStartX;

        /// <summary>
        /// True from OnBeginDrag until OnEndDrag or OnDrop, so ButtonEnter does not highlight while
        /// an item is being dragged.
        /// </summary>
        bool dragged;

        RectTransform rectT;

        GameContainer GC;

        /// <summary>
        /// Rewired input-map stack. SetForCombination pushes the combine controls onto it.
        /// </summary>
        RewiredExtension.RewiredStack stack;

        /// <summary>
        /// Requires actItem. When it is null, this only logs an error and initialises nothing, and
        /// the later handlers depend on the fields set here.
        /// </summary>
        public void SetItemSlot()
        {
            if (actItem != null)
            {
                stack = RewiredExtension.RewiredStack.GetStack();

                GC = RaltaVan.GameContainer.GetGC();

                rectT = GetComponent<RectTransform>();


                // The highlight loops and BuildBG address tiles by index, with bgSprite at 0.
                composeObjects = new Image[] { bgSprite, topSprite, LeftSprite, RightSprite, BottomSprite };

                // Must come after rectT is assigned, because BuildBG reads the anchored position.
                BuildBG();

                actDevice = SeldevexContainer.GetTheSeldevex().actDevice;

                // Re-initialises the item from its own ID before its description is read for the
                // tag and the menu.
                actItem.SetItem(actItem.itemID);

                actTag.SetTagBubble(actItem.GetItemDesc());
                actTag.gameObject.SetActive(false);

				// Created inactive as a child of this slot. The (50,-50) anchored offset set here
				// is replaced at the end of this method by the centre of the slot rect.
				GameObject ax= Instantiate(contextMenuGO,Vector3.zero,Quaternion.identity);
				ax.transform.SetParent(transform);
				ax.GetComponent<RectTransform>().anchoredPosition =new Vector2(50,-50);
				ax.transform.localScale = Vector3.one;
				ax.SetActive(false);

                contextMenu = ax.GetComponent<TouchInterface.ContextMenu>();
                contextMenu.SetContextMenu(actItem.GetItemDesc(), actItem.itemID, Feedback.USE_FEEDBACK);
                contextMenu.isInventoryCM = true;
                // Being the last sibling makes the menu draw above the slot's other children.
                contextMenu.GetComponent<RectTransform>().SetAsLastSibling();
                contextMenu.GetComponent<RectTransform>().localPosition = rectT.rect.center;
            }
            else
            {
                Debug.LogError("Impossible to set an ItemSlot with an empty item");
            }
        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so this picks one of seven tile sets (1
        /// to 7). For example, selectBG 3 with i 2 loads "Slot_Square_03_2". The loop starts at 1,
        /// so only the four edge tiles get textures and native size; bgSprite keeps its sprite and
        /// is only recoloured.
        /// </summary>
        public Vector2 BuildBG()
        {
            int selectBG = UnityEngine.Random.Range(1, 8);

            for(int i = 1; i < composeObjects.Length; i++)
            {
                composeObjects[i].sprite = InterfaceGlobalData.GetSharedGameDataInstance().GetInterfaceTexture("Slot_Square_0" + selectBG + "_" + i);

                composeObjects[i].SetNativeSize();

                composeObjects[i].color = SLOT_COLOR;
            }
            bgSprite.color = SLOT_COLOR;

            // The slot's anchored position is cached and returned as its middle point.
            actMiddlePoint = rectT.anchoredPosition;
            return actMiddlePoint;
        }

        /// <summary>
        /// Starts the item 100 units above the slot and moves it to the centre over 0.7 s while it
        /// fades in. DOFade(...).From() tweens from alpha 0 up to the current alpha. Only the fade
        /// carries the completion callback; both tweens last the same time.
        /// </summary>
        public void ShowAppearAnimation()
        {
            actItem.rectT.anchoredPosition = new Vector2(0, 100);
            actItem.GetComponent<Image>().DOFade(0.0f, 0.7f).From().SetEase(Ease.OutSine).OnComplete(OnMoveReachedEnd);
            // The true argument snaps the tween to whole units.
            actItem.rectT.DOAnchorPos(Vector2.zero, 0.7f, true);

        }

        public void OnMoveReachedEnd()
        {
           
            // Non-bubbling event with no payload, telling listeners on this slot that the item has
            // landed.
            RaltaVan.Events.Event e = new RaltaVan.Events.Event(EVENT_TYPE_ITEM_ANIM_FIN, false, null);
            DispatchEvent(e);
        }

        /// <summary>
        /// Pressed feedback: the background shrinks to 90%, and the slot becomes the last sibling
        /// so it draws above its neighbours.
        /// </summary>
        public void ButtonDown()
        {
            bgSprite.GetComponent<RectTransform>().localScale = Vector2.one * 0.9f;
            rectT.SetAsLastSibling();
        }

        /// <summary>
        /// Restores the background scale. The context menu opens only when no drag is running and
        /// item-combine mode is off. Any open menu is removed first, so only one is active. OnDrop
        /// and OnAction also call this on itemA to reopen its menu after a failed combination.
        /// </summary>
        public void ButtonUp()
        {
            bgSprite.GetComponent<RectTransform>().localScale = Vector2.one;

            if ((GC.ActInterface.actItemCont.dragging == false) && !GC.ActInterface.actItemCont.ItemCombineMode)
            {
                GC.ActLS.actInterfaceManager.RemoveActCM();
                GC.ActLS.actInterfaceManager.actCM = contextMenu;
                GC.ActInterface.actItemCont.AddNewCMForGivenIA(this);
            }
            HideTag();
        }

        /// <summary>
        /// Hover highlights only while this slot's menu is closed and the slot is not being
        /// dragged.
        /// </summary>
        public void ButtonEnter()
        {
            if ((contextMenu.gameObject.activeSelf == false) && !dragged)
            {
                HighlightGraphic();
                ShowTag();
            }
        }

        public void ButtonExit()
        {
            TurnOffHighlightGraphic();
            HideTag();
        }

        /// <summary>
        /// Mouse drag start, ignored on controller builds and in sequence mode. It makes this slot
        /// itemA in the shared container, closes any context menu, and starts the manager's
        /// GlowCheck coroutine by name; OnEndDrag stops it by the same name.
        /// </summary>
        public void OnBeginDrag()
        {
            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion || SeldevexContainer.GetTheSeldevex().SeqModeON)
            {
                return;
            }

            GameContainer.GetGC().ActLS.actInterfaceManager.touching = true;

            HighlightGraphic();
            GC.ActInterface.actItemCont.dragging = true;
            GC.ActInterface.actItemCont.itemA = this;
            HideTag();
            rectT.SetAsLastSibling();

            GC.ActLS.actInterfaceManager.RemoveActCM();

            GC.ActLS.actInterfaceManager.StartCoroutine("GlowCheck");
            GC.ActLS.actInterfaceManager.DeactivateLowerInterfaceHider();

            SoundManager.GetSharedSoundManager().PlaySoundEffectWithFileName("Interface/UI_REMOVE_ITEM");
            dragged = true;
        }

        /// <summary>
        /// Keeps the item under the cursor by converting the mouse position to world space with the
        /// main camera. Setting z to 0 keeps the item on the canvas plane.
        /// </summary>
        public void OnDrag()
        {
            Vector3 newStartPosOnCanvas = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(0, 0, 0));
			newStartPosOnCanvas.z = 0;
            actItem.transform.position = newStartPosOnCanvas;
        }

        /// <summary>
        /// Drag end: returns the item to the slot centre and undoes OnBeginDrag's flags and
        /// coroutine. itemA is left as it was set.
        /// </summary>
        public void OnEndDrag()
        {
            GC.ActInterface.actItemCont.dragging = false;
            actItem.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            GC.ActLS.actInterfaceManager.StopCoroutine("GlowCheck");
            GC.ActLS.actInterfaceManager.RemoveAllHotspots();

            SoundManager.GetSharedSoundManager().PlaySoundEffectWithFileName("Interface/UI_ADD_ITEM");
            dragged = false;

            if (SeldevexContainer.GetTheSeldevex().IsMobile)
            {
                GC.ActLS.actInterfaceManager.ActivateLowerInterfaceHider();
            }

        }

        /// <summary>
        /// Runs on the slot the item is dropped onto, which becomes itemB; itemA is the dragged
        /// slot. On desktop the inventory is closed, and on mobile the lower interface hider comes
        /// back.
        /// </summary>
        public void OnDrop()
        {
            dragged = false;

            ItemSlot iA = GC.ActInterface.actItemCont.itemA;
            ItemSlot iB = this;

            GC.ActInterface.actItemCont.itemB = iB;

            if (SeldevexContainer.GetTheSeldevex().IsMobile)
            {
                GC.ActLS.actInterfaceManager.ActivateLowerInterfaceHider();
            }
            else
            {
                GC.ActInterface.HideInterfaceWithID(InterfaceType.INVENTORY);
            }
            GameContainer.GetGC().ActLS.actInterfaceManager.touching = false;

            if ((iA != null) && (iB != null))
            {
                // The IDs are joined in drag order, so itemA "key" dropped on itemB "door" gives
                // "key-door", while the reverse drop gives a different key.
                string key = iA.actItem.itemID + "-" + iB.actItem.itemID;

                // Dropping a slot onto itself never combines, even if a key made of the same ID
                // twice exists.
                if ((iA != iB) && (SeldevexObject.GameObjectDataContainer.GetSharedDataInstance().CheckItemScriptWithScriptID(key)))
                {

                    // Set before the script runs. OnAction ignores input while this flag is true.
                    GC.ActInterface.InventoryBusy = true;
                    SeldevexObject.GameObjectDataContainer.GetSharedDataInstance().HandleItemScriptWithScriptID(key);

                    iA.TurnOffHighlightGraphic();

                    iB.TurnOffHighlightGraphic();
                }

                else
                {
                    // No matching script: itemA loses its highlight, every other slot is
                    // un-highlighted, and ButtonUp reopens itemA's context menu if no drag or
                    // item-combine mode is active.
                    iA.TurnOffHighlightGraphic();

                    GC.ActInterface.actItemCont.TurnOffHighlightsAtAllItemsExceptFor(iA);

                    iA.ButtonUp();
                }

            }
        }


        /// <summary>
        /// Colours every tile, including the background, and shows the tag. The flag turns repeat
        /// calls into no-ops.
        /// </summary>
        public void HighlightGraphic()
        {

            if (highlighted == false)
            {
                for (int i = 0; i < composeObjects.Length; i++)
                {
                    composeObjects[i].color = SLOT_HIGHLIGHT_COLOR;
                }
                ShowTag();
                highlighted = true;
            }
        }

        public void ShowTag()
        {
            actTag.gameObject.SetActive(true);
        }

        public void TurnOffHighlightGraphic()
        {
            if (highlighted == true)
            {
                for (int i = 0; i < composeObjects.Length; i++)
                {
                    composeObjects[i].color = SLOT_COLOR;
                }
                HideTag();
                highlighted = false;
            }
        }

        public void HideTag()
        {
            actTag.gameObject.SetActive(false);
        }

        /// <summary>
        /// Controller focus. Outside sequence mode, the slot scales down, listens for the two
        /// action buttons, and in either combine mode shows the plus marker. In hotspot combine
        /// mode, but not item-combine mode, focusing a slot makes it itemA. If the inventory is not
        /// up, OnDeselect drops the focus at once, which also removes the delegates.
        /// </summary>
        public void OnSelect(BaseEventData eventData)
        {
            if (!GC.ActLS.ActScriptHandler.SeqModeOn)
            {
                rectT.SetAsLastSibling();
                bgSprite.GetComponent<RectTransform>().localScale = Vector2.one * 0.9f;
                // Each add is matched by a remove with the same arguments in OnDeselect, so
                // handlers do not pile up across focus changes.
                RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnAction, 0, Rewired.InputActionEventType.ButtonJustPressed, 17);
                RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnAction, 0, Rewired.InputActionEventType.ButtonJustPressed, 22);

                if (GC.ActInterface.actItemCont.IACombineMode || GC.ActInterface.actItemCont.ItemCombineMode)
                {
                    plus.SetActive(true);

                    //Seq-Seldevex change for combination mechanic
                    if (!GC.ActInterface.actItemCont.ItemCombineMode)
                    {
                        GC.ActInterface.actItemCont.itemA = this;
                    }
                }

                ButtonEnter();
            }

            if (!GC.ActInterface.inventoryIsUp)
            {
                OnDeselect(null);
            }

        }

        public void OnDeselect(BaseEventData eventData)
        {
            bgSprite.GetComponent<RectTransform>().localScale = Vector2.one;
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnAction, 0, Rewired.InputActionEventType.ButtonJustPressed, 17);
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnAction, 0, Rewired.InputActionEventType.ButtonJustPressed, 22);

            // Uses Unity's object truth test, which is false for missing or destroyed objects,
            // before reading the combine modes.
            if (GC.ActInterface && GC.ActInterface.actItemCont)
            {
                if (GC.ActInterface.actItemCont.IACombineMode || GC.ActInterface.actItemCont.ItemCombineMode)
                {
                    plus.SetActive(false);
                }
            }

            ButtonExit();

        }

        /// <summary>
        /// Marks this slot as the chosen first item. It hides the plus, disables the Selectable so
        /// focus cannot return here, and applies the activated tint. With more than one item, it
        /// pushes the combine-item controls and lets the container's coroutine move focus to the
        /// next candidate. With one item there is nothing to pair it with, so it goes straight to
        /// hotspot combination.
        /// </summary>
        public void SetForCombination()
        {
            plus.SetActive(false);
            GetComponent<Selectable>().enabled = false;

            for (int i = 0; i < composeObjects.Length; i++)
            {
                composeObjects[i].color = SLOT_ACTIVATED_COLOR;
            }
            if (GC.ActInterface.actItemCont.inventoryItems.Count > 1)
            {
                stack.Push(RewiredExtension.InputMaps.COMBINE_ITEM_CONTROLS);
                StartCoroutine(GC.ActInterface.actItemCont.SelectNextForCombinig());

            }
            else
            {
                GC.ActInterface.actItemCont.StartHotspotCombination(new RaltaVan.Events.Event());
            }
        }

        /// <summary>
        /// Action-button handler while this slot is focused. During a drag, a busy inventory or a
        /// running combination, it only restores the scale and hides the tag. Hotspot combine mode
        /// applies the item to the active interactive area. Item-combine mode pairs itemA with this
        /// slot as OnDrop does, and it also restores the lower interface on success and plays a
        /// sound on failure.
        /// </summary>
        private void OnAction(Rewired.InputActionEventData e)
        {
            // Set by either combine branch, so the context-menu branch below is skipped after any
            // combination attempt.
            bool autoCombination = false;

            bgSprite.GetComponent<RectTransform>().localScale = Vector3.one;

            if ((GC.ActInterface.actItemCont.dragging == false) && (GC.ActInterface.InventoryBusy == false) && (!GC.ActInterface.actItemCont.Combining))
            {
                if (GC.ActInterface.actItemCont.IACombineMode)
                {
                    autoCombination = true;
                    GC.ActLS.HandleInteractiveArea(GC.ActLS.actInterfaceManager.activeIA, actItem);

                }
                if (GC.ActInterface.actItemCont.ItemCombineMode)
                {
                    ItemSlot iA = GC.ActInterface.actItemCont.itemA;
                    ItemSlot iB = this;
                    GC.ActInterface.actItemCont.itemB = iB;

                    if ((iA != null) && (iB != null))
                    {
                        autoCombination = true;
                        string key = iA.actItem.itemID + "-" + iB.actItem.itemID;

                        if ((iA != iB) && (SeldevexObject.GameObjectDataContainer.GetSharedDataInstance().CheckItemScriptWithScriptID(iA.actItem.itemID + "-" + iB.actItem.itemID)))
                        {

                            SeldevexObject.GameObjectDataContainer.GetSharedDataInstance().HandleItemScriptWithScriptID(key);

                            iA.TurnOffHighlightGraphic();

                            iB.TurnOffHighlightGraphic();
                            GC.ActLS.actInterfaceManager.ShowLowerInterface();
                        }

                        else
                        {
                            iA.TurnOffHighlightGraphic();

                            GC.ActInterface.actItemCont.TurnOffHighlightsAtAllItemsExceptFor(iA);

                            iA.ButtonUp();

                            SoundManager.GetSharedSoundManager().PlaySoundEffectWithFileName("Interface/UI_ADD_ITEM");
                        }
                    }
                }
                // Plain selection, with no combine mode and sequence mode off, opens this slot's
                // context menu in place of any active one.
                if ((GC.ActInterface.actItemCont.ItemCombineMode == false) && (GC.ActInterface.actItemCont.IACombineMode == false) && (GC.ActInterface.actItemCont.Combining == false) && (GC.ActInterface.InventoryBusy == false) && (autoCombination == false) && !SeldevexContainer.GetTheSeldevex().SeqModeON)
                {

                    GC.ActLS.actInterfaceManager.RemoveActCM();
                    GC.ActLS.actInterfaceManager.actCM = contextMenu;

                    GC.ActInterface.actItemCont.AddNewCMForGivenIA(this);
                }
            }

            HideTag();


        }

        /// <summary>
        /// Returns the slot to its idle look: normal tint on every tile, item re-centred, plus and
        /// tag hidden, and the Selectable re-enabled, which undoes SetForCombination and any drag
        /// offset.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < composeObjects.Length; i++)
            {
                composeObjects[i].color = SLOT_COLOR;
            }

            actItem.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            plus.SetActive(false);
            
            HideTag();
            
            GetComponent<Selectable>().enabled = true;
        }
    }
}
