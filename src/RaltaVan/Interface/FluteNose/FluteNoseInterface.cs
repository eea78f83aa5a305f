/*
 * Drives an in-game flute panel with up to four song buttons. On Awake it reads saved data to
 * reveal the buttons for songs already learned. Show pushes its own input map, binds a close
 * handler and plays a staggered rise animation before it sets up left/right gamepad navigation.
 * PlaySong runs the current location's script for a song, LearnSong reveals a newly learned button
 * once any running animation ends, and Hide undoes Show's input changes and plays the reverse
 * animation before deactivating the object. The songsLearned count and the animationPlaying flag
 * are shared state read by every animation, the close handler and LearnSong.
 */
using Rewired;
using RewiredExtension;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.GameState;
using RaltaVan.Screen.Elements;
using RaltaVan.Sound;
namespace RaltaVan.Interface.FluteNose
{
    public class FluteNoseInterface : SeldevexSprite
    {
        /// <summary>
        /// Song keys, used both as save-data keys in ActivateButtons and as the song argument of
        /// PlaySong and LearnSong; PlaySong builds its script keys from the location id, a dash and
        /// the same text.
        /// </summary>
        public const string WINDSONG = "windsong";
        public const string UPSONG = "upsong";
        public const string DOWNSONG = "downsong";
        public const string ROTATESONG = "rotatesong";
        [SerializeField]
        private Button windButton;
        [SerializeField]
        private Button upButton;
        [SerializeField]
        private Button downButton;
        [SerializeField]
        private Button rotateButton;
        /// <summary>
        /// Script most recently looked up and run by PlaySong.
        /// </summary>
        private RaltaVan.Script.Script myScript;
        private SoundManager actSoundManager;
        /// <summary>
        /// Number of usable songs, with wind counted as the first: 1 shows wind only, 2 adds up, 3
        /// adds down and 4 adds rotate. The show and hide animations reveal and hide buttons
        /// strictly in that order based on this count.
        /// </summary>
        private int songsLearned = 1;

        [SerializeField]
        private Button fluteButton;
        [SerializeField]
        private Symbology fluteSymbology;
        private RewiredStack stack;
        /// <summary>
        /// True while the show or hide animation coroutine runs; CloseFluteNose ignores the close
        /// action and LearnSong waits as long as it is set.
        /// </summary>
        public bool animationPlaying;

        private void Awake()
        {
            this.Setup();
        }

        /// <summary>
        /// Needs the inspector references to be assigned. Applies the localized menu label and
        /// current font, caches the shared input stack, reveals buttons for learned songs and then
        /// applies the controller or pointer layout.
        /// </summary>
        public void Setup()
        {
            this.actSoundManager = SoundManager.GetSharedSoundManager();

            this.fluteSymbology.SetText(SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizedTextForMenu("save_back", false));
            this.fluteSymbology.SetFont(SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentMenuFont);

            this.stack = RewiredStack.GetStack();
            this.ActivateButtons();
            this.UpdateInterface();
        }

        private void ActivateButtons()
        {
            // Each check overwrites the count, so the last saved entry that is not "EMPTY" decides
            // it: with up and down saved, the count ends at 3. Buttons are only ever switched on
            // here, never off.
            if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry(UPSONG) != "EMPTY")
            {
                this.upButton.gameObject.SetActive(true);
                this.songsLearned = 2;
            }

            if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry(DOWNSONG) != "EMPTY")
            {
                this.downButton.gameObject.SetActive(true);
                this.songsLearned = 3;
            }

