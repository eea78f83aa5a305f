/*
 * Builds the help screen for the current chapter from a Container of help data. In quest mode it
 * lists the chapter's quests; once a row sets HintMode and CurrentQuest and calls RefreshState, it
 * lists that quest's hints, with locked hints hidden until revealed one at a time. RefreshState is
 * the single rebuild path: it destroys every row in shownObjects and recreates them, and rows call
 * back into CheckObjectPosition to scroll. Input runs through a shared RewiredStack, with
 * QUESTS_CONTROLS pushed on Awake and HINTS_CONTROLS while hint mode is active.
 */
using Rewired;
using RewiredExtension;
using System;
using System.Collections;
using System.Collections.Generic;
#region
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RaltaVan.Interface;
using RaltaVan.Screen.Elements;
using RaltaVan.GameState;
using RaltaVan.HelpSystem;
using RaltaVan.Localization;
using Action = System.Action;
#endregion
namespace RaltaVan.Screen
{
    public class HelpSystemScreen : SeldevexSprite
    {
        public static string SCREEN_LOADED = "screenLoaded";

        private Container hintContainer;
        private Image scrollHider;
        [SerializeField]
        private UnityEngine.UI.Text screenTitleTF;
        [SerializeField]
        private UnityEngine.UI.Text chapterTitleTF;
        [SerializeField]
        private Image backButton;
        [SerializeField]
        private UnityEngine.UI.Text backTextField;
        [SerializeField]
        private RectTransform rowsContainer;
        [SerializeField]
        private GameObject exitButton;
        [SerializeField]
        private GameObject exitButtonController;

        bool scrolling = false;
        bool touchDown = false;

        [SerializeField]
        private GameObject hintPrefab;
        [SerializeField]
        private GameObject questPrefab;
        [SerializeField]
        private GameObject backRow;
        [SerializeField]
        private GameObject backRowController;
        [SerializeField]
        private GameObject backRowButton;
        [SerializeField]
        private GameObject unlockHint;
        [SerializeField]
        private GameObject unlockHintController;
        [SerializeField]
        private GameObject unlockHintButton;
        [SerializeField]
        private UnityEngine.UI.Text unlockHintText;

        [SerializeField]
        private Slider slider;

        [SerializeField]
        private ScrollRect scrollRect;

        private RectTransform scrollLayer;

        /// <summary>
        /// Rows currently built, in creation order; each RefreshState empties and refills it, and
        /// UpdateUI, ShowNextHint and Exit read it.
        /// </summary>
        List<HelpSystemScreenObject> shownObjects;

        /// <summary>
        /// Vertical gap of the rows' layout group. CheckObjectPosition leaves twice this gap above
        /// a row that it scrolls back to from above the top edge.
        /// </summary>
        private float spacing;
        
        /// <summary>
        /// Chooses the RefreshState branch: true with a non-null CurrentQuest lists hints, anything
        /// else lists quests. A quest row sets it and OnBackTriggered clears it.
        /// </summary>
        public bool HintMode;

        public Quest CurrentQuest;

        List<GeneralObject> availibleHints;

        RewiredStack stack;
        /// <summary>
        /// InitData runs before SubscribeInput, so the first RefreshState, reached through InitUI,
        /// sees a null stack. Only the quest-mode branch works without it.
        /// </summary>
        void Awake()
        {
            InitData();
            SubscribeInput();
        }

        private void InitData()
        {
            shownObjects = new List<HelpSystemScreenObject>();
            availibleHints = new List<GeneralObject>();

            spacing = rowsContainer.GetComponent<VerticalLayoutGroup>().spacing;
            // A stored value of "EMPTY" counts as no chapter and falls back to CH1, giving the
            // path "Data/HelpSystemData/HSData_CH1".
            string currentChapter = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("currentChapter");
            if (currentChapter == "EMPTY")
            {
                currentChapter = "CH1";
            }

            hintContainer = new Container("Data/HelpSystemData/HSData_" + currentChapter);

            InitUI();
        }

