/*
 * Shows a line of dialogue either as a tiled speech bubble placed at a world position or, during a
 * camera sequence, as plain subtitle text. ShowTextOnPosition picks the mode from the active level
 * state. The bubble path wraps the text at maxChars, moves the object aside and starts the
 * SetBackgroud coroutine. After one end-of-frame wait, that coroutine measures the text, builds
 * the border clockwise (top, right, bottom, left) from randomly varied sprites, places the bubble
 * and pulls it back on screen with FitOnScreen. Reset and the coroutine share the skipped flag and
 * the tile clones under _container, and Start must run before any text is shown because it loads
 * the sprite provider and fonts.
 */
using System.Collections; 
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Interface;
using RaltaVan.Events;

namespace RaltaVan.SpeechBubble
{
	using Screen = UnityEngine.Screen;
    public class SpeechBubble : MonoBehaviour
    {

        /// <summary>
        /// Lines are broken once a word would bring the running line length to 44 or more
        /// characters; the length counts one trailing space per word.
        /// </summary>
        private const int maxChars = 44;
        /// <summary>
        /// Width and height of one border tile in units. It also serves as the minimum bubble size,
        /// so the width and height each always hold at least one whole tile.
        /// </summary>
        private const int tileSize = 32;

        //Container for every game object. Any other container should be a child of this container. 
        [SerializeField] private Transform _container;

        //Separate game objects for each part of the speech bubble.
        [SerializeField] private GameObject top;
        [SerializeField] private GameObject bottom;
        [SerializeField] private GameObject left;
        [SerializeField] private GameObject right;

        //Separate game image objects for each corner of the speech bubble.
        [SerializeField] private Image topLeftCorner;
        [SerializeField] private Image topRightCorner;
        [SerializeField] private Image BottomLeftCorner;
        [SerializeField] private Image BottomRightCorner;

        //Background image object of the speech bubble
        [SerializeField] private Image Background;

        //Text box where the bubble's message text is filled in.
        [SerializeField] private Text text;

        //Text box where the bubble's message is filled in for subtitled text.
        [SerializeField] private Text subtitles;

        //UiManager stores all sprites needed for this class. 
        private InterfaceGlobalData UImanager;

        /// <summary>
        /// Chosen per message in ShowTextInBubble and read by SetBackgroud. It decides which bottom
        /// tile gets a spike sprite and how the finished bubble is anchored to its target position.
        /// </summary>
        private SpikeType spikePos;

        /// <summary>
        /// Set true by Reset and false by ShowTextOnPosition. SetBackgroud checks it after its
        /// frame wait, so a bubble reset in the meantime is never built.
        /// </summary>
        private bool skipped;

        // Use this for initialization
        void Start()
        {
            // Fetched here and used for every sprite lookup in SetBackgroud, so Start has to run
            // before the first bubble is shown.
            UImanager = InterfaceGlobalData.GetSharedGameDataInstance();
            // Disable both visual objects at the start so a bubble won't be shown in the corner of the screen if no text is to be displayed.
            SeldevexContainer theSeldevex = SeldevexContainer.GetTheSeldevex();
            text.font = theSeldevex.LocalizationHandler.CurrentSpeechFont;
            subtitles.font = theSeldevex.LocalizationHandler.CurrentSpeechFont;
            Reset();

            // On mobile, the subtitle font size and box height and the bubble text font size are
            // all multiplied by MobileUIScaling cast to int, and subtitles are anchored to the
            // bottom centre.
            if(SeldevexContainer.GetTheSeldevex().IsMobile)
            {
                subtitles.fontSize *= (int)theSeldevex.MobileUIScaling;
                // The box height grows by the same integer factor as the font, so scaled subtitle
                // lines still fit vertically.
                subtitles.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, subtitles.rectTransform.rect.height*(int)theSeldevex.MobileUIScaling);
                subtitles.alignment = TextAnchor.LowerCenter;
                text.fontSize *= (int)theSeldevex.MobileUIScaling;
            }
        }

