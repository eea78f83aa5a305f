/*
 * Builds a grid of buttons at Start: one per location screen in a fixed table, then one per item
 * ID from IT_10 to IT_1460 that has a matching sprite. Each click goes to ButtonPressed, which
 * stores a string in pressedThing and dispatches a payload-free cheatSheetSelected event for
 * listeners to read back. LearnFluteSong sets shared game data flags and flute interface state,
 * then dispatches the same event. The table must be filled before the screen buttons are built,
 * since they enumerate it.
 */
using UnityEngine;
using System.Collections.Generic;
using RaltaVan;
using System;
using UnityEngine.UI;
using RaltaVan.GameState;
using RaltaVan.Events;
using System.Linq;
using Event = RaltaVan.Events.Event;

namespace RaltaVan.Interface
{
    public class CheatSheet : SeldevexSprite
    {
        /// <summary>
        /// Event type used by both ButtonPressed and LearnFluteSong.
        /// </summary>
        public const string EVENT_TYPE_CHEAT_SHEET = "cheatSheetSelected";

        // Serialized variables
        [SerializeField]
        private GameObject canvas;

        [SerializeField]
        private Button itemPrefab;

        [SerializeField]
        private Button screenButton;

        [SerializeField]
        private Texture2D atlas;

        // Private variables
        private Dictionary<string, string> locationScreens = new Dictionary<string, string>();

        // Public variables
        public string pressedThing{get;private set;}

        private void Start()
        {
            AddScreensToDictionary();
            CreateScreenButtons();
            CreateItemButtons();
        }

        /// <summary>
        /// Each key labels a button whose click sends the mapped screen ID; Add throws on a
        /// repeated key, so every key must be unique. The 27 entries fill two rows of fourteen.
        /// </summary>
        private void AddScreensToDictionary()
        {
            // add ls to dictionary
            locationScreens.Add("LS10", "LS10-EN_10.10");
            locationScreens.Add("LS20", "LS20-EN_20.10");
            locationScreens.Add("LS30", "LS30-EN_30.10");
            locationScreens.Add("LS40", "LS40-EN_40.10");
            locationScreens.Add("LS50", "LS50-EN_50.10");
            locationScreens.Add("LS60", "LS60-EN_60.10");
            locationScreens.Add("LS70", "LS70-EN_70.10");
            locationScreens.Add("LS75", "LS75-EN_75.10");
            locationScreens.Add("LS80", "LS80-EN_80.10");
            locationScreens.Add("LS90", "LS90-EN_90.10");
            locationScreens.Add("LS100", "LS100-EN_100.10");
            locationScreens.Add("LS110", "LS110-EN_110.10");
            locationScreens.Add("LS120", "LS120-EN_120.10");
            locationScreens.Add("LS130", "LS130-EN_130.10");
            locationScreens.Add("LS140", "LS140-EN_140.30");
            locationScreens.Add("LS150", "LS150-EN_150.10");
            locationScreens.Add("LS160", "LS160-EN_160.10");
            locationScreens.Add("LS170", "LS170-EN_170.10");
            locationScreens.Add("LS175", "LS175-EN_175.10");
            locationScreens.Add("LS180", "LS180-EN_180.10");
            locationScreens.Add("LS190", "LS190-EN_190.10");
            locationScreens.Add("LS195", "LS195-EN_195.10");
            locationScreens.Add("LS200", "LS200-EN_200.10");
            locationScreens.Add("LS205", "LS205-EN_205.10");
            locationScreens.Add("LS210", "LS210-EN_210.10");
            locationScreens.Add("LS220", "LS220-EN_220.10");
            locationScreens.Add("LS230", "LS230-EN_230.10");
        }

        private void CreateScreenButtons()
        {
            int index = 0;
            int lengthX = 120;
            int lengthY = -75;
            foreach (KeyValuePair <string, string> kvp in locationScreens)
            {
                // The lambda captures this local, so each button sends its own screen ID.
                string screenName = String.Copy(kvp.Value);
                Button button = CreateButton(screenButton, canvas.transform, kvp.Key, () => { ButtonPressed(screenName); });
                button.GetComponentInChildren<Text>().text = kvp.Key;
                // Buttons sit fourteen per row, 120 units apart, with each row 75 units lower,
                // starting from (-810, 480); index / 14 is already integer division. Index 15
                // gives column 1, row 1, so the button lands at (-690, 405).
                button.transform.localPosition = new Vector3(-810, 480, 0);
                button.transform.localPosition += new Vector3( (index % 14) * lengthX, (Mathf.Floor(index / 14)) * lengthY, 0);

                index++;
            }
        }

