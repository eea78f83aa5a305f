/// <summary>
/// Guard.
/// </summary>
using UnityEngine;

/// <summary>
/// Character with one IDLETALK animation, one SPECIAL01 animation and four mouth animations in
/// happy and serious closed/talk pairs. Awake runs Setup, which registers them and attaches the
/// end-of-animation listener.
/// </summary>
public class LS75Wache : RaltaVan.SeldevexObject.CharacterObject{
    public const string IDLETALK = "ANI_210.120";
    public const string SPECIAL01 = "ANI_210.110"; 
    
    public const string MOUTH_HAPPY_CLOSED = "default_closed";
    public const string MOUTH_HAPPY_TALK = "default_talk";
    public const string MOUTH_SERIOUS_CLOSED = "serious_closed";
    public const string MOUTH_SERIOUS_TALK = "serious_talk";

    void Awake() {
        Setup();
   }
   
   public void Setup(){
       // Animations are registered before the end-of-animation listener is added.
       SetupAnimations();
       objectID = "CH_80";
       ActScale = 1;
       ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>(RaltaVan.Animation.AnimationHandlerEvent.ANIMATION_REACHED_END, RcvAnimationHandlerEvent);
   }

   public void SetupAnimations(){
       // Only SPECIAL01 gets false as the third argument, and it is the only key
       // RcvAnimationHandlerEvent reacts to. Each mouth key maps to a name string distinct from
       // the key.
       ActAnimationHandler.AddGeneralAnimationInfo(IDLETALK,IDLETALK,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01,SPECIAL01,false,string.Empty);
       ActAnimationHandler.AddMouthAnimationInfo(MOUTH_HAPPY_CLOSED,"guard_talk_mouth_happy_closed",false,string.Empty);
       ActAnimationHandler.AddMouthAnimationInfo(MOUTH_HAPPY_TALK,"guard_talk_mouth_happy",true,string.Empty);
       ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SERIOUS_CLOSED,"guard_talk_mouth_serious_closed",false,string.Empty);
       ActAnimationHandler.AddMouthAnimationInfo(MOUTH_SERIOUS_TALK,"guard_talk_mouth_serious",true,string.Empty);
   }

   // Animation Handler Request Layer
   //============================================================================
   public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e){
       switch (e.AnimName){
           // After SPECIAL01 ends the character returns to IDLETALK; anything else ending,
           // including IDLETALK, starts nothing.
           case SPECIAL01: PlayAnimationWithGivenKey(IDLETALK); break;
           default: break;
       }
   }
}
