/// <summary>
/// Sets up a character with five IDLE keys and twelve POS keys, and returns it to an idle after
/// each POS animation ends. Awake runs Setup, which registers all seventeen keys with
/// ActAnimationHandler and then subscribes RcvAnimationHandlerEvent to the handler's
/// end-of-animation event. When a POS key finishes, the handler's switch picks which idle follows,
/// so the resting pose depends on which POS animation played last.
/// </summary>
public class LS75Conroypuppe : RaltaVan.SeldevexObject.CharacterObject{
    public const string IDLE_01 = "ANI_75.20";
    public const string IDLE_02 = "ANI_75.30";
    public const string IDLE_03 = "ANI_75.40";
    public const string IDLE_04 = "ANI_75.50";
    public const string IDLE_05 = "ANI_75.60";
    public const string POS01_LEFT = "ANI_75.70";
    public const string POS01_RIGHT = "ANI_75.80";
    public const string POS01_STRONG = "ANI_75.90";
    public const string POS02_LEFT = "ANI_75.100";
    public const string POS02_RIGHT = "ANI_75.110";
    public const string POS02_STRONG = "ANI_75.120";
    public const string POS03_LEFT = "ANI_75.130";
    public const string POS03_RIGHT = "ANI_75.140";
    public const string POS03_STRONG = "ANI_75.150";
    public const string POS04_LEFT = "ANI_75.160";
    public const string POS04_RIGHT = "ANI_75.170";
    public const string POS04_STRONG = "ANI_75.180";

    void Awake() {
        Setup();
   }
   
   public void Setup(){
       // Keys are registered before the listener is attached; objectID and ActScale are set on
       // members inherited from CharacterObject.
       SetupAnimations();
       objectID = "ACT_75.10";
       ActScale = 1;
       // Only ANIMATION_REACHED_END is subscribed, so RcvAnimationHandlerEvent runs when an
       // animation finishes, not when it starts.
       ActAnimationHandler.AddEventListener<RaltaVan.Animation.AnimationHandlerEvent>(RaltaVan.Animation.AnimationHandlerEvent.ANIMATION_REACHED_END, RcvAnimationHandlerEvent);
   }

   public void SetupAnimations(){
       // Key and name are the same string for every entry here; the third argument is true for the
       // IDLE keys and false for the POS keys, and only the false-flagged POS keys have cases when
       // an animation ends.
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_01,IDLE_01,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_02,IDLE_02,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_03,IDLE_03,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_04,IDLE_04,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(IDLE_05,IDLE_05,true,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS01_LEFT,POS01_LEFT,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS01_RIGHT,POS01_RIGHT,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS01_STRONG,POS01_STRONG,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS02_LEFT,POS02_LEFT,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS02_RIGHT,POS02_RIGHT,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS02_STRONG,POS02_STRONG,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS03_LEFT,POS03_LEFT,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS03_RIGHT,POS03_RIGHT,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS03_STRONG,POS03_STRONG,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS04_LEFT,POS04_LEFT,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS04_RIGHT,POS04_RIGHT,false,string.Empty);
       ActAnimationHandler.AddGeneralAnimationInfo(POS04_STRONG,POS04_STRONG,false,string.Empty);
   }

   // Animation Handler Request Layer
   //============================================================================
   public void RcvAnimationHandlerEvent(RaltaVan.Animation.AnimationHandlerEvent e){
       // Chooses the idle to play after a POS animation finishes. Example: POS02_LEFT ending plays
       // IDLE_03 and POS02_RIGHT plays IDLE_01; RIGHT and STRONG share a target in POS01 and
       // POS04, while LEFT and RIGHT share one in POS03.
       switch (e.AnimName){
           case POS01_LEFT: PlayAnimationWithGivenKey(IDLE_02); break;
           case POS01_RIGHT:
           case POS01_STRONG: PlayAnimationWithGivenKey(IDLE_01); break;

           case POS02_LEFT: PlayAnimationWithGivenKey(IDLE_03); break;
           case POS02_STRONG: PlayAnimationWithGivenKey(IDLE_02); break;
           case POS02_RIGHT: PlayAnimationWithGivenKey(IDLE_01); break;

           case POS03_LEFT:
           case POS03_RIGHT: PlayAnimationWithGivenKey(IDLE_03); break;
           case POS03_STRONG: PlayAnimationWithGivenKey(IDLE_04); break;

           case POS04_LEFT: PlayAnimationWithGivenKey(IDLE_05); break;
           case POS04_RIGHT:
           case POS04_STRONG: PlayAnimationWithGivenKey(IDLE_04); break;
           
           // An idle reaching its end, or any other name, falls through here and nothing new is
           // started.
           default: break;
       }
   }
}