        private void CreateItemButtons()
        {
            // Loads all sprites in the item icon folder named after the atlas texture; only the
            // texture's name is used.
            Sprite[] spriteArray = Resources.LoadAll<Sprite>("Graphics/Interface/Icons/Items/" + atlas.name);
            int index = 0;
            int lengthX = 120;
            int lengthY = -75;
            // Each ID searches the sprite array linearly; index grows only when a button is made,
            // so IDs without a sprite leave no gap in the grid.
            for (int i = 10; i <= 1460; i++)
            {
                string itID = "IT_" + i;
                Sprite texture = GetTextureForItemID(itID, spriteArray);
                if (texture != null)
                {

                    // These three IDs never get a button, even when a sprite exists.
                    if (itID != "IT_890" && itID != "IT_1172" && itID != "IT_1173"){
                        Button button = CreateButton(itemPrefab, canvas.transform, itID, () => { ButtonPressed(itID); });
                        button.GetComponent<Image>().sprite = texture;
                        // Same grid as the screen buttons, but starting at y 300, below the screen
                        // rows at 480 and 405.
                        button.transform.localPosition = new Vector3(-810, 300, 0);
                        button.transform.localPosition += new Vector3((index % 14) * lengthX, (Mathf.Floor(index / 14)) * lengthY, 0);
                        // Forces unit scale, whatever the prefab's own scale.
                        button.transform.localScale = new Vector3(1, 1, 1);
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Index 0 enables the flute nose button and sets its flag; 1 to 3 set songs learned to 2,
        /// 3 or 4 and set the up, down or rotate flag. Any other index changes nothing but still
        /// dispatches the event.
        /// </summary>
        public void LearnFluteSong(int index)
        {
            switch (index){
                case 0:
                    GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("fluteNoseEnabled", "YES");
                    GameContainer.GetGC().ActInterface.EnableFluteNoseButton(true);
                    break;
                case 1:
                    GameContainer.GetGC().ActInterface.actFluteNoseInterface.SetSongsLearned(2);
                    GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("upsong", "YES");
                    break;
                case 2:
                    GameContainer.GetGC().ActInterface.actFluteNoseInterface.SetSongsLearned(3);
                    GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("downsong", "YES");
                    break;
                case 3:
                    GameContainer.GetGC().ActInterface.actFluteNoseInterface.SetSongsLearned(4);
                    GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("rotatesong", "YES");
                    break;
            }
            // Listeners receive the event without a payload and read the result from this object:
            // a song is no pressed thing.
            pressedThing = null;
            Event gEvent = new Event(EVENT_TYPE_CHEAT_SHEET, false, null);
            DispatchEvent(gEvent);
        }

        private Button CreateButton(Button prefab, Transform parent, string name, System.Action callback)
        {
            Button button = Instantiate<Button>(prefab);
            // worldPositionStays false keeps the prefab's local transform under the canvas; the
            // callers then set the position.
            button.transform.SetParent(parent, false);
            button.name = name;
            button.onClick.AddListener(callback.Invoke);
            return button;
        }

        // Build from existing Texture and name in Atlas
        private Sprite GetTextureForItemID(string gITID, Sprite[] spriteArray)
        {
            // Returns the first sprite named GFX_ plus the ID, such as GFX_IT_10, or null when
            // none matches.
            for (int i = 0; i < spriteArray.Length; i++ )
            {
                Sprite item = spriteArray[i];
                if (item.name == ("GFX_" + gITID))
                {
                    return item;
                }
            }
            return null;
        }

        public void ButtonPressed(string text)
        {
            Debug.Log("Pressed:"+text);
            // Text must have at least two characters or Substring throws. Item IDs get an IT-
            // prefix, so IT_10 becomes IT-IT_10; screen IDs such as LS10-EN_10.10 stay unchanged.
            if (text.Substring(0, 2) == "IT"){//its an IT
                pressedThing = "IT-"+text;
            }else{
                pressedThing = text;
            }

            Event gEvent = new Event(EVENT_TYPE_CHEAT_SHEET, false, null);
            DispatchEvent(gEvent);
        }
    }
}
