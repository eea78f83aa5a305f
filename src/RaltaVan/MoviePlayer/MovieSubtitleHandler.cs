/*
 * Parses an SRT-style subtitle text into timed cues and shows them one at a time in a UI Text
 * while a movie plays. ParseSubtitleString must run before Play. Play starts a coroutine that
 * advances its own clock by frame time, shows each cue from its start time and clears it at its
 * end time. Pause and UnPause only freeze that clock, and Stop ends the coroutine and clears the
 * text.
 */
namespace RaltaVan.MoviePlayer {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// One parsed cue: its 1-based position among parsed cues, its text with a trailing newline,
    /// and its start and end times in seconds from playback start.
    /// </summary>
    public class MovieSubtitleObject {
        #region f.

        public int index;
        public string text;
        public float startTime;
        public float endTime;

        #endregion

        #region instances

        public MovieSubtitleObject(int gI, string gText, float gST, float gET) {
            this.index = gI;
            this.text = gText;
            this.startTime = gST;
            this.endTime = gET;
        }

        #endregion
    }

    public class MovieSubtitleHandler : MonoBehaviour {

        #region f.
        /// <summary>
        /// Holds the cues in file order. ShowSubtitle walks them in that order and does not sort
        /// them by time.
        /// </summary>
        protected List<MovieSubtitleObject> subTitleArray = new List<MovieSubtitleObject>();
        private bool _pause;
        private Text _text;
        private MovieSubtitleObject _curDisplayedSubtitle;
        private float currentSubIndex = -1;
        private float currentSubStartTime = 0;
        private float currentSubEndTime = 0;
        /// <summary>
        /// Tracks whether the current cue's text is on screen, so the text is written once per cue
        /// rather than every frame.
        /// </summary>
        private bool shown = false;
        #endregion

        #region m.

        public void Play() {
            if ( this._text.font != SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentSubtitleFont) {
                this._text.font = SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentSubtitleFont;
            }
            this.StartCoroutine(this.ShowSubtitle());
        }

        public void Stop() {
            this.StopAllCoroutines();
            this._text.text = string.Empty;
        }

        public void Pause() {
            this._pause = true;
        }

        public void UnPause() {
            this._pause = false;
        }

        #endregion

        #region p.

        private IEnumerator ShowSubtitle() {

            int index = 0;
            float currentTime = 0;
            this._pause = false;
            this._text.text = string.Empty;
            this.shown = false;
            // -1 matches no cue index, so the first pass prepares cue 0, and each increment of
            // index prepares the next cue.
            this.currentSubIndex = -1;
            while ( index < this.subTitleArray.Count ) {
                yield return null;

                // While paused, the frame's time is not added, so the cue timeline stops with the
                // movie.
                if ( this._pause ) {
                    continue;
                }

                if ( this.currentSubIndex != index ) {
                    this.PrepareNextSubtitle(index);
                }

                // Time counts from when Play started, not from the video's own position. For
                // example, a cue from 1.0 to 2.5 appears on the first frame at or past 1.0 s and
                // is cleared on the first frame at or past 2.5 s.
                currentTime += Time.deltaTime;
                if ( currentTime < this.currentSubStartTime ) {
                    continue;
                }

                if ( !this.shown ){
                    this.ShowNextSubtitle();
                }

                if ( currentTime < this.currentSubEndTime ) {
                    continue;
                }

                // After clearing, the next cue is prepared on the following frame. If its start
                // has already passed, it is shown at once.
                this.ClearSubtitle();
                index++;
            }

            yield return null;
        }

        private void PrepareNextSubtitle(int index) {
            this._curDisplayedSubtitle = this.subTitleArray[index];
            this.currentSubStartTime = this._curDisplayedSubtitle.startTime;
            this.currentSubEndTime = this._curDisplayedSubtitle.endTime;

            this.currentSubIndex = index;
        }

        private void ShowNextSubtitle() {
            this.shown = true;
            this._text.text = this._curDisplayedSubtitle.text;
        }

        private void ClearSubtitle() {
            this.shown = false;
            this._text.text = string.Empty;
        }

        #endregion

        #region u.
        private void Awake() {
            this._text = this.GetComponent<Text>();
            this._text.text = string.Empty;
        }

        private void Start() {
            if(SeldevexContainer.GetTheSeldevex().IsMobile)
            {
                // The scaling is truncated to an integer for both the font size and the height, so
                // 2.5 gives 2. The text then sits at the bottom of its enlarged box.
                this._text.fontSize *= (int)SeldevexContainer.GetTheSeldevex().MobileUIScaling;

                this._text.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this._text.rectTransform.rect.height * (int)SeldevexContainer.GetTheSeldevex().MobileUIScaling);
                this._text.alignment = TextAnchor.LowerCenter;
            }
        }

        #endregion

        #region g.

