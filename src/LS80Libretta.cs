/*
 * Drives a character with two parallel animation sets: a "04" set built around IDLE04 and a "05"
 * set built around IDLE05. Each set has a talk pose 1, two further poses reached from pose 1, and
 * transitions in and out. StartTalk, StopTalk and StartTransFor inspect the animation currently
 * playing to decide which set to use, then start a one-shot transition. RcvAnimationHandlerEvent
 * chains each finished transition to the pose or idle it leads to. During a talk the dynamics
 * counter triggers a blink every time it reaches dynCounterMax.
 */
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;

public class LS80Libretta : CharacterObject
{
    public LS80Libretta()
    {

    }

    /// <summary>
    /// Setup runs as soon as the engine wakes the object.
    /// </summary>
    void Awake() {
		Setup();
	}

	void OnDestroy()
	{
		// Removing the counter here covers destruction during a talk, when StopTalk has not run.
		RemoveDynamicsCounter();
	}

    public void Setup()
    {
        SetupAnimations();

        this.objectID = "CH_60";

        this.BubbleAnchorPointL = new UnityEngine.Vector2(1806.25f, -337.5f);
        this.BubbleAnchorPointR = new UnityEngine.Vector2(20, 500);

        this.ActScale = 1.0f;

		// DynamicsCounter compares dynCounter with this limit, so eyes blink each time the counter
		// reaches 4.0.
		this.dynCounterMax = 4.0f;

		// The listener is added after SetupAnimations so every name it switches on is already
		// registered.
		this.ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", RcvAnimationHandlerEvent);
    }

