/*
 * Runs the option-picking side of a conversation. StartDialog puts a DialogHandler on this
 * GameObject, connects its events to the location screen and pushes the dialogue input map. Each
 * advance comes from confirm input, the advance button or a "stepActionDone" event passed through
 * BubbleFinished, and asks the handler to advance. When the handler has nothing left, the manager
 * either closes the dialog (if ExitFlag is set) or builds a row of option buttons from a prefab,
 * lays them out, animates them in and links them for controller navigation. ExitDialog undoes all
 * of this, so each StartDialog must be matched by one ExitDialog.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using RewiredExtension;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RaltaVan.Dialog;
using RaltaVan.Events;
using RaltaVan.GameState;
using RaltaVan.Localization;
using RaltaVan.Screen.Elements;
using RaltaVan.Script;
using RaltaVan.SpeechBubble;

namespace RaltaVan.Interface.Dialog
{
	/// <summary>
	/// Serialized _bubbler is still assigned separately; it is the instance AdvancePressed uses to
	/// skip bubbles.
	/// </summary>
	[RequireComponent(typeof(BubbleManager))]
	public class DialogManager : MonoBehaviour 
	{
		/// <summary>
		/// Options from the previous build; IsFresh checks new options against this set by UID.
		/// </summary>
		private List<DialogOption> _currentOptions = new List<DialogOption>();
		/// <summary>
		/// Option elements in display order; the index sets both horizontal offset and navigation
		/// neighbours.
		/// </summary>
		private List<DialogInterfaceElement> _optionButtons  = new List<DialogInterfaceElement>();
		public const float OPTION_FADEOUT_TIME = 0.15f;
		/// <summary>
		/// Alpha the button group is dimmed to after a choice, until FadeInCurrentOptionElements
		/// sets it back to 1.
		/// </summary>
		public const float OPTION_FADEOUT_ALPHA = 0.3f;
		
		/// <summary>
		/// While true, confirm input advances text instead of picking the selected option; cleared
		/// once the handler has nothing left to advance.
		/// </summary>
		private bool _advanceActivated;
		/// <summary>
		/// Horizontal spacing between option elements: element i gets x = i * 120.
		/// </summary>
		private int _elementGap = 120;
		
		[SerializeField] private RectTransform	_dialogElementsContainer;
		[SerializeField] private DialogExitButton	_exitButton;
		[SerializeField] private DialogGoUpButton	_goUpButton;
		[SerializeField] private GameObject		_dialogElementPrefab;
		[SerializeField] private BubbleManager 		_bubbler;
		[SerializeField] private GameObject			_interfaceCanvas;
		[SerializeField] private CanvasGroup		_buttonGroup;
		[SerializeField] private GameObject			_advanceButton;
		[SerializeField] private GameObject			_background;
		[SerializeField] private Symbology backSymbology;
		
		/// <summary>
		/// Component added to this GameObject by StartDialog and destroyed there or in ExitDialog;
		/// IsDialog reports whether one exists.
		/// </summary>
		private DialogHandler _currentHandler;
		/// <summary>
		/// Block ID seen by the last LoadOptions; a different ID marks a new round with an animated
		/// swap.
		/// </summary>
		private int _currentBlock;
		private LocationScreen.LocationScreen _ls;
		private LocationScreen.PlayerSprite _player;
		
		//Skip Button Subscriptions
		private RewiredStack stack;
		private bool unsubscribeWithSkip = false;
		
		//Keyboard Controller Subscriptions
		private int _lastPressedElementID = 0;
		/// <summary>
		/// Set by elements through OnDialogueOptionSelected and cleared whenever the option
		/// elements are destroyed.
		/// </summary>
		private DialogInterfaceElement selectedElement = null;
		
		//Animation
		private bool _animating;
		/// <summary>
		/// Set when a non-animated rebuild holds options not in the previous set; it triggers the
		/// slide-in and is cleared when ShowOptionsAnimation ends.
		/// </summary>
		private bool _freshAnimationFlag = false;

		public bool IsDialog {
			get { return _currentHandler != null; }
		}
		
		/// <summary>
		/// Set by ExitPressed; when advancing runs out with this set, HandleAdvanceDialogue closes
		/// the dialog. ExitDialog clears it.
		/// </summary>
		public bool ExitFlag { get; set; }
		
		private void Awake()
		{
			//Skip Button
			stack = RewiredStack.GetStack();
			
			// Controller builds collapse the exit and go-up buttons to zero scale rather than
			// deactivating them, so their activeSelf, which OnCancel checks, is unchanged; the
			// back prompt is shown instead.
			if(SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				_goUpButton.scaleX = 0f;
				_goUpButton.scaleY = 0f;
				_exitButton.scaleX = 0f;
				_exitButton.scaleY = 0f;
			} else {
				backSymbology.textLabel.enabled = false;
				backSymbology.image.enabled = false;
			}

			_currentOptions = new List<DialogOption>();
			_background.SetActive(false);
			
			// Falls back to a tag lookup when the canvas is not set in the inspector.
			if( _interfaceCanvas == null)
				_interfaceCanvas = GameObject.FindGameObjectWithTag("InterfaceCanvas");
				
			_advanceButton.SetActive(false);

			// Option names that are never greyed out in ShowOptions; ArrayList.Contains compares
			// exact strings, so case and spelling must match the option's Name.
			noGreying = new System.Collections.ArrayList();
			noGreying.Add("ritual");
			noGreying.Add("kaktus zeichnen");
			noGreying.Add("cactus painting");
			noGreying.Add("fahrgast kontrollieren");
			noGreying.Add("security check");
			noGreying.Add("runterlied");
			noGreying.Add("down song");
			noGreying.Add("tunnel unter brunnen");
			noGreying.Add("tunnel under the fountain");

		}
		
		public DialogHandler StartDialog(string filename, int did, LocationScreen.LocationScreen ls)
		{
			// tutorial
			if (GameStates.GetSharedGameDataInstance ().GetCustomDataSetEntry ("firstDialog") == "EMPTY") 
			{
				Debug.Log ("first dialog, starting tutorial for dialog");
				GameStates.GetSharedGameDataInstance ().SetCustomDataSetEntry ("firstDialog", "done");
				ls.StartTutorialScreen ("Dialog");
			}

			// Pushes one input map per call; ExitDialog pops it.
			SubscribeInput();
			
			_currentOptions.Clear();
			
			// Clears elements left from an earlier dialog. Destroy only takes effect at frame end,
			// so DetachChildren empties the container right away.
			foreach(DialogInterfaceElement element in _optionButtons) 
			{
                Destroy(element.gameObject);
			}

            _dialogElementsContainer.DetachChildren();
			_optionButtons.Clear();
			
			_ls = ls;
			
			// Any earlier handler is replaced, not reused.
			if(_currentHandler != null)
			{
				Destroy(_currentHandler);
				_currentHandler = null;
			}
			
			_background.SetActive(true);
			_advanceButton.SetActive(true);
			
			_interfaceCanvas.GetComponent<InterfaceContainer>().PrepareForDialog();
			_currentHandler = DialogHandler.CreateaAndAdDialogHandler(gameObject, did, filename);
			_ls.tempDH = _currentHandler;
			_currentHandler.AddEventListener<DialogHandlerEvent>("showTextOnScreen", _ls.OnRCVDHEvent);
			_currentHandler.AddEventListener<DialogHandlerEvent>("dialogScriptFound", _ls.OnRcvDHScriptEvent);
			
			// If OnDialogLoaded returns false, the dialog advances at once with firstRun set, so
			// options show without first hiding a previous row.
			var dialogFound = _currentHandler.OnDialogLoaded();

			_advanceActivated = true;
			// From here on, each finished script step advances the dialog through BubbleFinished.
			_ls.AddEventListener<ScriptEvent>("stepActionDone", BubbleFinished);
			if(!dialogFound)
			{
				HandleAdvanceDialogue(true);
			}

			// For dialog IDs 85 and 235 the back controls are hidden completely; ShowOptions
			// repeats this because it turns backSymbology on again.
			if (_currentHandler.actDialogID == 85 || _currentHandler.actDialogID == 235) {
				_exitButton.gameObject.SetActive(false);
				_goUpButton.gameObject.SetActive(false);
				backSymbology.gameObject.SetActive(false);
			}
			//in geheimes Buero
			if (_currentHandler.actDialogID == 220) {
				if(_goUpButton.gameObject.activeSelf) {
					_exitButton.gameObject.SetActive(false);
					_goUpButton.gameObject.SetActive(false);
					backSymbology.gameObject.SetActive(false);
				}
			}

			return _currentHandler;
		}
		
		/// <summary>
		/// Ignored while the location screen runs a dialog script, so script steps do not advance
		/// the text.
		/// </summary>
		public void BubbleFinished(ScriptEvent e) {
			if(!_ls.inDialogScript) {
				HandleAdvanceDialogue();
			}
		}

		public void HandleGreetings ()
		{
			_advanceActivated = true;
			// Listens on GameContainer's active location screen rather than on _ls.
			GameContainer.GetGC().ActLS.AddEventListener<ScriptEvent>("stepActionDone", BubbleFinished);
		}
		
		public void HandleAdvanceDialogue(bool firstRun = false) {
			if (_currentHandler == null)
			{
				return;
			}
			
			_ls.StopLipSyncTriggered();
			
			// True means more text is pending; the listener stays so the next finished step
			// advances again.
			if (_currentHandler.AdvanceDialogue())
			{
				return;  
			}

			// Nothing is left to advance, so step events stop. Then either close or show options.
			_ls.RemoveListener<ScriptEvent>("stepActionDone", BubbleFinished);

			_advanceActivated = false;
			
			if(ExitFlag)
			{
				_ls.RemoveSpeechBubbleTriggered ();
				_ls.StopLipSyncTriggered();
				if (_ls.robert != null)
					_ls.robert.StopTalk();
				if (_ls.laura != null)
					_ls.laura.StopTalk();
				
				// Options play their hide animation first; CloseDialog runs only when it
				// completes.
				HideCurrentOptions (true, () => CloseDialog());
			}
			else	
			{
				// Restores full alpha and raycasts, undoing FadeOutCurrentOptionElements, before
				// new options are built.
				FadeInCurrentOptionElements();
				LoadOptions(_currentHandler.ShowOptions(), firstRun);
			}
		}

		private void CloseDialog()
		{
			ExitDialog();

			var fc = SeldevexContainer.GetTheSeldevex();

			// Autosave happens only after ExitDialog has torn down the dialog UI.
			if( GameContainer.GetGC().ActLS.lsID != "LS75" ) // no save in pachinko
			{
				fc.TriggerAutoSave();
				fc.ShowSaveAnim();
			}
		}

		public void AdvancePressed()
		{
			if (_advanceActivated) {
				// Skips the running bubble before advancing, so one press does not wait out the
				// current line.
				_bubbler.SkipBubble ();
				HandleAdvanceDialogue ();
			}
		}
		
		private void FadeInCurrentOptionElements()
		{
			_buttonGroup.alpha = 1.0f;
			_buttonGroup.interactable = true;
			_buttonGroup.blocksRaycasts = true;
			
			_animating = false;
		}
		
		/// <summary>
		/// Picks how to swap options. firstRun shows them animated with nothing to hide. A changed
		/// block hides the old row animated, then shows the new one animated. The same block hides
		/// instantly and rebuilds without animation, where IsFresh marks additions. Example:
		/// previous UIDs {1,2}, new {1,2,3} gives one fresh option.
		/// </summary>
		private void LoadOptions(List<DialogOption> options, bool firstRun) 
		{ 
            if(SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				_goUpButton.scaleX = 0f;
				_goUpButton.scaleY = 0f;
				_exitButton.scaleX = 0f;
				_exitButton.scaleY = 0f;
				backSymbology.textLabel.enabled = true;
				backSymbology.image.enabled = true;
            } else {
				_goUpButton.scaleX = 1f;
				_goUpButton.scaleY = 1f;
				_exitButton.scaleX = 1f;
				_exitButton.scaleY = 1f;
				backSymbology.textLabel.enabled = false;
				backSymbology.image.enabled = false;
			}

			bool newRound = false;
			
			if(_currentBlock != _currentHandler.actDialogBlock.BlockID)
			{
				newRound = true;
				_currentBlock = _currentHandler.actDialogBlock.BlockID;
			}
			if (firstRun)
			{
				ShowOptions(options, true);
				return;
			}
			if(newRound) 
			{
				_lastPressedElementID = 0;
				HideCurrentOptions(true, () => 
				{
					// _currentOptions is replaced before ShowOptions, so IsFresh is not consulted
					// on this animated path.
					_currentOptions = options;
					ShowOptions(options, true);
				});
			} 
			else 
			{
				HideCurrentOptions (false);
				ShowOptions(options, false);
			}
		}

		/// <summary>
		/// StopAllCoroutines cancels any running show or hide animation, so two never walk the same
		/// list. With no buttons, the instant branch still calls onComplete. That branch only hides
		/// elements; ShowOptions destroys them later.
		/// </summary>
		public void HideCurrentOptions(bool animated, System.Action onComplete = null)
		{
			_animating = true;

            StopAllCoroutines();
			
			if(animated && _optionButtons.Count > 0)
			{
				_buttonGroup.interactable = false;
				StartCoroutine(HideOptionsAnimation(onComplete));
			}
			else
			{
				foreach (var element in _optionButtons) {
					element.Visible = false;
				}
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}
		
		/// <summary>
		/// Hides elements one after another, waiting for each to stop animating, then destroys them
		/// all before calling onComplete.
		/// </summary>
		private IEnumerator HideOptionsAnimation(System.Action onComplete)
		{
			foreach(var option in _optionButtons)
			{
				option.Animation.gameObject.SetActive(true);
				option.Animation.PlayTransDown();
				
				yield return new WaitWhile(() => option.Animation.Animating);
				
                option.Visible = false;
			}
			CleanUpAfterAnimation();

			if (onComplete != null)
			{
				onComplete();
			}
		}

        private void CleanUpAfterAnimation()
		{
			selectedElement = null;
			
			foreach(var element in _optionButtons) 
			{
				Destroy(element.gameObject);
			}
			
            // Detached at once because Destroy is deferred, so newly added elements are not mixed
            // with dying ones.
            _dialogElementsContainer.DetachChildren();

			_optionButtons.Clear();
		}

		System.Collections.ArrayList noGreying;
		private void ShowOptions(List<DialogOption> options, bool animated) 
		{
			// Destroys the previous row first, which also clears selectedElement.
			CleanUpAfterAnimation();
			
			var index = 0;
			int fresh = 0;
			
			_buttonGroup.interactable = false;
			_exitButton.Visible = false;
			_goUpButton.Visible = false;
			backSymbology.gameObject.SetActive(false);
			
			var animations = new List<InterfaceElementTransAnim>();
			
			foreach(var o in options)
			{
				// Graphic path is "GFX_D_<dialog>.<block*10>.<uid*10>"; dialog 12, block 3, UID 4
				// gives "GFX_D_12.30.40".
				var block = _currentHandler.actDialogBlock.BlockID * 10;
				var uid = o.UID * 10;
				var path = "GFX_D_" + _currentHandler.actDialogID + "." + block + "." + uid;
				
				var name = o.Name;
				
				var elementObject = Instantiate(_dialogElementPrefab);
				var element = elementObject.GetComponent<DialogInterfaceElement>();
				element.transform.SetParent(_dialogElementsContainer, false);
				element.Init(path, o.UID, _buttonGroup, this);
				element.SetDescriptionText(name);
				// Greying applies only outside the listed dialog IDs, outside dialog 220 and 235
				// and for names not in noGreying; even then only options marked GreyedOut are
				// greyed.
				if(_currentHandler.actDialogID != 71 &&
					_currentHandler.actDialogID != 72 &&
					_currentHandler.actDialogID != 73 &&
					_currentHandler.actDialogID != 85 &&
					_currentHandler.actDialogID != 105) {
					// block holds BlockID * 10, so 20 here means block ID 2.
					if (_currentHandler.actDialogID != 90 || block != 20) { // no greying in kuehltheke betrag, light path
						if (_currentHandler.actDialogID != 220 && _currentHandler.actDialogID != 235 && !noGreying.Contains(name))
						{ //in geheimes Buero
							if(o.GreyedOut) {
								element.GreyOut();
							}
						}
						
					}
				}
				// Third element (index 2) sits at x = 240.
				element.x = index * _elementGap;
				_optionButtons.Add(element);
				
				// Animated elements are queued and revealed in order later. Otherwise elements
				// show at once, and only fresh ones keep their animation object for the slide-in.
				if (animated)
				{
					_animating = true;
					animations.Add(element.Animation);
				}
				else
				{
					_animating = false;
					element.Visible = true;
					element.Animation.gameObject.SetActive(false);
					element.fresh = IsFresh(o);

					if (element.fresh)
					{
						fresh++;
						element.Animation.gameObject.SetActive(true);
						_freshAnimationFlag = true;
						_animating = true;
					}
				}
				index ++;
			}
			
			// Root blocks offer exit, child blocks offer go-up; the back prompt text follows the
			// same rule.
			_exitButton.Visible = !_currentHandler.actDialogBlock.HasFather;
			_goUpButton.Visible =  _currentHandler.actDialogBlock.HasFather;
			backSymbology.gameObject.SetActive(true);
			var st = SeldevexContainer.GetTheSeldevex().LocalizationHandler;
			if (_currentHandler.actDialogBlock.HasFather) {
				backSymbology.SetText (SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizedTextForMenu ("save_back"));
			} else {
				backSymbology.SetText (SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizedTextForMenu ("quit"));
			}
			backSymbology.SetFont (SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentMenuFont);
			if (_currentHandler.actDialogID == 85 || _currentHandler.actDialogID == 235) {
			
				_exitButton.gameObject.SetActive(false);
				_goUpButton.gameObject.SetActive(false);
				backSymbology.gameObject.SetActive(false);
			}
			//im geheimen Buero
			if (_currentHandler.actDialogID == 220) {
				if(_goUpButton.gameObject.activeSelf) {
					_goUpButton.gameObject.SetActive(false);
					backSymbology.gameObject.SetActive(false);
				}
				
			}
			
			// Stored after the IsFresh calls, so the next comparison is against this set.
			_currentOptions = options;
			
			// The container starts shifted right by half a gap per fresh option, then slides for
			// 0.5 s to the centred x before the fresh elements animate. With 4 options and 1
			// fresh: 960 - 180 + 60 = 840, sliding to 780.
			if (_freshAnimationFlag)
			{
				var elementCount = _optionButtons.Count;
				var p = new Vector2
				{
					x = Mathf.Round(960 - elementCount * 90 * 0.5f + fresh * _elementGap * 0.5f),
					y = _dialogElementsContainer.position.y
				};
				
				_dialogElementsContainer.position = p;
				
				_dialogElementsContainer.DOMoveX(960 - elementCount * 90 * 0.5f, 0.5f, false).SetEase(Ease.InOutExpo)
					.OnComplete(() =>
				{
					var transAnimations = new List<InterfaceElementTransAnim>();
					
					foreach(var element in _optionButtons)
					{
						if(element.fresh)
						{
							transAnimations.Add(element.Animation);
						}
					}
					StartCoroutine(ShowOptionsAnimation(transAnimations));
				});
				
				InitNavigation();
			}
			else
			{
				var elementCount = _optionButtons.Count;
				var p = new Vector2
				{
					x = Mathf.Round(960 - elementCount * 90 * 0.5f),
					y = _dialogElementsContainer.position.y
				};
				
				_dialogElementsContainer.position = p;
				
				InitNavigation();
				
				if(animated)
				{
					StartCoroutine(ShowOptionsAnimation(animations));
				}
				else
				{
					// Without animation the row is usable immediately; controllers reselect the
					// last pressed option, or the first if it is gone.
					_buttonGroup.interactable = true;
					if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
						var optToSelect = _optionButtons.Find(e => e.optionID == _lastPressedElementID);
						(optToSelect ? optToSelect : _optionButtons[0]).Button.Select();
					}
				}
			}
		}
        /// <summary>
        /// One button gets no navigation so left/right do nothing. Several get explicit links that
        /// wrap, so with 3 buttons left from the first goes to the third. With none nothing is set.
        /// </summary>
        private void InitNavigation ()
		{
			if (_optionButtons.Count == 1) {
				Navigation temp;
				temp = new Navigation();
				temp.mode = Navigation.Mode.None;
				_optionButtons[0].Navigation = temp;
				
			} else if (_optionButtons.Count > 1) {
				for (int i = 0; i < _optionButtons.Count; i++) {
					Navigation temp = _optionButtons[i].Navigation;
					temp.mode = Navigation.Mode.Explicit;
					if (i == 0) {
						temp.selectOnRight = _optionButtons[i + 1].Button;
						temp.selectOnLeft = _optionButtons[_optionButtons.Count-1].Button;
					} else if (i == _optionButtons.Count - 1) {
						temp.selectOnLeft = _optionButtons[i-1].Button;
						temp.selectOnRight = _optionButtons[0].Button;
					} else {
						temp.selectOnRight = _optionButtons[i + 1].Button;
						temp.selectOnLeft = _optionButtons[i - 1].Button;
					}
					_optionButtons[i].Navigation = temp;
				}
			}
		}
		/// <summary>
		/// Switches to controller input while a dialog runs: rebuilds navigation, restores the
		/// selection and shows the back prompt instead of the buttons.
		/// </summary>
		public void EnableController() {
			InitNavigation();
			var optToSelect = _optionButtons.Find(e => e.optionID == _lastPressedElementID);
			(optToSelect ? optToSelect : _optionButtons[0]).Button.Select();
			_goUpButton.scaleX = 0f;
			_goUpButton.scaleY = 0f;
			_exitButton.scaleX = 0f;
			_exitButton.scaleY = 0f;
			backSymbology.textLabel.enabled = true;
			backSymbology.image.enabled = true;
		}
		public void EnableMouse() {
			_goUpButton.scaleX = 1f;
			_goUpButton.scaleY = 1f;
			_exitButton.scaleX = 1f;
			_exitButton.scaleY = 1f;
			backSymbology.textLabel.enabled = false;
			backSymbology.image.enabled = false;
		}

		/// <summary>
		/// Reveals elements one at a time, waiting until each animation object deactivates itself.
		/// Only then does the row become interactable and controller selection get restored.
		/// </summary>
		private IEnumerator ShowOptionsAnimation(List<InterfaceElementTransAnim> animations)
		{
			for(var i = 0; i < animations.Count; ++i)
			{
				var t = animations[i];
				t.PlayTransUp();
				
				yield return new WaitWhile(() => t.gameObject.activeSelf);
			}
			
			if (_freshAnimationFlag) 
			{
				_freshAnimationFlag = false;
			}
		
			_animating = false;
			_buttonGroup.interactable = true;
			if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
				var optToSelect = _optionButtons.Find(e => e.optionID == _lastPressedElementID);
				(optToSelect ? optToSelect : _optionButtons[0]).Button.Select();
			}
		}
		
		/// <summary>
		/// Linear scan by UID; if _currentOptions is empty, every option counts as fresh.
		/// </summary>
		private bool IsFresh(DialogOption gTopic)
		{
			var gTopicUID = gTopic.UID; 
			
			for (var i = 0; i < _currentOptions.Count; ++i) 
			{
				if(_currentOptions[i].UID == gTopicUID) 
				{
					return false;
				}
			}
			return true;
		}

        public void Pressed(DialogInterfaceElement button)
        {
			_lastPressedElementID = button.optionID;
			
			_ls.AddEventListener<ScriptEvent>("stepActionDone", BubbleFinished);
			// Cleared so the next stepActionDone reaches HandleAdvanceDialogue through
			// BubbleFinished.
			_ls.inDialogScript = false;

			_currentHandler.HandleSelection(button.optionID);
			FadeOutCurrentOptionElements();
			
			_advanceActivated = true;
			// Clears the UI selection so the chosen option's highlight does not linger while text
			// plays.
			EventSystem.current.SetSelectedGameObject(null);
        }
        /// <summary>
        /// Only stops step events; the dialog UI and handler stay until ExitDialog.
        /// </summary>
        public void ForceExit() {
            _ls.RemoveListener<ScriptEvent>("stepActionDone", BubbleFinished);
        }
        private void FadeOutCurrentOptionElements()
		{
			_buttonGroup.alpha = OPTION_FADEOUT_ALPHA;
			_buttonGroup.interactable = false;
		}

        /// <summary>
        /// Same as OnCancel, except dialog 85 ignores cancel.
        /// </summary>
        void CancelPressed(RaltaVan.Events.Event e)
		{
			//wait5nights office
			if (_currentHandler.actDialogID == 85) {
				return;
			}

			if (_goUpButton.gameObject.activeSelf) {
				GoUpPressed();
			} else if (_exitButton.gameObject.activeSelf) {
				ExitPressed();
			}
		}
		
		public void ExitPressed()
		{
			// A non-interactable group blocks the exit, including repeat presses while it is
			// already exiting.
			if(!_buttonGroup.interactable)
			{
				return;
			}
			_buttonGroup.interactable = false;

			_optionButtons.ForEach(x => x.Button.OnDeselect(null));

			_animating = true;
			_advanceActivated = true;
			
			// The actual close happens later, when advancing runs out and HandleAdvanceDialogue
			// sees this flag.
			ExitFlag = true; 
			_ls.AddEventListener<ScriptEvent>("stepActionDone", BubbleFinished);
			_currentHandler.HandleExit();
		}

		/// <summary>
		/// Unlike ExitPressed, this leaves ExitFlag unset and rebuilds options from the handler
		/// straight away; LoadOptions animates the swap if the handler's block changed.
		/// </summary>
		public void GoUpPressed()
		{
			if(!_buttonGroup.interactable)
			{
				return;
			}
			
			_optionButtons.ForEach(x => x.Button.OnDeselect(null));
			
			_currentHandler.HandleExit();
			_animating = true;
			LoadOptions(_currentHandler.ShowOptions(), false);
			FadeInCurrentOptionElements();
		
			_advanceActivated = false;
			_buttonGroup.interactable = false;
		}
		
		public void ExitDialog()
		{
			ExitFlag = false;
			// Pops the input map pushed in StartDialog and removes both input delegates.
			UnsubscribeInput();
			//if dialog partner stop talk anim
			if (_ls.robert != null)
				_ls.robert.StopTalk();
			if (_ls.laura != null)
				_ls.laura.StopTalk();

			_ls.RemoveListener<ScriptEvent>("stepActionDone", BubbleFinished);
			
			_buttonGroup.interactable = false;
			// Alpha 0 plus no raycasts makes the option area invisible and click-through.
			_buttonGroup.alpha = 0f;
			_buttonGroup.blocksRaycasts = false;
			_background.SetActive(false);
			_advanceButton.SetActive(false);
			backSymbology.gameObject.SetActive(false);
			_currentHandler.RemoveListener<DialogHandlerEvent>("showTextOnScreen", _ls.OnRCVDHEvent);
			_currentHandler.RemoveListener<DialogHandlerEvent>("dialogScriptFound", _ls.OnRcvDHScriptEvent);
			
			_ls.tempDH = null;
            _currentOptions.Clear();
			
			foreach(var element in _optionButtons) 
			{
                Destroy(element.gameObject);
			}

			_dialogElementsContainer.DetachChildren();
			_optionButtons.Clear();
			
			
			if(_currentHandler != null)
			{
			
				Destroy(_currentHandler);
				_currentHandler = null;
			}
			
			// Leaves dialog mode and, on mobile, brings the location screen's buttons back.
			GameContainer.GetGC().ActInterface.dialogeModeOn = false;
			if(SeldevexContainer.GetTheSeldevex().IsMobile)
			{
				_ls.actInterfaceManager.ShowMobileButtons();
			}
		}

		void OnDestroy()
		{
			// Stops option animations and pending invokes when the object is destroyed.
			StopAllCoroutines();
			CancelInvoke();
		}

		private void SubscribeInput() {
			stack.Push(InputMaps.DIALOGUE_CONTROLS);

            // Skip mode is turned off while dialogue controls are on the stack.
            stack.DeactivateSkipMode();

			// Back maps to OnCancel and UISubmit to OnConfirm, on the frame the button goes down.
			stack.AddInputEventDelegate(OnCancel, UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.Back);
			stack.AddInputEventDelegate(OnConfirm, UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.UISubmit);
		}

		private void UnsubscribeInput() {
			stack.Pop();

			// Removal needs the same handler, loop type, event type and action as
			// AddInputEventDelegate.
			stack.RemoveInputEventDelegate(OnCancel, UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.Back);
			stack.RemoveInputEventDelegate(OnConfirm, UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, (int)RInput.PlayerAction.UISubmit);
		}

		/// <summary>
		/// Go-up takes priority over exit; if neither object is active, cancel does nothing.
		/// </summary>
		private void OnCancel(InputActionEventData data)
		{
			if (_goUpButton.gameObject.activeSelf) {
				GoUpPressed();
			} else if (_exitButton.gameObject.activeSelf) {
				ExitPressed();
			}
		}

		/// <summary>
		/// Advancing text takes priority; an option is confirmed only when the row is interactable.
		/// </summary>
		private void OnConfirm(InputActionEventData data)
		{
			if(_advanceActivated) {
				AdvancePressed();
			} else if(_buttonGroup.interactable) {
				ConfirmSelectedElement();
			}
		}

		public void OnDialogueOptionSelected(DialogInterfaceElement button) {
			selectedElement = button;
		}

		private void ConfirmSelectedElement()
		{
			if(selectedElement != null) {
				Pressed(selectedElement);
			}
		}
	}
}
