/*
 * Shows a localized skip prompt over the movie and tracks whether it is visible, which MoviePlayer
 * checks before skipping. StartListening resets it for each movie. On keyboard builds, a coroutine
 * shows the prompt for three seconds after any key. On controller builds, MoviePlayer's input
 * handler calls ShowText and HideText instead.
 */
using RaltaVan.Localization;

namespace RaltaVan.MoviePlayer
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    public class MovieSkipMessage : MonoBehaviour
    {
        #region f.

        private const string SKIP_STANDALONE = "skip_movie_standalone";
        private const string SKIP_MOBILE = "skip_movie_mobile";
        private const string SKIP_CONTROLLER = "skip_movie_controller_xbox";
        private Text _text;
        private bool textWasScaledUp;
        private bool isGamepadUsed;

        #endregion

        #region m.

        public bool IsMessageVisible { get; private set; }

        public void StartListening()
        {
            this._text.font = SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentSubtitleFont;
            isGamepadUsed = SeldevexContainer.GetTheSeldevex().IsControllerVersion;
            this.IsMessageVisible = false;
            this._text.text = string.Empty;

            if (SeldevexContainer.GetTheSeldevex().IsMobile)
            {
                // The flag keeps the font size from being multiplied again on later movies. The
                // cast truncates, so a scaling of 2.5 multiplies by 2.
                if (!textWasScaledUp)
                {
                    this._text.fontSize *= (int)SeldevexContainer.GetTheSeldevex().MobileUIScaling;
                    textWasScaledUp = true;
                }
            }

            if (isGamepadUsed)
            {
                ; // dont listen here, this is done in the update loop
            }
            else
            {
                // Stopping first keeps a single Listening coroutine running when StartListening is
                // called again.
                this.StopListening();
                this.StartCoroutine(this.Listening());
            }
        }

        public void StopListening()
        {
            // Coroutines are started only in the non-controller case, so only that case has any to
            // stop.
            if (!isGamepadUsed)
            {
                this.StopAllCoroutines();
            }
            this.IsMessageVisible = false;
            this._text.text = string.Empty;
        }

        #endregion

        #region p.

        private void Awake()
        {
            this._text = this.GetComponent<Text>();
            this._text.text = string.Empty;
        }

        private IEnumerator Listening()
        {
            while ( true ) {
                if ( Input.anyKeyDown && !this.IsMessageVisible ) {
                    this.ShowText();
                    // Further key presses during the wait are not seen by this loop, while
                    // MoviePlayer.Update reacts to Space as long as the prompt is visible.
                    yield return new WaitForSeconds(3.0f);
                    this.HideText();
                }

                yield return null;
            }
        }

        public void ShowText()
        {
            LocalizationHandler localizationHandler = SeldevexContainer.GetTheSeldevex().LocalizationHandler;
            // The controller build is checked before mobile, so a build that is both gets the
            // controller text.
            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                this._text.text = localizationHandler .GetLocalizedTextForMenu(SKIP_CONTROLLER, true);
            }
            else if (SeldevexContainer.GetTheSeldevex().IsMobile)
            {
                this._text.text = localizationHandler.GetLocalizedTextForMenu(SKIP_MOBILE, true);
            }
            else
            {
                this._text.text = localizationHandler.GetLocalizedTextForMenu(SKIP_STANDALONE, true);
            }
            this.IsMessageVisible = true;
        }

        public void HideText()
        {
            this.IsMessageVisible = false;
            this._text.text = string.Empty;
        }

        #endregion
    }
}
