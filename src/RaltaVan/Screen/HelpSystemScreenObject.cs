/*
 * One row of the help screen, bound to a quest or hint node that the screen assigns, together with
 * Screen, before calling Setup. Setup copies the text and font, and for quests also the icon and
 * background color. While selected, a row handles action 34 on release: an unfinished quest
 * switches the screen to hint mode and triggers a rebuild. Deselecting removes the handler.
 */
using System;
using Rewired;
#region
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RaltaVan.Interface;
using RaltaVan.GameState;
using RaltaVan.HelpSystem;
using RewiredExtension;

#endregion

namespace RaltaVan.Screen
{
    public class HelpSystemScreenObject : SeldevexSprite, ISelectHandler, IDeselectHandler
    {
        uint iconColor;
        string text;
        RectTransform rectTransform;
        Image bg;

        [SerializeField]
        NodeType type;

        [SerializeField]
        public Text tf;
        [SerializeField]
        Image iconBG;
        [SerializeField]
        Image questIcon;
        [SerializeField]
        GameObject doneIcon;

        /// <summary>
        /// Captured in Setup, so Setup must run before OnSelect or OnDeselect use it.
        /// </summary>
        RewiredStack stack;

        public GeneralObject actHSObject;
        public HelpSystemScreen Screen;
        [SerializeField]
        Image openQuestButton;

        public bool unlockable;

        public void Setup()
        {
            rectTransform = GetComponent<RectTransform>();
            tf.text = actHSObject.Text;
            type = actHSObject.Type;
            stack = RewiredStack.GetStack();

            if (type == NodeType.Quest)
            {
                tf.font = SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentHintTitleFont;
                iconBG.color = HexToColor(actHSObject.iconBGColor.ToString());
                // The icon ID needs an underscore. The segment after the first underscore picks
                // the atlas: "Q_D_01" yields "D" and the dialog atlas, and anything else uses the
                // item atlas.
                string iconType = actHSObject.GetQuestIconID().Split('_')[1];
                Sprite[] tAtlas;
                if (iconType == "D")
                {
                    tAtlas = InterfaceGlobalData.GetSharedGameDataInstance().dialogIconTextureAtlas;
                }
                else
                {
                    tAtlas = InterfaceGlobalData.GetSharedGameDataInstance().itemTextureAtlas;
                }
                Sprite tSprite = null;
                // Linear search for a sprite named exactly like the full icon ID; the first match
                // wins.
                for (int i = 0; i < tAtlas.Length; i++)
                {
                    if (tAtlas[i].name == actHSObject.GetQuestIconID())
                    {
                        tSprite = tAtlas[i];
                        break;
                    }
                }

                if (tSprite != null)
                {
                    questIcon.sprite = tSprite;
                    questIcon.SetNativeSize();
                    if (iconType != "D")
                    {
                        // Item icons are drawn at 65 percent of native size.
                        questIcon.gameObject.transform.localScale = Vector3.one * 0.65f;
                    }
                }
                else
                {
                    // A missing sprite is only logged, and the prefab's icon stays.
                    Debug.Log("questIcon NOT FOUND: " + actHSObject.GetQuestIconID());
                }
            }
            else
            {
                tf.font = SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentHintContentFont;
            }
            
        }

        public void SetElementToState(QuestState gState)
        {
            switch (gState)
            {
                case (QuestState.ToDo):
                    
                    
                    doneIcon.SetActive(false);
                    openQuestButton.gameObject.SetActive(true);
                    break;
                case (QuestState.Done):
                    tf.color = new Color(0.301f, 0.301f, 0.301f ,0.5f);
                    questIcon.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                    iconBG.color = new Color(iconBG.color.r, iconBG.color.g, iconBG.color.b, 0.5f);
                    doneIcon.SetActive(true);
                    openQuestButton.gameObject.SetActive(false);
                    break;
                default:
                    break;

            }
        }

        public void UnlockThisHint()
        {
            actHSObject.Unlock();
        }


        /// <summary>
        /// this == null uses Unity's overloaded comparison, which is true for a destroyed row whose
        /// handler still fires. Finished quests ignore the press. The row deselects itself first to
        /// drop its handler, because RefreshState destroys it.
        /// </summary>
        void OnQuestPressed()
        {
            if (this == null)
            {
                Debug.LogError("got event although i'm null?!");
                return;
            }

            if (!actHSObject.isDone)
            {
                OnDeselect(null);
                Screen.HintMode = true;
                Screen.CurrentQuest = (Quest)actHSObject;
                Screen.RefreshState(false);
            }
        }

        public void OnQuestPressed(InputActionEventData data)
        {
            OnQuestPressed();
        }
        
        /// <summary>
        /// Strips "0x" and "#", reads RRGGBB, and reads AA only when exactly eight digits remain;
        /// otherwise alpha is 255. "#FF8000" gives (255, 128, 0, 255), and "0x336699CC" gives alpha
        /// 204. Fewer than six digits make Substring throw.
        /// </summary>
        public static Color HexToColor(string hex)
        {
            hex = hex.Replace("0x", string.Empty);
            hex = hex.Replace("#", string.Empty);
            byte a = 255;
            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            if (hex.Length == 8)
            {
                a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
            }

            return new Color32(r, g, b, a);
        }
        /// <summary>
        /// On the controller version the open button grows to 1.5 with its x scale kept negative,
        /// so it stays mirrored. Then the handler is registered and the screen scrolls this row
        /// into view.
        /// </summary>
        public void OnSelect(BaseEventData eventData)
        {
            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                openQuestButton.transform.localScale = new Vector2(-1.5f, 1.5f);
            }
            RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnQuestPressed, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, 34);
            Screen.CheckObjectPosition(rectTransform.anchoredPosition.y, rectTransform.rect.height);
        }

        /// <summary>
        /// Resets the button to the mirrored scale of 1 and removes the handler. The null checks
        /// only log and do not stop the removal.
        /// </summary>
        public void OnDeselect(BaseEventData eventData)
        {
            if (openQuestButton != null)
            {
                openQuestButton.transform.localScale = new Vector2(-1f, 1f);
            }
            
            if (this == null)
            {
                Debug.LogError("try calling OnDeselect on NULLED ref!");
            }

            if (stack == null)
            {
                Debug.LogError("trying to call removeinputeventdelegate although stack is null!");
            }
            RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnQuestPressed, UpdateLoopType.Update, InputActionEventType.ButtonJustReleased, 34);
            
        }

        public bool IsQuest()
        {
            return type == NodeType.Quest;
        }
    }
}