        public bool ParseSubtitleString(string gString) {
            // The list is cleared first, so a null or empty string leaves no cues and returns
            // false.
            this.subTitleArray.Clear();
            float delayTime = 0;
            string localString = gString;
            if ( string.IsNullOrEmpty(localString) ) {
                return false;
            }

            // Basis Algorithmus nimmt an dass der Text auf die ZeilenUmbrüche an dieser Form entspricht //
            // 52
            // 00:02:48,166 --> 00:02:54,840
            // I'm very weird, myself ... often funny, in fact.
            // BUT
            // YOU ARE NOT MY ROLE MODEL BECAUSE I'M DISCIPLINED .
            // AND DISCO ..doesn't smoke.
            // So get off your sofa.
            //
            // 53
            // 00:02:54,840 --> 00:02:57,680
            // It's friday ...

            const string NEW_LINE_IDENTIFIER = "\n";
            // Windows line endings leave a trailing carriage return on each line, which is removed
            // per line below.
            string[] lines = localString.Split( new string[] { NEW_LINE_IDENTIFIER }, StringSplitOptions.None );

            const string PARTITION_IDENDIFIER = " --> ";
            string[] lineDelimiter = new string[] { PARTITION_IDENDIFIER };

            bool startNewSubtitle = false;
            float startTime = 0;
            float endTime = 0;
            string subTitleString = string.Empty;
            // Holds the raw last line, compared below so the final cue is closed even without a
            // trailing blank line.
            string lastLine = lines[lines.Length - 1];
            int validSubtitleIndex = 0;
            for ( int i = 0; i < lines.Length; i++ ) {

                string curLine = lines[i];

                string curLineWithOutTab = curLine.Replace("\r", string.Empty);

                int result;
                // A line that is a bare integer, optionally signed or padded with white space,
                // counts as a cue number.
                bool valid = int.TryParse(curLineWithOutTab, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out result);

                // Outside a cue, a number line opens a new cue. Inside a cue, lines that parse as
                // integers match neither branch and are not added to the text.
                if ( !startNewSubtitle && valid ) {
                    subTitleString = string.Empty;
                    startTime = 0;
                    endTime = 0;
                    startNewSubtitle = true;
                }
                else if ( startNewSubtitle && !valid ) {
                    string[] tmpStr = curLineWithOutTab.Split(lineDelimiter, StringSplitOptions.None);
                    // Only a line that splits into exactly two parts around " --> " is a timing
                    // line; every other line is cue text.
                    if ( tmpStr.Length == 2 ) {
                        string startString = tmpStr[0];
                        // Times are read as hours:minutes:seconds with a comma or dot decimal, so
                        // 00:02:48,166 gives 0*3600 + 2*60 + 48.166 = 168.166 s. Fewer than three
                        // fields or non-numeric parts make Parse throw, which ends parsing with
                        // earlier cues kept.
                        string[] timeArray = startString.Split(':');

                        startTime = float.Parse(timeArray[0], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo) * 60 * 60;
                        startTime += float.Parse(timeArray[1], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo) * 60;

                        string ender = timeArray[2];
                        ender = ender.Replace(",", ".");

                        float rest = float.Parse(ender, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo);
                        // A seconds value above 100 is divided by 1000, so 48166 becomes 48.166.
                        if ( rest > 100 ) {
                            rest = rest / 1000.0f;
                        }

                        startTime += rest;

                        string endString = tmpStr[1];
                        timeArray = endString.Split(':');

                        endTime = float.Parse(timeArray[0], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo) * 60 * 60;
                        endTime += float.Parse(timeArray[1], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo) * 60;

                        ender = timeArray[2];
                        ender = ender.Replace(",", ".");
                        rest = float.Parse(ender, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo);
                        if ( rest > 100 ) {
                            rest = rest / 1000.0f;
                        }
                        endTime += rest;
                    }
                    else {
                        subTitleString += curLineWithOutTab + NEW_LINE_IDENTIFIER;
                    }
                }

                // before adding the subtitle adjust the times by the delay
                if ( startNewSubtitle && curLineWithOutTab == string.Empty || curLine == lastLine ) {
                    // delayTime is 0 here and is divided by 1000 before it shifts both
                    // second-based times.
                    startTime += delayTime/1000.0f;
                    endTime += delayTime/1000.0f;

                    validSubtitleIndex++;
                    // The text is trimmed of surrounding white space and ends in one newline.
                    // Pre-incrementing validSubtitleIndex makes the first cue number 1.
                    MovieSubtitleObject movieSubtitle = new MovieSubtitleObject(validSubtitleIndex, (subTitleString.Trim() + "\n"), startTime, endTime);
                    this.subTitleArray.Add(movieSubtitle);
                    startNewSubtitle = false;
                }
            }
            return true;
        }
        #endregion
    }
}
