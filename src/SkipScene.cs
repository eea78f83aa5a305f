/*
 * Shows a localized skip hint over a movie sequence and, on a second input, stops all audio and
 * jumps to the credits or to a target screen. Keys go through Update, where any key shows the hint
 * and Space skips. The controller action registered on the Rewired stack goes through OnClick,
 * which skips only on the controller version. The hint hides itself after three seconds, and the
 * skipped flag makes the jump happen once.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.Sound;
using RaltaVan.GameState;
using RewiredExtension;

public class SkipScene : MonoBehaviour {
	public string toLoadScreen;
	public string entryPoint;
	public string characterID;

	private bool IsMessageVisible = false;
	public Text message;

	private RewiredStack stack;

	void Start() {
		if (SeldevexContainer.GetTheSeldevex().DebugIntroOutro) {
			// Destroy takes effect at the end of the frame, so the rest of Start still runs and
			// OnDestroy later removes the input it registers.
			Destroy(gameObject);
		}
		if (SeldevexContainer.GetTheSeldevex().IsMobile) {
			message.fontSize *= 2;
		}
		SubscribeInput();
	}

	void SetMessageText() {
		message.font = SeldevexContainer.GetTheSeldevex().LocalizationHandler.CurrentSubtitleFont;
		if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
			message.text = SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizedTextForMenu("skip_movie_controller_xbox", true);
		} else if (SeldevexContainer.GetTheSeldevex().IsMobile) {
			message.text = SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizedTextForMenu("skip_movie_mobile", true);
		} else {
			message.text = SeldevexContainer.GetTheSeldevex().LocalizationHandler.GetLocalizedTextForMenu("skip_movie_standalone", true);
		}
	}

	#region rewired support
	void SubscribeInput() {
		stack = RewiredExtension.RewiredStack.GetStack();
		stack.Push(RewiredExtension.InputMaps.SEQ_CHECK_SKIP_CONTROLS);
		RewiredExtension.RewiredExtension.AddInputEventDelegate(stack, OnClick, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 90);
	}

	void UnsubscribeInput() {
		stack.Pop();
		RewiredExtension.RewiredExtension.RemoveInputEventDelegate(stack, OnClick, Rewired.UpdateLoopType.Update, Rewired.InputActionEventType.ButtonJustPressed, 90);
	}

	void Update() {
		// Skip mode on the stack is cleared every frame while this component is alive.
		if (stack.IsInSkipMode()) {
			stack.DeactivateSkipMode();
		}
		// Nothing reacts while the movie is playing or after skipping, and the controller version
		// is left to OnClick.
		if (SeldevexContainer.GetTheSeldevex().moviePlayer.MovieIsPlaying || SeldevexContainer.GetTheSeldevex().IsControllerVersion || skipped) {
			return;
		}
		if (!IsMessageVisible) {
			// press any button to show skip message
			if (Input.anyKeyDown) {
				ShowMessage();
			}
		} else if (Input.GetKeyDown(KeyCode.Space)) {
			Skip();
		}
	}

	public void OnClick() {
		// Forwards empty event data, which the overload below does not read.
		OnClick(new Rewired.InputActionEventData());
	}

	public void OnClick(Rewired.InputActionEventData data) {
		if (SeldevexContainer.GetTheSeldevex().moviePlayer.MovieIsPlaying || skipped) {
			return;
		}
		if (!IsMessageVisible) {
			ShowMessage();
		} else if (SeldevexContainer.GetTheSeldevex().IsControllerVersion) {
			Skip();
		}
	}
	#endregion

	void ShowMessage() {
		IsMessageVisible = true;
		SetMessageText();
		// Invoke finds HideMessage by name, so renaming that method breaks the timeout.
		Invoke("HideMessage", 3f);
	}

	void HideMessage() {
		message.text = string.Empty;
		IsMessageVisible = false;
	}

	private bool unsubscribeInputWithSkip = false;

	bool skipped = false;
	void Skip() {
		if (skipped) return;
		skipped = true;
		HideMessage();

		SoundManager.GetSharedSoundManager().StopAtmo();
		SoundManager.GetSharedSoundManager().StopMusic();
		SoundManager.GetSharedSoundManager().StopSpeechFile();
		SoundManager.GetSharedSoundManager().StopAllSFX();

		// "CREDIT" is a special target that starts the credits instead of loading a screen.
		if (toLoadScreen == "CREDIT") {
			GameContainer.GetGC().ActLS.BubbleManager.SkipBubble();
			SeldevexContainer.GetTheSeldevex().StartCredits();
		} else {
			GameStates.GetSharedGameDataInstance().SetCustomDataSetEntry("changedScreenWithChar", characterID);
			// Drops the first two characters of the screen id; "AB12" with entryPoint "3" gives
			// "EN_12.3". An id shorter than two characters makes Substring throw.
			string name = toLoadScreen.Substring(2);
			string entrypoint = "EN_" + name + "." + entryPoint;
			SeldevexContainer.GetTheSeldevex().SeqModeON = false;
			GameContainer.GetGC().ActInterface.noMoreInterfaces = false;
			GameContainer.GetGC().ActInterface.HideSkriptSkipButton();
			if (GameContainer.GetGC().ActLS) {
				GameContainer.GetGC().ActLS.RequestChangeScreenToID(toLoadScreen, entrypoint);
			}
		}
	}

	void OnDestroy() {
		// Pops the map pushed in Start and removes the handler.
		UnsubscribeInput();
	}
}
