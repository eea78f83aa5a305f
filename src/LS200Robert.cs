/*
 * Sets up a character whose body, eye and mouth clips are registered in Awake, but which reacts to
 * no end-of-animation event and chains nothing itself. The scene clips such as the shots, arrows
 * and baby moves are not started by this class. Talking needs no transition: StartTalk adds the
 * dynamics counter when not in a talking position and reports readiness at once, and StopTalk
 * removes the counter again. StartTransFor maps four pose names onto talk clips through the base
 * PlayTalkPose, and Start swaps in a shadow skin after registration.
 */
using UnityEngine;
using RaltaVan.SeldevexObject;
using RaltaVan.Events;
using Rewired;
using RaltaVan.Animation;

/* -------------------------------------------------- */
public class LS200Robert : CharacterObject 
{
	/* Animations */
    public const string SHOT_1_NOT_IMMUNE = "ANI_200.500";
    public const string SHOT_1_IMMUNE = "ANI_200.510";
    public const string TALK_1_ARROW = "ANI_200.520";
    public const string SHOT_2_IMMUNE = "ANI_200.530";
    public const string TALK_X_ARROW = "ANI_200.540";
    public const string SHOT_3_IMMUNE = "ANI_200.550";
    public const string REMOVE_ARROWS = "ANI_200.560";
    public const string BABY_UP = "ANI_200.570";
    public const string TALK_BABY = "ANI_200.580";
    public const string TALK_MAMADOLA = "ANI_200.590";
    public const string BABY_DOWN = "ANI_200.600";
    /* Eyes */
    public const string EYES_BLINK = "Rob_blink";
    public const string EYES_NORMAL_LEFT_OPEN = "default_open";
    public const string EYES_NORMAL_LEFT_BLINK = "default_blink";
    public const string EYES_NORMAL_LEFT_UP_OPEN = "normal_left_up_open";
    public const string EYES_NORMAL_LEFT_UP_BLINK = "normal_left_up_blink";
    public const string EYES_NORMAL_LEFT_DOWN_OPEN = "normal_left_down_open";
    public const string EYES_NORMAL_LEFT_DOWN_BLINK = "normal_left_down_blink";
    public const string EYES_NORMAL_RIGHT_OPEN = "normal_right_open";
    /// <summary>
    /// Its value ends in "_open_blink", unlike the other blink keys, so a key built by swapping
    /// "open" for "blink" would not match; use the constant.
    /// </summary>
    public const string EYES_NORMAL_RIGHT_BLINK = "normal_right_open_blink";
    public const string EYES_NORMAL_RIGHT_UP_OPEN = "normal_right_up_open";
    public const string EYES_NORMAL_RIGHT_UP_BLINK = "normal_right_up_blink";
    public const string EYES_CHEEKY_OPEN = "cheeky_open";
    public const string EYES_CHEEKY_BLINK = "cheeky_blink";
    public const string EYES_MAD_LEFT_OPEN = "mad_left_open";
    public const string EYES_MAD_LEFT_BLINK = "mad_left_blink";
    public const string EYES_MAD_LEFT_DOWN_OPEN = "mad_left_down_open";
    public const string EYES_MAD_LEFT_DOWN_BLINK = "mad_left_down_blink";
    public const string EYES_MAD_RIGHT_DOWN_OPEN = "mad_right_down_open";
    public const string EYES_MAD_RIGHT_DOWN_BLINK = "mad_right_down_blink";
    public const string EYES_MAD_RIGHT_UP_OPEN = "mad_right_up_open";
    public const string EYES_MAD_RIGHT_UP_BLINK = "mad_right_up_blink";
    public const string EYES_SAD_LEFT_OPEN = "sad_left_open";
    public const string EYES_SAD_LEFT_BLINK = "sad_left_blink";
    public const string EYES_SAD_RIGHT_OPEN = "sad_right_open";
    public const string EYES_SAD_RIGHT_BLINK = "sad_right_blink";
    public const string EYES_SHY_RIGHT_DOWN_OPEN = "shy_right_down_open";
    public const string EYES_SHY_RIGHT_DOWN_BLINK = "shy_right_down_blink";
    public const string EYES_SHOCK_OPEN = "shock_open";
    public const string EYES_SHOCK_BLINK = "shock_blink";
    public const string EYES_SQUINT_LEFT_OPEN = "squint_left_open";
    public const string EYES_SQUINT_LEFT_BLINK = "squint_left_blink";
    /* Mouth */
    public const string MOUTH_HAPPY_CLOSED = "default_closed";
    public const string MOUTH_HAPPY_TALK = "default_talk";
    public const string MOUTH_SERIOUS_CLOSED = "serious_closed";
    public const string MOUTH_SERIOUS_TALK = "serious_talk";
	/* Talkpose */
    public const string TALKPOSE_BABY = "baby";
    public const string TALKPOSE_MAMADOLA = "mamadola";
    public const string TALKPOSE_ARROW01 = "arrow01";
    public const string TALKPOSE_ARROW02 = "arrow02";