        /// <summary>
        /// Sets localized titles and fonts and builds the rows through RefreshState(false). It then
        /// labels the back and unlock controls before UpdateUI picks which variants are visible.
        /// </summary>
        public void InitUI()
        {
            var localizationHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;

            screenTitleTF.text = localizationHandler.GetLocalizedTextForMenu("helpsystem_title");
            chapterTitleTF.text = "»" + hintContainer.ChHeadline + "«";
            chapterTitleTF.font = localizationHandler.CurrentHintTitleFont;
            screenTitleTF.font = localizationHandler.CurrentHintTitleFont;

            // Russian titles use sizes 60 and 70 instead of 100.
            if (localizationHandler.CurrentLanguage == Language.RUSSIAN)
            {
                chapterTitleTF.fontSize = 60;
                screenTitleTF.fontSize = 70;
            }
            else
            {
                chapterTitleTF.fontSize = 100;
                screenTitleTF.fontSize = 100;
            }

            RefreshState(false);

            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                Symbology backBtnText = backRowController.GetComponentInChildren<Symbology>();
                if (backBtnText != null)
                {
                    backBtnText.SetText(localizationHandler.GetLocalizedTextForMenu("save_back"));
                    backBtnText.SetFont(localizationHandler.CurrentMenuFont);
                }

                Symbology unlockHintText = unlockHintController.GetComponentInChildren<Symbology>();
                if (unlockHintText != null)
                {
                    unlockHintText.SetText(localizationHandler.GetLocalizedTextForMenu("helpsystem_more"));
                    unlockHintText.SetFont(localizationHandler.CurrentMenuFont);
                }
            }
            else
            {
                var button = backRowButton.GetComponentInChildren<UnityEngine.UI.Text>(true);
                button.text = localizationHandler.GetLocalizedTextForMenu("save_back");
                button.font = localizationHandler.CurrentMenuFont;
            }

            // Here unlockHintText is the serialized Text field again, not the Symbology local
            // above, so its label and font are set in both versions.
            unlockHintText.text = localizationHandler.GetLocalizedTextForMenu("helpsystem_more");
            unlockHintText.font = localizationHandler.CurrentMenuFont;

            UpdateUI();


        }

        /// <summary>
        /// Shows the controller variant of each control pair when IsControllerVersion is true and
        /// the button variant otherwise.
        /// </summary>
        public void UpdateUI()
        {
            var controllerVersion = SeldevexContainer.GetTheSeldevex().IsControllerVersion;
            unlockHintController.SetActive(controllerVersion);
            unlockHintButton.SetActive(!controllerVersion);
            backRowController.SetActive(controllerVersion);
            backRowButton.SetActive(!controllerVersion);
            exitButtonController.SetActive(controllerVersion);

            // In quest mode the first row gets OnSelect directly, which registers its press
            // handler and scrolls it into view. This expects at least one row.
            if (!HintMode)
            {
                shownObjects[0].OnSelect(null);
            }
        }