        // Reset the speech bubble.
        public void Reset()
        {
            // Bubble state is cleared only when a level state exists and no camera sequence is
            // running. In every other case only the subtitle text is emptied.
            if (GameContainer.GetGC().ActLS != null && GameContainer.GetGC().ActLS.isInCameraSequence == false)
            {
                // Delete any visual element that is still in there.
                for (int i = 0; i < _container.childCount; i++)
                {
                    // Destroy takes effect later in the frame, so childCount does not shrink while
                    // this loop runs and every child is visited.
                    Destroy(_container.GetChild(i).gameObject);
                }
                // Remove child objects from the container.
                _container.DetachChildren();

                // Empty the message in the text box.
                Background.gameObject.SetActive(false);
                // Hiding the background and text here means a bubble that has been reset stays
                // invisible until SetBackgroud enables them again.
                text.gameObject.SetActive(false);

                spikePos = SpikeType.None;
                text.text = string.Empty;
                // Any SetBackgroud coroutine still waiting for the end of its frame sees this and
                // exits without building tiles.
                skipped = true;
            }
            else
            {
                subtitles.text = string.Empty;
            }
        }

        // Shows text in a default speech bubble
        public void ShowTextOnPosition(string content, Vector3 pos, SpikeType spike)
        {
            // Cleared before either branch so that a build started by this call is not cancelled
            // by an earlier Reset.
            skipped = false;
            if (GameContainer.GetGC().ActLS.isInCameraSequence == false)
            {
                // Load the message into the text box.
                ShowTextInBubble(content, pos, spike);
            }
            else
            {
                // Set text as subtitles when cutscene is playing
                ShowTextInSubtitle(content);
            }
        }

        // Shows text in a default speech bubble
        private void ShowTextInBubble(string content, Vector3 pos, SpikeType spike)
        {
            // The bubble stays at this fixed point while its tiles are built. SetBackgroud moves
            // it to the real target only after the build.
            gameObject.transform.position = new Vector3(-1000, 1000);
            spikePos = spike;

            // Show the proper visual game objects.
            // Check the line length of the text and check if it overflows the bubble. Add newlines if it does.
            text.text = FormatText(content);
            // The target coordinates are floored to whole units before the coroutine receives
            // them. For example, (10.7, -3.2, 0) becomes (10, -4, 0).
            StartCoroutine(SetBackgroud(new Vector3(Mathf.Floor(pos.x), Mathf.Floor(pos.y), Mathf.Floor(pos.z))));
        }


        // Shows text in a subtitle form.
        private void ShowTextInSubtitle(string content)
        {
            // The subtitle is italic only when the talking character's string contains "470"; a
            // null or non-matching character gives normal style.
            if (GameContainer.GetGC().ActLS.GetTalkingCharacter() != null)
            {
                if (GameContainer.GetGC().ActLS.GetTalkingCharacter().Contains("470"))
                {
                    subtitles.fontStyle = FontStyle.Italic;
                }
                else
                {
                    subtitles.fontStyle = FontStyle.Normal;
                }
            }
            else
            {
                subtitles.fontStyle = FontStyle.Normal;
            }

            subtitles.text = content;
        }


        //Wraps the text into lines shorter than maxChars characters.
        private string FormatText(string txt)
        {
            // Splitting on single spaces means consecutive spaces produce empty words, and each of
            // those still adds one space and one to the line length.
            string[] words = txt.Split(' ');
            int lineLength = 0;
            txt = string.Empty;

            for (int i = 0; i < words.Length; i++)
            {
                // Worked example: with lineLength 40, the word "hello" gives 5 + 40 = 45, which is
                // not below 44, so a newline is inserted and lineLength restarts at 6. A word of
                // 44 or more characters always takes this branch, even at the start of the text.
                if (words[i].Length + lineLength < maxChars)
                {
                    lineLength = lineLength + words[i].Length + 1;
                    txt = txt + words[i] + " ";
                }
                else
                {
                    // The new line's length starts at the word plus its trailing space, matching
                    // how the other branch counts.
                    lineLength = words[i].Length + 1;
                    txt = txt + "\n" + words[i] + " ";
                }
            }

            //Return the newly formatted text.
            return txt;
        }