            if (GameStates.GetSharedGameDataInstance().GetCustomDataSetEntry(ROTATESONG) != "EMPTY")
            {
                this.rotateButton.gameObject.SetActive(true);
                this.songsLearned = 4;
            }
        }

        public void UpdateInterface()
        {
            // With a controller, the clickable flute button is hidden and the symbology label is
            // shown instead; without one, the reverse.
            this.fluteButton.gameObject.SetActive(!SeldevexContainer.GetTheSeldevex().IsControllerVersion);
            this.fluteSymbology.gameObject.SetActive(SeldevexContainer.GetTheSeldevex().IsControllerVersion);

            if (SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                // Select moves the event system's focus to wind so the gamepad has a starting
                // point, and OnSelect(null) applies its selected visual right away.
                this.windButton.Select();
                this.windButton.OnSelect(null);
            }
            else
            {
                // In pointer mode, all four buttons drop their selected visuals so that none stays
                // highlighted.
                this.windButton.OnDeselect(null);
                this.upButton.OnDeselect(null);
                this.downButton.OnDeselect(null);
                this.rotateButton.OnDeselect(null);
            }
        }

        /// <summary>
        /// Builds explicit left/right links wind → up → down → rotate. Navigation is a struct, so
        /// each assignment copies the current values and the one variable can be reused. A right
        /// link is set to null when the next button is inactive, which stops the gamepad at the
        /// last learned song; for example, with two songs, up's right link is null because down is
        /// inactive.
        /// </summary>
        private void SetSelectionOrder()
        {
            Navigation newNav = new Navigation();
            newNav.mode = Navigation.Mode.Explicit;
            newNav.selectOnLeft = null;
            newNav.selectOnRight = this.upButton.IsActive() ? this.upButton : null;
            this.windButton.navigation = newNav;

            newNav.selectOnLeft = this.windButton;
            newNav.selectOnRight = this.downButton.IsActive() ? this.downButton : null;
            this.upButton.navigation = newNav;

            newNav.selectOnLeft = this.upButton;
            newNav.selectOnRight = this.rotateButton.IsActive() ? this.rotateButton : null;
            this.downButton.navigation = newNav;

            newNav.selectOnLeft = this.downButton;
            newNav.selectOnRight = null;
            this.rotateButton.navigation = newNav;

            // Restores the interaction that PlayShowAnimation switched off at its start.
            this.windButton.interactable = true;
            this.upButton.interactable = true;
            this.downButton.interactable = true;
            this.rotateButton.interactable = true;
        }

        public void Show()
        {
            // Pushes the flute input map and binds CloseFluteNose to action 43. Hide removes the
            // binding with identical arguments, so the two calls must stay matched.
            this.stack.Push(InputMaps.FLUTENOSE_CONTROLS);
            this.stack.AddInputEventDelegate(this.CloseFluteNose, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 43);

            GameContainer.GetGC().ActLS.ChangePlayerToRobert();
            SoundManager.GetSharedSoundManager().FadeOutMusic();
            // The show animation runs as a coroutine, so Show returns before the buttons become
            // interactable.
            this.StartCoroutine(this.PlayShowAnimation());
        }

        /// <summary>
        /// Switches off input and hides every optional button first, then raises wind and each
        /// learned button in order, 0.4 s apart. With all four songs, 1.6 s pass before navigation
        /// is set and UpdateInterface reselects wind.
        /// </summary>
        private IEnumerator PlayShowAnimation()
        {
            this.windButton.interactable = false;
            this.upButton.interactable = false;
            this.downButton.interactable = false;
            this.rotateButton.interactable = false;

            // A fully transparent color hides a button's image without deactivating its object.
            this.upButton.GetComponent<Image>().color = new Color(0f, 0, 0, 0);
            this.downButton.GetComponent<Image>().color = new Color(0f, 0, 0, 0);
            this.rotateButton.GetComponent<Image>().color = new Color(0f, 0, 0, 0);

            this.animationPlaying = true;
            this.windButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);

            Animator[] windAnimators = this.windButton.GetComponentsInChildren<Animator>();
            foreach (var windAnimator in windAnimators)
            {
                // GetComponentsInChildren also returns an Animator on the button itself; only an
                // Animator on this interface's own object is skipped.
                if (windAnimator.gameObject != this.gameObject)
                {
                    windAnimator.SetTrigger("Up");
                }
            }

            yield return new WaitForSeconds(0.4f);

            if (this.songsLearned >= 2)
            {
                this.upButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                Animator[] upAnimators = this.upButton.GetComponentsInChildren<Animator>();
                foreach (var upAnimator in upAnimators)
                {
                    if (upAnimator.gameObject != this.gameObject)
                    {
                        upAnimator.SetTrigger("Up");
                    }
                }
                yield return new WaitForSeconds(0.4f);
            }

            if (this.songsLearned >= 3)
            {
                this.downButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                Animator[] downAnimators = this.downButton.GetComponentsInChildren<Animator>();
                foreach (var downAnimator in downAnimators)
                {
                    if (downAnimator.gameObject != this.gameObject)
                    {
                        downAnimator.SetTrigger("Up");
                    }
                }

                yield return new WaitForSeconds(0.4f);
            }


            if (this.songsLearned == 4)
            {
                this.rotateButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                Animator[] rotateAnimators = this.rotateButton.GetComponentsInChildren<Animator>();
                foreach (var rotateAnimator in rotateAnimators)
                {
                    if (rotateAnimator.gameObject != this.gameObject)
                    {
                        rotateAnimator.SetTrigger("Up");
                    }
                }
                yield return new WaitForSeconds(0.4f);
            }


            this.animationPlaying = false;
            this.SetSelectionOrder();
            this.UpdateInterface();
        }

        /// <summary>
        /// Sets the count directly and reveals, fully opaque, only the button for that exact count.
        /// Lower buttons are left as they are, and counts outside 2 to 4 only change the field.
        /// </summary>
        public void SetSongsLearned(int count)
        {
            this.songsLearned = count;
            switch (count)
            {
                case 2:
                    this.upButton.gameObject.SetActive(true);
                    this.upButton.GetComponent<Image>().enabled = true;
                    this.upButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                    break;
                case 3:
                    this.downButton.gameObject.SetActive(true);
                    this.downButton.GetComponent<Image>().enabled = true;
                    this.downButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                    break;
                case 4:
                    this.rotateButton.gameObject.SetActive(true);
                    this.rotateButton.GetComponent<Image>().enabled = true;
                    this.rotateButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                    break;
            }
            Debug.Log(this.songsLearned);
        }

        /// <summary>
        /// Coroutine for outside callers. It switches off interaction and activates the new song's
        /// button at once, then waits for any show or hide animation to finish before it checks the
        /// count.
        /// </summary>
        public IEnumerator LearnSong(string song)
        {
            this.windButton.interactable = false;
            this.upButton.interactable = false;
            this.downButton.interactable = false;
            this.rotateButton.interactable = false;

            // A song not listed here matches no case, so only interaction is switched off and the
            // wait runs.
            switch (song)
            {
                case UPSONG:
                    this.upButton.gameObject.SetActive(true);
                    break;
                case DOWNSONG:
                    this.downButton.gameObject.SetActive(true);
                    break;
                case ROTATESONG:
                    this.rotateButton.gameObject.SetActive(true);
                    break;
            }

            yield return new WaitWhile(() => { return this.animationPlaying; });

            switch (song)
            {
                case UPSONG:
                    // When the count already equals this song's position, the song counts as known
                    // and the coroutine ends without animating anything.
                    if (this.songsLearned == 2)
                    {
                        yield break;
                    }
                    this.upButton.gameObject.SetActive(true);
                    // The static image is disabled and the button's own Animator gets the "Learn"
                    // trigger; the count is then moved to this song's position.
                    this.upButton.GetComponent<Image>().enabled = false;
                    this.upButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                    this.upButton.GetComponent<Animator>().SetTrigger("Learn");
                    this.songsLearned = 2;
                    break;
                case DOWNSONG:
                    if (this.songsLearned == 3)
                    {
                        yield break;
                    }
                    this.downButton.gameObject.SetActive(true);
                    this.downButton.GetComponent<Image>().enabled = false;
                    this.downButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                    this.downButton.GetComponent<Animator>().SetTrigger("Learn");
                    this.songsLearned = 3;
                    break;
                case ROTATESONG:
                    if (this.songsLearned == 4)
                    {
                        yield break;
                    }
                    this.rotateButton.gameObject.SetActive(true);
                    this.rotateButton.GetComponent<Image>().enabled = false;
                    this.rotateButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                    this.rotateButton.GetComponent<Animator>().SetTrigger("Learn");
                    this.songsLearned = 4;
                    break;
            }
        }

        /// <summary>
        /// Looks up the script keyed by the current location id plus the song suffix (id LS100 with
        /// WINDSONG gives "LS100-windsong") and passes it to the script handler. The button is
        /// shown as selected, and the dance starts except in LS220 and LS210.
        /// </summary>
        public void PlaySong(string song)
        {
            switch (song)
            {
                case WINDSONG:
                    this.myScript = GameContainer.GetGC().ActLS.ActScriptHandler.GetScriptWithKey(GameContainer.GetGC().ActLS.lsID + "-windsong");
                    GameContainer.GetGC().ActLS.ActScriptHandler.HandleScript(this.myScript, true);
                    this.windButton.OnSelect(null);
                    if (GameContainer.GetGC().ActLS.lsID != "LS220" && GameContainer.GetGC().ActLS.lsID != "LS210")
                        GameContainer.GetGC().ActLS.StartFosfosDancingToSong(song);
                    break;

                case UPSONG:
                    this.myScript = GameContainer.GetGC().ActLS.ActScriptHandler.GetScriptWithKey(GameContainer.GetGC().ActLS.lsID + "-upsong");
                    GameContainer.GetGC().ActLS.ActScriptHandler.HandleScript(this.myScript, true);
                    this.upButton.OnSelect(null);
                    if (GameContainer.GetGC().ActLS.lsID != "LS220" && GameContainer.GetGC().ActLS.lsID != "LS210")
                        GameContainer.GetGC().ActLS.StartFosfosDancingToSong(song);
                    break;

                case DOWNSONG:
                    this.myScript = GameContainer.GetGC().ActLS.ActScriptHandler.GetScriptWithKey(GameContainer.GetGC().ActLS.lsID + "-downsong");
                    GameContainer.GetGC().ActLS.ActScriptHandler.HandleScript(this.myScript, true);
                    this.downButton.OnSelect(null);
                    if (GameContainer.GetGC().ActLS.lsID != "LS220" && GameContainer.GetGC().ActLS.lsID != "LS210")
                        GameContainer.GetGC().ActLS.StartFosfosDancingToSong(song);
                    break;

                case ROTATESONG:
                    this.myScript = GameContainer.GetGC().ActLS.ActScriptHandler.GetScriptWithKey(GameContainer.GetGC().ActLS.lsID + "-rotatesong");
                    GameContainer.GetGC().ActLS.ActScriptHandler.HandleScript(this.myScript, true);
                    this.rotateButton.OnSelect(null);
                    if (GameContainer.GetGC().ActLS.lsID != "LS220" && GameContainer.GetGC().ActLS.lsID != "LS210")
                        GameContainer.GetGC().ActLS.StartFosfosDancingToSong(song);
                    break;
            }

            // In pointer mode, the selected look applied by OnSelect above is cleared again on all
            // buttons, so it stays only with a controller.
            if (!SeldevexContainer.GetTheSeldevex().IsControllerVersion)
            {
                this.windButton.OnDeselect(null);
                this.upButton.OnDeselect(null);
                this.downButton.OnDeselect(null);
                this.rotateButton.OnDeselect(null);
            }
        }

        /// <summary>
        /// Skip mode is switched on before the input changes. PlayHideAnimation switches it off at
        /// its end unless fromScript is true, in which case it stays on.
        /// </summary>
        public void Hide(bool fromScript)
        {
            this.stack.ActivateSkipMode();
            this.stack.RemoveInputEventDelegate(this.CloseFluteNose, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, 43);
            // Pops only when the top input element still holds the FluteNose map, so a map pushed
            // above it is not removed in its place.
            if (this.stack.GetCurrentElement().ContainsMap("FluteNose"))
            {
                this.stack.Pop();
            }
            SoundManager.GetSharedSoundManager().FadeInMusic();

            this.StartCoroutine(this.PlayHideAnimation(fromScript));
        }

        /// <summary>
        /// Reverses the show order: rotate, down, up, then wind. Each is made opaque, given the
        /// "Down" trigger and made transparent 0.4 s later. With four songs, 4 × 0.4 + 0.1 = 1.7 s
        /// pass before the panel object is deactivated.
        /// </summary>
        private IEnumerator PlayHideAnimation(bool fromScript)
        {
            this.animationPlaying = true;

            if (this.songsLearned == 4)
            {
                this.rotateButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                Animator[] rotateAnimators = this.rotateButton.GetComponentsInChildren<Animator>();
                foreach (var rotateAnimator in rotateAnimators)
                {
                    if (rotateAnimator.gameObject != this.gameObject)
                    {
                        rotateAnimator.SetTrigger("Down");
                    }
                }

                yield return new WaitForSeconds(0.4f);
                this.rotateButton.GetComponent<Image>().color = new Color(0f, 0, 0, 0);
            }

            if (this.songsLearned >= 3)
            {
                this.downButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                Animator[] downAnimators = this.downButton.GetComponentsInChildren<Animator>();
                foreach (var downAnimator in downAnimators)
                {
                    if (downAnimator.gameObject != this.gameObject)
                    {
                        downAnimator.SetTrigger("Down");
                    }
                }

                yield return new WaitForSeconds(0.4f);
                this.downButton.GetComponent<Image>().color = new Color(0f, 0, 0, 0);
            }

            if (this.songsLearned >= 2)
            {
                this.upButton.GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                Animator[] upAnimators = this.upButton.GetComponentsInChildren<Animator>();
                foreach (var upAnimator in upAnimators)
                {
                    if (upAnimator.gameObject != this.gameObject)
                    {
                        upAnimator.SetTrigger("Down");
                    }
                }
                yield return new WaitForSeconds(0.4f);
                this.upButton.GetComponent<Image>().color = new Color(0, 0, 0, 0f);
            }

            Animator[] windAnimators = this.windButton.GetComponentsInChildren<Animator>();
            foreach (var windAnimator in windAnimators)
            {
                if (windAnimator.gameObject != this.gameObject)
                {
                    windAnimator.SetTrigger("Down");
                }
            }

            yield return new WaitForSeconds(0.4f);
            this.windButton.GetComponent<Image>().color = new Color(0f, 0, 0, 0);

            yield return new WaitForSeconds(0.1f);

            this.gameObject.SetActive(false);
            // Clears the location's controller-update pause flag once the panel is gone.
            GameContainer.GetGC().ActLS.pauseControllerUpdate = false;
            if (!fromScript)
            {
                this.stack.DeactivateSkipMode();
            }
            this.animationPlaying = false;
        }

        /// <summary>
        /// Input callback bound in Show. It is ignored while sequence mode is on or an animation
        /// runs; otherwise it closes the panel through the interface manager's
        /// HideFluteNoseInterface, passing false.
        /// </summary>
        private void CloseFluteNose(InputActionEventData obj)
        {
            if (!SeldevexContainer.GetTheSeldevex().SeqModeON && !this.animationPlaying)
            {
                GameContainer.GetGC().ActInterface.HideFluteNoseInterface(false);
            }
        }

        private void OnDestroy()
        {
            // Drops the reference to the shared input stack.
            this.stack = null;
        }
    }
}