    /// <summary>
    /// Registration runs in Awake so every clip key exists before this component's Start uses the
    /// handler.
    /// </summary>
    void Awake ()
    {
        Setup();
    }

    void Start ()
    {
        // Runs after Awake, so the skin change comes after all clips are registered.
        ActAnimationHandler.ChangeSkin("Rob_Shadow_right", false);
    }

    /* -------------------------------------------------- */
    public void Setup ()
    {
        SetupAnimations();

        // Only the id and scale are set; no bubble position or anchor is given here.
        base.objectID = "CH_00B";
        base.ActScale = 1f;
    }

	/* -------------------------------------------------- */
    public void SetupAnimations ()
    {
        ActAnimationHandler.AddGeneralAnimationInfo(SHOT_1_NOT_IMMUNE, SHOT_1_NOT_IMMUNE);
        ActAnimationHandler.AddGeneralAnimationInfo(SHOT_1_IMMUNE, SHOT_1_IMMUNE);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK_1_ARROW, TALK_1_ARROW, true);
        ActAnimationHandler.AddGeneralAnimationInfo(SHOT_2_IMMUNE, SHOT_2_IMMUNE);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK_X_ARROW, TALK_X_ARROW, true);
        ActAnimationHandler.AddGeneralAnimationInfo(SHOT_3_IMMUNE, SHOT_3_IMMUNE);
        ActAnimationHandler.AddGeneralAnimationInfo(REMOVE_ARROWS, REMOVE_ARROWS);
        ActAnimationHandler.AddGeneralAnimationInfo(BABY_UP, BABY_UP);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK_BABY, TALK_BABY, true);
        ActAnimationHandler.AddGeneralAnimationInfo(TALK_MAMADOLA, TALK_MAMADOLA, true);
        ActAnimationHandler.AddGeneralAnimationInfo(BABY_DOWN, BABY_DOWN);

        /* Eyes */
        ActAnimationHandler.AddEyeAnimationInfo(EYES_BLINK, EYES_BLINK);
        // Each blink clip is its open clip plus "_blink", e.g. Rob_eyes_madLeft and
        // Rob_eyes_madLeft_blink, but clip and key directions can differ: sad_right_open plays
        // Rob_eyes_sadRightDown and cheeky_open plays Rob_eyes_cheekyUp, so read the clip from
        // this list rather than deriving it.
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_OPEN, "Rob_eyes_normalLeft");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_BLINK, "Rob_eyes_normalLeft_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_UP_OPEN, "Rob_eyes_normalLeftUp");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_UP_BLINK, "Rob_eyes_normalLeftUp_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_DOWN_OPEN, "Rob_eyes_normalLeftDown");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_LEFT_DOWN_BLINK, "Rob_eyes_normalLeftDown_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_RIGHT_OPEN, "Rob_eyes_normalRight");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_RIGHT_BLINK, "Rob_eyes_normalRight_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_RIGHT_UP_OPEN, "Rob_eyes_normalRightUp");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_NORMAL_RIGHT_UP_BLINK, "Rob_eyes_normalRightUp_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_CHEEKY_OPEN, "Rob_eyes_cheekyUp");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_CHEEKY_BLINK, "Rob_eyes_cheekyUp_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_LEFT_OPEN, "Rob_eyes_madLeft");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_LEFT_BLINK, "Rob_eyes_madLeft_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_LEFT_DOWN_OPEN, "Rob_eyes_madLeftDown");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_LEFT_DOWN_BLINK, "Rob_eyes_madLeftDown_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_RIGHT_DOWN_OPEN, "Rob_eyes_madRightDown");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_RIGHT_DOWN_BLINK, "Rob_eyes_madRightDown_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_RIGHT_UP_OPEN, "Rob_eyes_madRightTop");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_MAD_RIGHT_UP_BLINK, "Rob_eyes_madRightTop_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SAD_LEFT_OPEN, "Rob_eyes_sadLeft");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SAD_LEFT_BLINK, "Rob_eyes_sadLeft_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SAD_RIGHT_OPEN, "Rob_eyes_sadRightDown");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SAD_RIGHT_BLINK, "Rob_eyes_sadRightDown_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SHY_RIGHT_DOWN_OPEN, "Rob_eyes_shyRightDown");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SHY_RIGHT_DOWN_BLINK, "Rob_eyes_shyRightDown_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SHOCK_OPEN, "Rob_eyes_shocked");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SHOCK_BLINK, "Rob_eyes_shocked_blink");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SQUINT_LEFT_OPEN, "Rob_eyes_squintLeft");
        ActAnimationHandler.AddEyeAnimationInfo(EYES_SQUINT_LEFT_BLINK, "Rob_eyes_squintLeft_blink");

        /* Mouth */
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_HAPPY_CLOSED, "Rob_Talk_mouth_happy");
        // Only the two talking mouth clips get the true flag.
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_HAPPY_TALK, "Rob_Talk_mouth_happy_loop", true);
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SERIOUS_CLOSED, "Rob_Talk_mouth_serious");
        ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SERIOUS_TALK, "Rob_Talk_mouth_serious_loop", true);
    }

	/* -------------------------------------------------- */
    public override void StartTalk ()
    {
        // Adds the dynamics counter only when InTalkingPos is false; StopTalk removes it again.
        if (!InTalkingPos) 
        {
            AddDynamicsCounter();
        }
              
        // Readiness is dispatched on both paths and straight away, since there is no idle-to-talk
        // transition clip to wait for.
        RaltaVan.Events.Event e = new RaltaVan.Events.Event(EVENT_TYPE_READY_TO_TALK, true, null);
        DispatchEvent(e);
    }

    /* -------------------------------------------------- */
    public override void StopTalk ()
    {
        // Clears the flag and removes the counter that StartTalk added; no clip is played to leave
        // the talk pose.
        InTalkingPos = false;
        RemoveDynamicsCounter();
    }

    /* -------------------------------------------------- */
    public override void StartTransFor (string gPos)
    {
		// Each case passes the same clip as both arguments of PlayTalkPose; a gPos matching none
		// of the four cases, null included, does nothing.
		switch (gPos) 
		{
			case TALKPOSE_BABY:
				PlayTalkPose(TALK_BABY, TALK_BABY);
				break;

			case TALKPOSE_MAMADOLA:
				PlayTalkPose(TALK_MAMADOLA, TALK_MAMADOLA);
				break;

			case TALKPOSE_ARROW01:
				PlayTalkPose(TALK_1_ARROW, TALK_1_ARROW);
				break;

			case TALKPOSE_ARROW02:
				PlayTalkPose(TALK_X_ARROW, TALK_X_ARROW);
				break;
		}
    }

}