        // Adding this part into a coroutine for it to work with bubbles in opening cutscene.
        private IEnumerator SetBackgroud(Vector3 pos)
        {
            Background.gameObject.SetActive(true);
            text.gameObject.SetActive(true);
            // Waiting one frame lets the newly assigned text and the activated objects update
            // before text.rectTransform.sizeDelta is read below.
            yield return new WaitForEndOfFrame();

            if (skipped)
            {
                yield break;
            }

            //Calculates the distance between the tiles needed. 
            //Sets a minimum size for the message box.
            float xSize = Mathf.Ceil(text.rectTransform.sizeDelta.x) < tileSize ? tileSize : Mathf.Ceil(text.rectTransform.sizeDelta.x);
            float ySize = Mathf.Ceil(text.rectTransform.sizeDelta.y) < tileSize ? tileSize : Mathf.Ceil(text.rectTransform.sizeDelta.y);

            // Constructs the background of the bubble based on the width and height. 
            Background.rectTransform.sizeDelta = new Vector2(xSize, ySize);

            // Continuing the 151-wide example, this gives 4 whole tiles and 151 % 32 = 23 one-unit
            // filler strips. Because sizes are at least 32, both tile counts are at least 1.
            int neededHorizontalTiles = (int)Mathf.Floor(Background.rectTransform.sizeDelta.x / tileSize);
            int neededVerticalTiles = (int)Mathf.Floor(Background.rectTransform.sizeDelta.y / tileSize);
            int neededHorizontalFiller = (int)Mathf.Floor(Background.rectTransform.sizeDelta.x % tileSize);
            int neededVerticalFiller = (int)Mathf.Floor(Background.rectTransform.sizeDelta.y % tileSize);

            //Set features.
            //2 = lowTopTile 1 = highTopTile 
            int prevTileID = 1;

            //Create top horizontal line.
            topLeftCorner.sprite = UImanager.GetInterfaceTexture("cornerHigh_a_0" + Random.Range(1, 3).ToString());
            GameObject go;
            int randomVariation;
            // The loop starts at 1, so the top template itself stays at offset 0 with its own
            // sprite. Clones are placed every 32 units to its right.
            for (int i = 1; i < neededHorizontalTiles; i++)
            {
                go = Instantiate(top);
                go.transform.SetParent(_container);
                go.transform.position = top.transform.position + new Vector3((float)i * tileSize, 0.0f, 0.0f);
                if (prevTileID == 1 || prevTileID == 3)
                {
                    // The integer overload of Random.Range excludes its maximum, so this yields 1
                    // or 2. Range(1, 4) below yields a variant number from 1 to 3.
                    switch (Random.Range(1, 3))
                    {
                        case 1:
                            randomVariation = Random.Range(1, 4);
                            go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("upperTile_a_0" + randomVariation.ToString());
                            prevTileID = 1;
                            break;
                        case 2:
                            randomVariation = Random.Range(1, 4);
                            go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("upperTile_d_0" + randomVariation.ToString());
                            // A d-tile after a high tile switches the run to the low group, and a
                            // c-tile below switches it back (ID 3). This is how the top edge
                            // alternates between high and low sections.
                            prevTileID = 4;
                            break;
                        default:
                            Debug.Log("Error in switch randomID statement, default case was chosen!");
                            break;
                    }
                }
                else if (prevTileID == 2 || prevTileID == 4)
                {
                    switch (Random.Range(1, 3))
                    {
                        case 1:
                            randomVariation = Random.Range(1, 4);
                            go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("upperTile_c_0" + randomVariation.ToString());
                            prevTileID = 3;
                            break;
                        case 2:
                            go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("upperTile_b_01");
                            prevTileID = 2;
                            break;
                        default:
                            Debug.Log("Error in switch randomID statement, default case was chosen!");
                            break;
                    }
                }
                else
                {
                    Debug.Log("Error in getting randomTileID! prevTile was not 1,2,3 or 4!");
                }
                go.GetComponent<Image>().SetNativeSize();
            }

            //Create filler top.
            for (int i = 0; i < neededHorizontalFiller; i++)
            {
                go = Instantiate(top);
                go.transform.SetParent(_container);
                go.transform.position = top.transform.position + new Vector3(neededHorizontalTiles * tileSize + i * 1.0f, 0.0f, 0.0f);
                //Check if we use the high tiles (inspired by the original) or the low tiles. 
                if (prevTileID == 1 || prevTileID == 3)
                {
                    go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("upperFill_a");
                }
                else
                {
                    go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("upperFill_b");
                }
                go.GetComponent<Image>().SetNativeSize();
            }
            //Add the needed top corner (checks the side of corners)
            if (prevTileID == 1 || prevTileID == 3)
            {
                topRightCorner.sprite = UImanager.GetInterfaceTexture("cornerHigh_d_0" + Random.Range(1, 3).ToString());
                prevTileID = 1;
            }
            else
            {
                topRightCorner.sprite = UImanager.GetInterfaceTexture("cornerLow_d_01");
                prevTileID = 2;
            }
            topRightCorner.SetNativeSize();

            //Create right vertical line.
            //Add one tile if only 1 is needed.
            if (neededVerticalTiles == 1)
            {
                if (prevTileID == 1)
                {
                    right.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("rightTile_a_0" + Random.Range(1, 3).ToString());
                }
                else
                {
                    right.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("rightTile_b_01");
                }
                right.GetComponent<Image>().SetNativeSize();
            }
            else //Add multiple right tiles in multiple spots
            {
                // Row 0 reuses the right template. Later rows are clones placed 32 units lower
                // each time, and they follow the same high/low transitions as the top edge.
                for (int j = 0; j < neededVerticalTiles; j++)
                {
                    //Set the height of the new right tile.
                    if (j == 0)
                    {
                        go = right;
                    }
                    else
                    {
                        go = Instantiate(right);
                        go.transform.SetParent(_container);
                        go.transform.position = right.transform.position + new Vector3(0.0f, -j * tileSize, 0.0f);
                    }
                    if (prevTileID == 1 || prevTileID == 3)
                    {
                        switch (Random.Range(1, 3))
                        {
                            case 1:
                                randomVariation = Random.Range(1, 3);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("rightTile_a_0" + randomVariation.ToString());
                                prevTileID = 1;
                                break;
                            case 2:
                                randomVariation = Random.Range(1, 3);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("rightTile_d_0" + randomVariation.ToString());
                                prevTileID = 4;
                                break;
                            default:
                                Debug.Log("Error in switch randomID statement, default case was chosen!");
                                break;
                        }
                    }
                    else if (prevTileID == 2 || prevTileID == 4)
                    {
                        switch (Random.Range(1, 3))
                        {
                            case 1:
                                randomVariation = Random.Range(1, 3);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("rightTile_c_0" + randomVariation.ToString());
                                prevTileID = 3;
                                break;
                            case 2:
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("rightTile_b_01");
                                prevTileID = 2;
                                break;
                            default:
                                Debug.Log("Error in switch randomID statement, default case was chosen!");
                                break;
                        }
                    }
                    go.GetComponent<Image>().SetNativeSize();
                }
            }

            //Create filler right.
            for (int j = -1; j < neededVerticalFiller - 1; j++)
            {
                go = Instantiate(right);
                go.transform.SetParent(_container);
                go.transform.position = right.transform.position + new Vector3(0.0f, -(neededVerticalTiles * tileSize + j + 1), 0.0f);
                if (prevTileID == 1 || prevTileID == 3)
                {
                    go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("rightFill_a");
                }
                else
                {
                    go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("rightFill_b");
                }
                go.GetComponent<Image>().SetNativeSize();
            }

            //Add the needed bottom right corner (checks the side of corners)
            if (prevTileID == 1 || prevTileID == 3)
            {
                BottomRightCorner.sprite = UImanager.GetInterfaceTexture("cornerHigh_c_0" + Random.Range(1, 3).ToString());
                prevTileID = 1;
            }
            else
            {
                BottomRightCorner.sprite = UImanager.GetInterfaceTexture("cornerLow_c_01");
                prevTileID = 2;
            }
            BottomRightCorner.SetNativeSize();

            //Create bottom horizontal line.
            Image SpikeImg = bottom.GetComponent<Image>();
            //Add one tile if only 1 is needed.
            if (neededHorizontalTiles == 1)
            {
                switch (spikePos)
                {
                    case SpikeType.None:
                        if (prevTileID == 1 || prevTileID == 4)
                        {
                            bottom.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("bottomTile_a_0" + Random.Range(1, 3).ToString());
                            prevTileID = 1;
                        }
                        else
                        {
                            bottom.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("bottomTile_b_01");
                            prevTileID = 2;
                        }
                        break;

                    //level +x axis direction
                    case SpikeType.Left:
                        if (prevTileID == 1 || prevTileID == 4)
                        {
                            bottom.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("spikeHigh_bottom_left");
                            prevTileID = 1;
                        }
                        else
                        {
                            bottom.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("spikeLow_bottom_left");
                            prevTileID = 2;
                        }
                        break;
                    //level -x axis direction
                    case SpikeType.Right:
                        if (prevTileID == 1 || prevTileID == 4)
                        {
                            bottom.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("spikeHigh_bottom_right");
                            prevTileID = 1;
                        }
                        else
                        {
                            bottom.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("spikeLow_bottom_right");
                            prevTileID = 2;
                        }
                        break;
                }
                SpikeImg = bottom.GetComponent<Image>();
                bottom.GetComponent<Image>().SetNativeSize();
            }
            else //Add multiple bottom tiles in multiple spots
            {
                // The bottom edge runs right to left from the template, with clones at -32, -64
                // and so on.
                for (int i = 0; i < neededHorizontalTiles; i++)
                {
                    //Set the position of the new bottom tile.
                    if (i == 0)
                    {
                        go = bottom;
                    }
                    else
                    {
                        go = Instantiate(bottom);
                        go.transform.SetParent(_container);
                        go.transform.position = bottom.transform.position + new Vector3(-i * tileSize, 0.0f, 0.0f);
                    }

                    //Check for spike pos.
                    if (spikePos != SpikeType.None)
                    {
                        //level -x axis direction
                        if (spikePos == SpikeType.Right && i == 1)
                        {
                            if (prevTileID == 1 || prevTileID == 4)
                            {
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("spikeHigh_bottom_right");
                                prevTileID = 1;
                            }
                            else
                            {
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("spikeLow_bottom_right");
                                prevTileID = 2;
                            }
                            go.GetComponent<Image>().SetNativeSize();
                            SpikeImg = go.GetComponent<Image>();

                            // Spike tiles skip the random tile choice for this position; the chain
                            // continues from the ID the spike set.
                            continue;
                        }
                        //level +x axis direction
                        if (spikePos == SpikeType.Left && i == neededHorizontalTiles - 2)
                        {
                            if (prevTileID == 1 || prevTileID == 4)
                            {
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("spikeHigh_bottom_left");
                                prevTileID = 1;
                            }
                            else
                            {
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("spikeLow_bottom_left");
                                prevTileID = 2;
                            }
                            go.GetComponent<Image>().SetNativeSize();
                            SpikeImg = go.GetComponent<Image>();
                            continue;
                        }

                    }

                    if (prevTileID == 1 || prevTileID == 4)
                    {
                        switch (Random.Range(1, 3))
                        {
                            case 1:
                                randomVariation = Random.Range(1, 4);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("bottomTile_a_0" + randomVariation.ToString());
                                prevTileID = 1;
                                break;
                            case 2:
                                randomVariation = Random.Range(1, 4);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("bottomTile_c_0" + randomVariation.ToString());
                                prevTileID = 3;
                                break;
                            default:
                                Debug.Log("Error in switch randomID statement, default case was chosen!");
                                break;
                        }
                    }
                    else if (prevTileID == 2 || prevTileID == 3)
                    {
                        switch (Random.Range(1, 3))
                        {
                            case 1:
                                randomVariation = Random.Range(1, 4);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("bottomTile_d_0" + randomVariation.ToString());
                                prevTileID = 4;
                                break;
                            case 2:
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("bottomTile_b_01");
                                prevTileID = 2;
                                break;
                            default:
                                Debug.Log("Error in switch randomID statement, default case was chosen!");
                                break;
                        }
                    }
                    else
                    {
                        Debug.Log("Error in getting randomTileID! prevTile was not 1,2,3 or 4!");
                    }
                    go.GetComponent<Image>().SetNativeSize();
                }
            }
            //Create filler bottom.
            for (int i = -1; i < neededHorizontalFiller - 1; i++)
            {
                go = Instantiate(bottom);
                go.transform.SetParent(_container);
                go.transform.position = bottom.transform.position + new Vector3(-(neededHorizontalTiles * tileSize + i + 1), 0.0f, 0.0f);
                if (prevTileID == 1 || prevTileID == 4)
                {
                    go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("bottomFill_a");
                    prevTileID = 1;
                }
                else
                {
                    go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("bottomFill_b");
                    prevTileID = 2;
                }
                go.GetComponent<Image>().SetNativeSize();
            }
            //Add the needed bottom corner (checks the side of corners)
            if (prevTileID == 1 || prevTileID == 4)
            {
                BottomLeftCorner.sprite = UImanager.GetInterfaceTexture("cornerHigh_b_0" + Random.Range(1, 3).ToString());
                prevTileID = 1;
            }
            else
            {
                BottomLeftCorner.sprite = UImanager.GetInterfaceTexture("cornerLow_b_01");
                prevTileID = 2;
            }
            BottomLeftCorner.SetNativeSize();

            //Create left vertical line.
            //Add one tile if only 1 is needed.
            if (neededVerticalTiles == 1)
            {
                if (prevTileID == 1)
                {
                    left.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftTile_a_0" + Random.Range(1, 3).ToString());
                }
                else
                {
                    left.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftTile_d_0" + Random.Range(1, 3).ToString());
                }
                left.GetComponent<Image>().SetNativeSize();
            }
            else //Add multiple left tiles in multiple spots
            {
                // The left edge climbs upward from the template in 32-unit steps. The topmost tile
                // always gets an a or d variant and ends the loop, so it joins the top-left
                // corner.
                for (int j = 0; j < neededVerticalTiles; j++)
                {
                    //Set the height of the new left tile.
                    if (j == 0)
                    {
                        go = left;
                    }
                    else
                    {
                        go = Instantiate(left);
                        go.transform.SetParent(_container);
                        go.transform.position = left.transform.position + new Vector3(0.0f, j * tileSize, 0.0f);
                    }

                    //Add edge on last left tile
                    if (j == neededVerticalTiles - 1)
                    {
                        randomVariation = Random.Range(1, 3);
                        if (prevTileID == 1 || prevTileID == 4)
                        {
                            go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftTile_a_0" + randomVariation.ToString());
                            prevTileID = 1;
                        }
                        else
                        {
                            go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftTile_d_0" + randomVariation.ToString());
                            prevTileID = 4;
                        }
                        go.GetComponent<Image>().SetNativeSize();
                        break;
                    }

                    if (prevTileID == 1 || prevTileID == 4)
                    {
                        switch (Random.Range(1, 3))
                        {
                            case 1:
                                randomVariation = Random.Range(1, 3);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftTile_a_0" + randomVariation.ToString());
                                prevTileID = 1;
                                break;
                            case 2:
                                randomVariation = Random.Range(1, 3);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftTile_c_0" + randomVariation.ToString());
                                prevTileID = 3;
                                break;
                            default:
                                Debug.Log("Error in switch randomID statement, default case was chosen!");
                                break;
                        }
                    }
                    else if (prevTileID == 2 || prevTileID == 3)
                    {
                        switch (Random.Range(1, 3))
                        {
                            case 1:
                                randomVariation = Random.Range(1, 3);
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftTile_d_0" + randomVariation.ToString());
                                prevTileID = 4;
                                break;
                            case 2:
                                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftTile_b_01");
                                prevTileID = 2;
                                break;
                            default:
                                Debug.Log("Error in switch randomID statement, default case was chosen!");
                                break;
                        }
                    }
                    go.GetComponent<Image>().SetNativeSize();
                }
            }
            //Create filler left.
            for (int j = 0; j < neededVerticalFiller; j++)
            {
                go = Instantiate(left);
                go.transform.SetParent(_container);
                go.transform.position = left.transform.position + new Vector3(0.0f, (neededVerticalTiles * tileSize + j), 0.0f);
                go.GetComponent<Image>().sprite = UImanager.GetInterfaceTexture("leftFill_a");
                go.GetComponent<Image>().SetNativeSize();
            }

            // The bubble moves from its holding point to the target only now, after all tiles
            // exist, so the spike's corner position read below is final.
            gameObject.transform.position = pos;
            if (spikePos == SpikeType.Left)
            {
                Vector3[] corners = new Vector3[4];
                // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right in that
                // order. Index 0 is used for a left spike and index 3 for a right spike.
                SpikeImg.rectTransform.GetWorldCorners(corners);

                // Subtracting the corner's local-space offset shifts the bubble so that the
                // spike's corner, not the object's pivot, is what lands on pos; at scale 1 the
                // match is exact.
                transform.position -= transform.InverseTransformPoint(corners[0]);
            }
            else if (spikePos == SpikeType.Right)
            {
                Vector3[] corners = new Vector3[4];
                SpikeImg.rectTransform.GetWorldCorners(corners);

                transform.position -= transform.InverseTransformPoint(corners[3]);
            }
            else
            {
                // With no spike, the bubble is raised by half its background height plus one tile.
                // For example, a height of 40 lifts it by 52.
                transform.position += new Vector3(0, (float)(Background.rectTransform.sizeDelta.y / 2 + 32), 0);
            }

            FitOnScreen();
        }