        /// <summary>
        /// Pushes QUESTS_CONTROLS and binds actions 35, 36 and 37 on just-pressed to Exit,
        /// ShowNextHint and OnBackTriggered. UnsubscribeInput mirrors these calls with the same
        /// arguments.
        /// </summary>
        private void SubscribeInput()
        {
            stack = RewiredStack.GetStack();
            stack.Push(InputMaps.QUESTS_CONTROLS);
            RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, Exit, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 35);
            RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, ShowNextHint, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 36);
            RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnBackTriggered, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 37);
        }

        private void UnsubscribeInput()
        {
            // In hint mode HINTS_CONTROLS is on top and is popped before the QUESTS_CONTROLS
            // pushed in SubscribeInput.
            if (stack.GetCurrentElement() == InputMaps.HINTS_CONTROLS)
            {
                stack.Pop();
            }
            stack.Pop();
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, Exit, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 35);
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, ShowNextHint, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 36);
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnBackTriggered, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 37);
            stack = null;
        }

        /// <summary>
        /// Destroys every row, rebuilds the list for the current mode, then starts CheckForSlider.
        /// A justUnlocked of true puts the slider at 1, the bottom, so a new hint is in view; false
        /// puts it at 0, the top.
        /// </summary>
        public void RefreshState(bool justUnlocked)
        {
            if (unlockHint != null)
            {
                unlockHint.SetActive(false);
            }

            for (int i = 0; i < shownObjects.Count; i++)
            {
                var cur = shownObjects[i];
                if (cur != null)
                {
                    //mark it as not the selected one before destroy it! so the call for the event there
                    //will be removed!
                    if (cur.IsQuest())
                    {
                        cur.OnDeselect(null);
                    }

                    Destroy(cur.gameObject);
                }
            }

            if (shownObjects.Count > 0)
            {
                shownObjects.Clear();
            }

            if (availibleHints.Count > 0)
            {
                availibleHints.Clear();
            }
            // HintMode SUB-MENU
            if (HintMode && CurrentQuest != null)
            {
                //ok, we create subnodes for it
                if (exitButton != null)
                {
                    exitButton.SetActive(false);
                }
                
                // Without a stack the branch logs and returns with an empty list, before
                // CheckForSlider starts.
                if (stack == null)
                {
                    Debug.LogError("we called RefreshState BEFORE we have a stack!");
                    return;
                }
                // Pushed on every hint-mode rebuild, including each ShowNextHint; the stack ignores
                // a push of the map already on top, so it lies there once and OnBackTriggered pops it.
                stack.Push(InputMaps.HINTS_CONTROLS);

                availibleHints = hintContainer.GetHintsForQuest(CurrentQuest);

                for (int i = 0; i < availibleHints.Count; i++)
                {
                    GeneralObject currentChild = availibleHints[i];

                    //we only handle quests and hints
                    if(currentChild.Type == NodeType.Quest || currentChild.Type == NodeType.Hint)
                    {
                        GameObject go = Instantiate(hintPrefab);
                        go.transform.SetParent(rowsContainer.transform);
                        go.transform.localScale = Vector3.one;
                        HelpSystemScreenObject hsso = go.GetComponent<HelpSystemScreenObject>();
                        hsso.actHSObject = currentChild;
                        hsso.Screen = this;
                        hsso.Setup();
                        shownObjects.Add(hsso);
                        go.gameObject.transform.name = hsso.actHSObject.UID;

                        //and do not show locked hints!
                        if (currentChild.GetIsLocked())
                        {
                            // Locked hints still get a row, left inactive, so ShowNextHint can
                            // reveal them in list order.
                            go.gameObject.SetActive(false);
                        }

                        LayoutElement le = go.GetComponent<LayoutElement>();
                        // A hint row is at least as tall as its text: with a prefab minHeight of
                        // 80 and a preferredHeight of 120 it becomes 120.
                        le.minHeight = System.Math.Max(le.minHeight, hsso.tf.preferredHeight);
                    }
                    
                }

                
                
                backRow.gameObject.SetActive(true);

                //achivement specific call to count hints
                HandleAchievementTippCount();

                // The first hint is always shown even if its data is still locked. This expects
                // the quest to yield at least one quest or hint node.
                HelpSystemScreenObject firstHSSO = shownObjects[0];
                if (!firstHSSO.gameObject.activeSelf)
                {
                    firstHSSO.gameObject.SetActive(true);
                }

                // Stops at the first hidden row. If any hint is still hidden, the unlock row is
                // shown and placed after the hints, ahead of the back row moved last below.
                bool allUnlocked = false;
                for (int i = 0; i < shownObjects.Count; i++)
                {
                    var current = shownObjects[i];
                    if (!current.gameObject.activeSelf && !allUnlocked)
                    {
                        unlockHint.SetActive(true);
                        unlockHint.transform.SetAsLastSibling();
                        allUnlocked = true;
                        break;
                    }
                }
                backRow.transform.SetAsLastSibling();
                backRow.gameObject.SetActive(true);
            }
            // QUEST (MAIN-MENU) MODE
            else
            {
                // Rows are built for every available quest, finished ones included, but only
                // unfinished quests join the navigation chain.
                exitButton.SetActive(true);
                List<Quest> quests = hintContainer.GetAvailibleQuests();

                List<GameObject> selectables = new List<GameObject>();

                for (int i = 0; i < quests.Count; i++)
                {
                    Quest currentQuest = quests[i];
                    GameObject go = Instantiate(questPrefab);
                    go.transform.SetParent(rowsContainer.transform);
                    go.transform.localScale = Vector3.one;
                    HelpSystemScreenObject hsso = go.GetComponent<HelpSystemScreenObject>();
                    hsso.actHSObject = currentQuest;
                    hsso.Screen = this;
                    hsso.Setup();
                    shownObjects.Add(hsso);
                    hsso.SetElementToState(currentQuest.CurrentState);

                    LayoutElement le = go.GetComponent<LayoutElement>();
                    // Quest rows need only half their text height, so with minHeight 80 and
                    // preferredHeight 120 the row stays at 80.
                    le.minHeight = System.Math.Max(le.minHeight, hsso.tf.preferredHeight * 0.5f);

                    //for default selection, we only want to select quests that are not yet done!
                    if (currentQuest.CurrentState != QuestState.Done)
                    {
                        selectables.Add(go);
                    }

                    
                }

                // Chains unfinished quests up and down without wrapping, skipping finished rows.
                // With A, B, C: A gets down to B, B gets up to A and down to C, and C gets up to
                // B. With one selectable the loop does not run.
                for (int i = 0; i < selectables.Count && selectables.Count > 1; i++)
                {
                    Navigation navi = new Navigation();
                    navi.mode = Navigation.Mode.Explicit;
                    if (i == 0)
                    {
                        navi.selectOnDown = selectables[1].GetComponent<Selectable>();
                    }
                    else if (i == selectables.Count -1)
                    {
                        navi.selectOnUp = selectables[i -1].GetComponent<Selectable>();
                    }
                    else
                    {
                        navi.selectOnDown = selectables[i + 1].GetComponent<Selectable>();
                        navi.selectOnUp = selectables[i - 1].GetComponent<Selectable>();
                    }
                    selectables[i].GetComponent<Selectable>().navigation = navi;
                }

                if (selectables.Count > 0)
                {
                    // Selects the first unfinished quest and scrolls it into view once layout has
                    // run. If every quest is done, nothing is selected.
                    selectables[0].GetComponent<Selectable>().Select();



                    StartCoroutine(CheckForScroll(selectables[0].GetComponent<RectTransform>()));
                }
            }

            //set slider
            StartCoroutine(CheckForSlider(justUnlocked));
        }


        /// <summary>
        /// Treats the absolute row y as distance from the top and the container's y as the scroll
        /// offset. A row at 1200 with height 100, offset 0 and a 900-high scroll rect gives 1300
        /// &gt; 900, so the offset becomes 1200 - 665 = 535. A row above the offset is scrolled to
        /// its distance minus two spacings.
        /// </summary>
        public void CheckObjectPosition(float yPos, float height)
        {
            if (Mathf.Abs(yPos) + height > rowsContainer.anchoredPosition.y + scrollRect.gameObject.GetComponent<RectTransform>().rect.height)
            {
                rowsContainer.anchoredPosition = new Vector2(rowsContainer.anchoredPosition.x, Mathf.Abs(yPos) - 665.0f);
            }
            else if (Mathf.Abs(yPos) < rowsContainer.anchoredPosition.y)
            {
                rowsContainer.anchoredPosition = new Vector2(rowsContainer.anchoredPosition.x, Mathf.Abs(yPos) - spacing * 2);
            }
        }

        /// <summary>
        /// Waits two end-of-frame points so the row's position is read only after it has been
        /// placed.
        /// </summary>
        private IEnumerator CheckForScroll(RectTransform transform)
        {
            //hint: we need this to workaround layoutgroup drawbacks
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            CheckObjectPosition(transform.anchoredPosition.y, transform.rect.height);

        }

        /// <summary>
        /// Shows the slider only when the content is taller than the scroll rect, then applies the
        /// chosen value through SliderChanged.
        /// </summary>
        private IEnumerator CheckForSlider(bool justUnlocked)
        {
            //hint: we need this to workaround layoutgroup drawbacks
            yield return new WaitForEndOfFrame();
            bool scrollNeeded = scrollRect.GetComponent<RectTransform>().sizeDelta.y < rowsContainer.sizeDelta.y;
            slider.gameObject.SetActive(scrollNeeded);
            slider.value = justUnlocked ? 1 : 0;
            SliderChanged();
        }

        /// <summary>
        /// Keeps the counter as a string under "HSTippTaken", with "EMPTY" counting as 0, and sets
        /// "HSWasUsed". The achievement is requested on the 31st count and again on each later one.
        /// Convert.ToInt32 throws on a non-numeric value.
        /// </summary>
        private void HandleAchievementTippCount()
        {
            //if the user pressed to view a hint ->increment for achievements
            var count = GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry("HSTippTaken");
            int viewData;
            if (count == "EMPTY")
            {
                viewData = 0;
            }
            else
            {
                viewData = Convert.ToInt32(count);
            }

            viewData++;
            var newDataValue = viewData.ToString();

            GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("HSTippTaken", newDataValue);
            GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("HSWasUsed", "YES");

            if (viewData > 30)
            {
                SeldevexContainer.GetTheSeldevex().achievementManager.UnlockAchievementWithID("Achie_09");
            }
        }

        private void UpdateSlider(float gValue)
        {
            slider.value = Mathf.Clamp01(gValue);
        }

        /// <summary>
        /// The slider runs opposite to the scroll position: a verticalNormalizedPosition of 0.25
        /// gives 0.75. SliderChanged applies the inverse.
        /// </summary>
        public void UpdateSlider()
        {
            slider.value = Mathf.Clamp01((scrollRect.verticalNormalizedPosition * -1f) + 1);
        }

        private void UpdateScrollLayerThroughSlider(float gFactor, int gScrollable)
        {
            Debug.LogError("not yet implemented!");
        }

        public void SliderChanged()
        {
            scrollRect.verticalNormalizedPosition = (-(slider.value - 1));
        }

        /// <summary>
        /// RefreshState in quest mode pushes nothing, so HINTS_CONTROLS is still on top afterwards.
        /// The check avoids popping QUESTS_CONTROLS when hint mode was never entered.
        /// </summary>
        public void OnBackTriggered()
        {
            HintMode = false;
            CurrentQuest = null;
            backRow.gameObject.SetActive(false);
            RefreshState(false);
            // Pops the hint input map after the rebuild.
            if (stack.GetCurrentElement() == InputMaps.HINTS_CONTROLS)
            {
                stack.Pop();
            }
        }

        public void OnBackTriggered(InputActionEventData data)
        {
            OnBackTriggered();
        }

        /// <summary>
        /// Reveals the first hidden row, unlocks its data, then rebuilds with justUnlocked true.
        /// The rebuild recreates every row from hintContainer, so this SetActive does not carry
        /// over; visibility afterwards follows each node's GetIsLocked.
        /// </summary>
        public void ShowNextHint()
        {
            bool allUnlocked = false;
            for (int i = 0; i < shownObjects.Count; i++)
            {
                var current = shownObjects[i];
                if (!current.gameObject.activeSelf && !allUnlocked)
                {
                    current.gameObject.SetActive(true);
                    current.UnlockThisHint();
                    allUnlocked = i == shownObjects.Count - 1;
                    break;
                }
            }

            unlockHint.gameObject.SetActive(!allUnlocked);

            RefreshState(true);
        }

        public void ShowNextHint(InputActionEventData data)
        {
            if (shownObjects.Count < 1)
            {
                return;
            }
            ShowNextHint();
        }

        public void ClearData()
        {
            Debug.LogError("not yet implemented!");

        }

        void Exit()
        {
            UnsubscribeInput();
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Deselects every row first, so each removes its press handler before the screen is
        /// destroyed.
        /// </summary>
        public void Exit(InputActionEventData data)
        {
            foreach (var hso in shownObjects)
            {
                hso.OnDeselect(null);
            }

            Exit();
        }
    }
}
