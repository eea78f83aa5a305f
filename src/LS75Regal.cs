/// <summary>
/// Holds a character in one IDLE animation and sends it back there after any of its three ACTION
/// animations ends. Awake runs Setup, which registers the four keys and then subscribes
/// RcvAnimationHandlerEvent to end-of-animation events.
/// </summary>
public class LS75Regal : RaltaVan.SeldevexObject.CharacterObject{
    public const string IDLE = "ANI_75.430";
    public const string ACTION_01 = "ANI_75.440";
    public const string ACTION_02 = "ANI_75.450";
    public const string ACTION_03 = "ANI_75.460";

    void Awake() {
        Setup();
   }
   
   public void Setup(){
       SetupAnimations();
       objectID = "ACT_75.05";
       ActScale = 1;
       ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>(RaltaVan.Animation.AnimationHandlerEvent.ANIMATION_REACHED_END, RcvAnimationHandlerEvent);
   }

   public void SetupAnimations(){
       // IDLE gets true as the third argument and the ACTION keys get false; only the
       // false-flagged keys are handled when an animation ends.
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE,IDLE,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_01,ACTION_01,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_02,ACTION_02,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(ACTION_03,ACTION_03,false,string.Empty);
   }

   // Animation Handler Request Layer
   //============================================================================
   public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e){
       // Example: ACTION_02 ending plays IDLE, while IDLE itself ending falls to the default case
       // and starts nothing.
       switch (e.AnimName){
           case ACTION_01:
           case ACTION_02:
           case ACTION_03:
               PlayAnimationWithGivenKey(IDLE);
               break;
           default: break;
       }
   }
}