        public void FitOnScreen()
        {
            Vector3[] corners = new Vector3[4];
            // Overflow is measured from the text rect, not from the tiled border, and each
            // out-of-bounds side adds a 24-pixel margin.
            text.rectTransform.GetWorldCorners(corners);

            Vector3 moveWray = Vector3.zero;
            if (Camera.main.WorldToScreenPoint(corners[0]).x < 0)
            {
                // For example, a left edge at screen x = -10 gives a shift of 34 to the right.
                moveWray.x = -Camera.main.WorldToScreenPoint(corners[0]).x + 24;
            }
            if (Camera.main.WorldToScreenPoint(corners[3]).x > Screen.width)
            {
                moveWray.x -= 24;
                // For example, a right edge at x = 1950 on a 1920-wide screen gives -24 - 30 =
                // -54. When both sides overflow, the two shifts add together.
                moveWray.x -= (Camera.main.WorldToScreenPoint(corners[3]).x - Screen.width);
            }
            if (Camera.main.WorldToScreenPoint(corners[0]).y < 0)
            {
                moveWray.y = -Camera.main.WorldToScreenPoint(corners[0]).y + 24;
            }
            // The top bound and the shift both use Screen.height.
            if (Camera.main.WorldToScreenPoint(corners[2]).y > Screen.height)
            {
                moveWray.y -= 24;
                moveWray.y -= (Camera.main.WorldToScreenPoint(corners[2]).y - Screen.height);
            }

            // No conversion or move happens when the text already lies inside every screen edge.
            if (moveWray != Vector3.zero)
            {
                // The pixel shift goes through ScreenToWorldPoint and then, with y raised by 1080,
                // is added to the local position.
                moveWray = Camera.main.ScreenToWorldPoint(moveWray);

                moveWray.y += 1080;
                transform.localPosition += moveWray;
            }
        }
    }
    //End SpeechBubble
}
namespace RaltaVan.SpeechBubble
{
    /// <summary>
    /// Event type that carries only a type string. Its constructor passes the type to the base
    /// Event together with the fixed values true and null.
    /// </summary>
    public class SpeechBubbleEvent : RaltaVan.Events.Event
    {
        /// <summary>
        /// Type string for an event that removes a speech bubble.
        /// </summary>
        public const string EVENT_TYPE_REMOVE_BUBBLE = "removeSpeechBubble";

        public SpeechBubbleEvent(string type, bool bubbles) : base(type, true, null)
        {
        }
    }
}