    public void SetupAnimations()
    {
        //General Animations
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE04, "Libretta_idle04_gefaengnis_gefesselt_ANI_80.200", true, string.Empty);
        // In both sets, transitions are registered with false and the poses and idles they end in
        // with true. The keys double as clip names except for the idles and specials.
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE04_TALK04_POS1, TRANS_IDLE04_TALK04_POS1, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK04_POS1, TALK04_POS1, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK04_POS1_POS2, TRANS_TALK04_POS1_POS2, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK04_POS2, TALK04_POS2, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK04_POS2_POS1, TRANS_TALK04_POS2_POS1, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK04_POS1_POS3, TRANS_TALK04_POS1_POS3, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK04_POS3, TALK04_POS3, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK04_POS3_POS1, TRANS_TALK04_POS3_POS1, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK04_POS_IDLE04, TRANS_TALK04_POS_IDLE04, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL04, "Libretta_special04_klopapier_malen", false, string.Empty);

        // SPECIAL05 and SPECIAL04 both end in IDLE05, which places the character in the 05 set
        // from then on.
        ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL05, "Libretta_special05_fesselnLos_ANI_80.220", false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(IDLE05, "Libretta_idle05_gefaengnis_frei_ANI_80.210", true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_IDLE05_TALK05_POS1, TRANS_IDLE05_TALK05_POS1, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK05_POS1, TALK05_POS1, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK05_POS1_POS2, TRANS_TALK05_POS1_POS2, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK05_POS2, TALK05_POS2, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK05_POS2_POS1, TRANS_TALK05_POS2_POS1, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK05_POS1_POS3, TRANS_TALK05_POS1_POS3, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK05_POS3, TALK05_POS3, true, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK05_POS3_POS1, TRANS_TALK05_POS3_POS1, false, string.Empty);
        ActAnimationHandler.AddGeneralAnimationInfo(TRANS_TALK05_POS1_IDLE05, TRANS_TALK05_POS1_IDLE05, false, string.Empty);

        //Mouth Animations
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_HAPPY, "Libretta_talk_mouth_happy_closed", false, string.Empty);
        // The happy mouth entries use the keys "default_closed" and "default_talk", and the
        // serious ones have their own keys.
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_HAPPY, "Libretta_talk_mouth_happy_loop", true, string.Empty);
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_CLOSED_SERIOUS, "Libretta_talk_mouth_serious_closed", false, string.Empty);
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_TALK_SERIOUS, "Libretta_talk_mouth_serious_loop", true, string.Empty);

        //Eyes Animations
        ActAnimationHandler.AddEyeAnimationInfo(EYES_OPEN, "Libretta_talk01_eyes_open", false, string.Empty);
        // A single open/blink pair serves every pose, and DynamicsCounter uses it to blink.
        ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK, "Libretta_talk01_eyes_blink", false, string.Empty);
    }

    public override void StartTalk()
	{
		// Before the character is in talking position, it first plays a transition into pose 1.
		// Once it is there, readiness is reported directly in the else branch.
		if (!InTalkingPos) {
            // Anything from the 04 set, including IDLE04 and its own transitions, enters through
            // the 04 transition. Every other animation, such as IDLE05 or a special, takes the 05
            // entry.
            switch(ActAnimationHandler.GetCurrentPlayingAnim()) {
                case IDLE04:
                case TRANS_IDLE04_TALK04_POS1:
                case TRANS_TALK04_POS_IDLE04:
                case TALK04_POS1:
                case TALK04_POS2:
                case TALK04_POS3:
                case TRANS_TALK04_POS1_POS2:
                case TRANS_TALK04_POS1_POS3:
                case TRANS_TALK04_POS2_POS1:
                case TRANS_TALK04_POS3_POS1:
                    ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE04_TALK04_POS1,false,false);
                    break;

                default:
                    ActAnimationHandler.PlayAnimationWithKey(TRANS_IDLE05_TALK05_POS1,false,false);
                    break;
            }
            // The counter is added while the entry transition is still running, so blinking starts
            // with it.
            AddDynamicsCounter();
            // ReadyToTalk is added as a second listener on the same end event. It runs alongside
            // RcvAnimationHandlerEvent, which chains the transition into its talk pose.
            ActAnimationHandler.AddEventListener<AnimationHandlerEvent>("animHandlerAnimREnd", ReadyToTalk);
		} else {
			Event re = new Event(EVENT_TYPE_READY_TO_TALK, true, null);
			DispatchEvent(re);
		}
	}


	public override void StopTalk()
	{
		// StopTalk does nothing unless a talk pose was reached, so calling it twice, or before
		// StartTalk, is harmless.
		if (!InTalkingPos) {
			return;
		}

		InTalkingPos = false;
		// Only the 04 talk poses and their transitions use the 04 exit. Every other animation,
		// including IDLE04 itself, takes TRANS_TALK05_POS1_IDLE05.
		switch(ActAnimationHandler.GetCurrentPlayingAnim()) {
			case TALK04_POS1:
			case TALK04_POS2:
			case TALK04_POS3:
			case TRANS_TALK04_POS1_POS2:
			case TRANS_TALK04_POS1_POS3:
			case TRANS_TALK04_POS2_POS1:
			case TRANS_TALK04_POS3_POS1:
			case TRANS_IDLE04_TALK04_POS1:
				ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK04_POS_IDLE04,false,false);
				break;

			default:
				ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK05_POS1_IDLE05,false,false);
				break;
			
		}
		// RemoveDynamicsCounter is called right after the exit transition starts, so blinking
		// stops before the idle animation is reached.
		RemoveDynamicsCounter();
	}


	public override void StartTransFor(string gPos)
	{
        // The set is chosen from the current animation, and gPos then chooses the pose. For
        // example, while TALK04_POS1 plays, "sad" starts TRANS_TALK04_POS1_POS2 with TALK04_POS2
        // as its target, and any value other than "sad" or "flattered" goes back towards pose 1.
        switch(ActAnimationHandler.GetCurrentPlayingAnim()) {
			case TALK04_POS1:
			case TALK04_POS2:
			case TALK04_POS3:
			case TRANS_TALK04_POS1_POS2:
			case TRANS_TALK04_POS1_POS3:
			case TRANS_TALK04_POS2_POS1:
			case TRANS_TALK04_POS3_POS1:
			case TRANS_IDLE04_TALK04_POS1:
				switch(gPos) {
					case TALKPOSE_SAD:
						PlayTalkPose(TRANS_TALK04_POS1_POS2, TALK04_POS2);
						break;
					
					case TALKPOSE_FLATTERED:
						PlayTalkPose(TRANS_TALK04_POS1_POS3, TALK04_POS3);
						break;
					
					default:
						// Pose transitions only leave from pose 1, so returning to pose 1 is the
						// neutral choice.
						ReturnToTalkPose1();
						break;
				}
				break;
		
			default:
				switch(gPos) {
					case TALKPOSE_SAD:
						PlayTalkPose(TRANS_TALK05_POS1_POS2, TALK05_POS2);
						break;
					
					case TALKPOSE_FLATTERED:
						PlayTalkPose(TRANS_TALK05_POS1_POS3, TALK05_POS3);
						break;
					
					default:
						ReturnToTalkPose1();
						break;
				}
				break;
		}
		
	}
	
	/// <summary>
	/// Plays the way back to pose 1 only while pose 2 or 3 is playing. For example, TALK05_POS3
	/// starts TRANS_TALK05_POS3_POS1, whose end event then plays TALK05_POS1. While pose 1 or any
	/// transition is playing, nothing happens.
	/// </summary>
	private void ReturnToTalkPose1() {
		
        switch(ActAnimationHandler.GetCurrentPlayingAnim()) {
			case TALK04_POS2:
                ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK04_POS2_POS1,false,false);
                break;
			
			case TALK04_POS3:
                ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK04_POS3_POS1,false,false);
                break;
			
			case TALK05_POS2:
                ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK05_POS2_POS1,false,false);
                break;
			
			case TALK05_POS3:
                ActAnimationHandler.PlayAnimationWithKey(TRANS_TALK05_POS3_POS1,false,false);
                break;
		}
		
	}
	
    public void RcvAnimationHandlerEvent(AnimationHandlerEvent e)
    {
        // Each finished transition is mapped to the animation it leads to, so a caller only ever
        // starts a transition and the chain completes on its own.
        switch (e.AnimName)
        {
            case TRANS_IDLE04_TALK04_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK04_POS1, false, false);
                // The mood animation keyed "default" starts only when the character enters pose 1
                // from an idle, not when it moves between poses.
                ActAnimationHandler.StartMoodAnimationWithKey("default", false);
                break;
			
			// Exit transitions end in their set's idle through PlayAnimationWithGivenKey, unlike
			// the talk poses, which are played with PlayAnimationWithKey.
			case TRANS_TALK04_POS_IDLE04:
                PlayAnimationWithGivenKey(IDLE04, true);
                break;
			
			case TRANS_TALK04_POS1_POS2:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK04_POS2, false, false);
                break;
			
			case TRANS_TALK04_POS1_POS3:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK04_POS3, false, false);
                break;
			
			case TRANS_TALK04_POS2_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK04_POS1, false, false);
                break;
			
			case TRANS_TALK04_POS3_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK04_POS1, false, false);
                break;
			
			case TRANS_IDLE05_TALK05_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK05_POS1, false, false);
                ActAnimationHandler.StartMoodAnimationWithKey("default", false);
                break;
			
			case TRANS_TALK05_POS1_IDLE05:
                PlayAnimationWithGivenKey(IDLE05, true);
                break;
			
			case TRANS_TALK05_POS1_POS2:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK05_POS2, false, false);
                break;
			
			case TRANS_TALK05_POS1_POS3:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK05_POS3, false, false);
                break;
			
			case TRANS_TALK05_POS2_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK05_POS1, false, false);
                break;
			
			case TRANS_TALK05_POS3_POS1:
                this.ActAnimationHandler.PlayAnimationWithKey(TALK05_POS1, false, false);
                break;

            // Both specials end in IDLE05, so after either one, StartTalk and StopTalk use the 05
            // set.
            case SPECIAL04:
			case SPECIAL05:
                PlayAnimationWithGivenKey(IDLE05, true);
                break;
			
            default:
                break;
        }
    }

	/// <summary>
	/// The base update runs first. Then, whenever dynCounter has reached dynCounterMax (4.0), the
	/// eyes blink and the count restarts at 0.
	/// </summary>
	public override void DynamicsCounter(EnterFrameEvent e)
	{
		base.DynamicsCounter(e);
		if (this.dynCounter >= this.dynCounterMax) {
			ActAnimationHandler.BlinkWithEyes();
			this.dynCounter = 0;
		}
		
	}


    /// <summary>
    /// The 04 and 05 families must stay in step with the case lists in StartTalk, StopTalk,
    /// StartTransFor and ReturnToTalkPose1, which decide the set by exact key match.
    /// </summary>
    public const string IDLE04 = "ANI_80.200";
    public const string TRANS_IDLE04_TALK04_POS1 = "Libretta_talk04_trans_idle04_pos1";
    public const string TALK04_POS1 = "Libretta_talk04_pos1";
    public const string TRANS_TALK04_POS1_POS2 = "Libretta_talk04_trans_pos1_pos2";
    public const string TALK04_POS2 = "Libretta_talk04_pos2";
    public const string TRANS_TALK04_POS2_POS1 = "Libretta_talk04_trans_pos2_pos1";
    public const string TRANS_TALK04_POS1_POS3 = "Libretta_talk04_trans_pos1_pos3";
    public const string TALK04_POS3 = "Libretta_talk04_pos3";
    public const string TRANS_TALK04_POS3_POS1 = "Libretta_talk04_trans_pos3_pos1";
    public const string TRANS_TALK04_POS_IDLE04 = "Libretta_talk04_trans_pos1_idle04";
    public const string SPECIAL04 = "ANI_80.230";

    public const string SPECIAL05 = "ANI_80.220";
    public const string IDLE05 = "ANI_80.210";
    public const string TRANS_IDLE05_TALK05_POS1 = "Libretta_talk05_trans_idle05_pos1";
    public const string TALK05_POS1 = "Libretta_talk05_pos1";
    public const string TRANS_TALK05_POS1_POS2 = "Libretta_talk05_trans_pos1_pos2";
    public const string TALK05_POS2 = "Libretta_talk05_pos2";
    public const string TRANS_TALK05_POS2_POS1 = "Libretta_talk05_trans_pos2_pos1";
    public const string TRANS_TALK05_POS1_POS3 = "Libretta_talk05_trans_pos1_pos3";
    public const string TALK05_POS3 = "Libretta_talk05_pos3";
    public const string TRANS_TALK05_POS3_POS1 = "Libretta_talk05_trans_pos3_pos1";
    public const string TRANS_TALK05_POS1_IDLE05 = "Libretta_talk05_trans_pos1_idle05";

	public const string MOUTH_CLOSED_HAPPY =  "default_closed";
	public const string MOUTH_TALK_HAPPY =  "default_talk";
	public const string MOUTH_CLOSED_SERIOUS =  "serious_closed";
	public const string MOUTH_TALK_SERIOUS =  "serious_talk";
	
	public const string EYES_OPEN =  "default_open";
	public const string EYES_BLINK =  "default_blink";
	
	/// <summary>
	/// These are the gPos values StartTransFor recognises; any other string returns the character
	/// to pose 1.
	/// </summary>
	public const string TALKPOSE_SAD =  "sad";
	public const string TALKPOSE_FLATTERED =  "flattered";
}
