/// <summary>
/// Handydrain.
/// </summary>
using UnityEngine;

/// <summary>
/// Object with three IDLE animations and three SPECIAL animations. Awake runs Setup, which
/// registers them and subscribes RcvAnimationHandlerEvent to end-of-animation events.
/// </summary>
public class LS80Abfluss : RaltaVan.SeldevexObject.CharacterObject{
    public const string IDLE01 = "ANI_80.30";
    public const string IDLE02 = "ANI_80.20";
    public const string IDLE03 = "ANI_80.10";
    
    public const string SPECIAL01 = "ANI_80.40";
    public const string SPECIAL02 = "ANI_80.50";
    public const string SPECIAL03 = "ANI_80.60";

    void Awake() {
        Setup();
   }
   
   public void Setup(){
       SetupAnimations();
       objectID = "ACT_80.10";
       DefaultBubblePos = 2;//right
       ActScale = 1;
       ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>(RaltaVan.Animation.AnimationHandlerEvent.ANIMATION_REACHED_END, RcvAnimationHandlerEvent);
   }

   public void SetupAnimations(){
       // The second argument is a text label with the key appended; for example, the IDLE01 entry
       // gets "Idle01 Not repaired ANI_80.30". The idles get true as the third argument and the
       // specials get false.
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE01,"Idle01 Not repaired " + IDLE01,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE02,"Idle02 Repaired with roll " + IDLE02,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE03,"Idle03 Repaired with roll and tape " + IDLE03,true,string.Empty);
       
       ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL01,"Special01 Slight vibration on normal flush " + SPECIAL01,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL02,"Special02 Stronger vibration on half flush " + SPECIAL02,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(SPECIAL03,"Special03 Full super high pressure vibration " + SPECIAL03,false,string.Empty);
   }

   // Animation Handler Request Layer
   //============================================================================
   public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e){
       // Any SPECIAL ending plays IDLE03, whichever idle was playing before it. Example: if IDLE01
       // was playing and SPECIAL02 then runs to its end, the object is left in IDLE03, not IDLE01.
       switch (e.AnimName){
           case SPECIAL01:
           case SPECIAL02:
           case SPECIAL03: PlayAnimationWithGivenKey(IDLE03);break;   
           default: break;
       }
   }
}
