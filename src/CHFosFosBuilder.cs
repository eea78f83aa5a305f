/*
 * Puts together a character from numbered body, eye and nose parts once the shared sprite atlas
 * has loaded. BuildObject creates an AnimationHandler child and an atlas manager, then starts an
 * asynchronous atlas load. The loaded event leads to OnLoaded and then BuildCharacter.
 * BuildCharacter checks the serialized part numbers and picks a vertical offset from the body. It
 * then builds two animations, idle_sleep and idle_awake, each made of a body clip with four Z
 * layers, an eye layer and a nose layer on top.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan.Animation;
using RaltaVan.Events;
using RaltaVan.SeldevexObject;
using RaltaVan.LocationScreen;
using RaltaVan.Starling;

public class CHFosFosBuilder : ObjectBuilder
{

    [SerializeField]
    int body;
    [SerializeField]
    int eyes;
    [SerializeField]
    int nose;
    
    // offset for different bodies
    int eyePosY = 0;
    /// <summary>
    /// These offsets are recomputed on every BuildCharacter call, so an earlier build never leaves
    /// a stale value behind.
    /// </summary>
    int nosePosY = 0;

    public override void BuildObject()
    {

        // actAnimHandler must exist before the atlas loads, because BuildCharacter adds every
        // animation and layer to it.
        actAnimHandler = AnimationHandler.CreateAndAddAnimationHandler(new GameObject("AnimationHandler"), 12);

        GetComponent<RaltaVan.SeldevexSprite>().AddChild(actAnimHandler.gameObject, false);

        // load atlas beforehand
        LSAtlasManager.CreateAndAddLSAtlasManager(this.gameObject, 1);

        LSAtlasManager mgr = LSAtlasManager.GetSharedAtlasManager();
        // The listener is registered before LoadAtlas, so a load that completes during that call
        // still reaches OnLoaded.
        mgr.AddEventListener<RaltaVan.Events.Event>(LSAtlasManager.EVENT_TYPE_ATLASMGR_LOADED, OnLoaded);
        mgr.LoadAtlas(false);
    }

    public void OnLoaded(RaltaVan.Events.Event e)
    {
        BuildCharacter();
    }

    /// <summary>
    /// If any part number is out of range (body 1-5, eyes 1-3, nose 1-5), a warning is logged and
    /// nothing is built. For example, eyes = 4 stops the build before any clip is created.
    /// </summary>
    public void BuildCharacter()
    {
        // check availability
        if (body > 5 || body <= 0)
        {
            Debug.LogWarning("ERROR! Just 5 different fosfos bodies available... Please choose between 1-5");
            return;
        }
        if (eyes > 3 || eyes <= 0)
        {
            Debug.LogWarning("ERROR! Just 3 different fosfos eyes available... Please choose between 1-3");
            return;
        }
        if (nose > 5 || nose <= 0)
        {
            Debug.LogWarning("ERROR! Just 5 different fosfos noses available... Please choose between 1-5");
            return;
        }
        Debug.Log("fosfos combination found");

        // DO COMBOS FOR OFFSET ----------------------------------------
        if (body == 4 || body == 5)
        {
            // Bodies 4 and 5 move the eye and nose layers down by 30 on y. For example, body = 4
            // and eyes = 2 places "Augen_2_idle" at (0, 30), while body = 2 leaves it at (0, 0).
            eyePosY = 30;
            nosePosY = 30;
        }
        else
        {
            eyePosY = 0;
            nosePosY = 0;
        }

        #region ANIMATION: IDLE_SLEEP

        // default body and idle animation
        MovieClip mc = CreateMC("Body_" + body + "_0001", 12, false);
        // Clip names are built from the part numbers. For example, body = 3 gives "Body_3_0001" as
        // the base clip of idle_sleep.
        CharacterAnimation anim = CreateCharAnim("idle_sleep", mc, 0, 0, true);
        actAnimHandler.AddAnimation(anim, "idle_sleep");

        // add every "z" child
        mc = CreateMC("Fussel_1_idle", 12, false);
        // Each Z layer sits at (0, 0) and is named by index, so the four groups stay separate
        // within idle_sleep.
        actAnimHandler.AddAnimationLayer(mc, "idle_sleep", 0, 0, "Z1_idle");

        mc = CreateMC("Fussel_2_idle", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_sleep", 0, 0, "Z2_idle");

        mc = CreateMC("Fussel_3_idle", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_sleep", 0, 0, "Z3_idle");

        mc = CreateMC("Fussel_4_idle", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_sleep", 0, 0, "Z4_idle");

        mc = CreateMC("Augen_"+eyes+"_idle", 12, false);
        // The eye and nose layers take their offsets from the body check above. These are the only
        // layers in this method that are not placed at y = 0.
        actAnimHandler.AddAnimationLayer(mc, "idle_sleep", 0, eyePosY, "test");

        mc = CreateMC("Nase_" + nose + "_", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_sleep", 0, nosePosY, "test");

        #endregion

        #region ANIMATION: IDLE_AWAKE

        // default body and idle animation
        mc = CreateMC("Body_" + body + "_0001", 12, false);
        // idle_awake reuses the same body clip name but gets a new MovieClip, so the two
        // animations do not share a clip instance.
        anim = CreateCharAnim("idle_awake", mc, 0, 0, true);
        actAnimHandler.AddAnimation(anim, "idle_awake");

        // add fussel_1 animations : T2 animations -> verzottelte animation
        // z IDLE
        mc = CreateMC("Fussel_1_stop_0050", 12, false);
        // Each Z group gets two layers in idle_awake, a _glatt one and a _verzottelt one, under
        // separate names.
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, 0, "Z1_glatt");
         mc = CreateMC("Fussel_1_zotteln", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, 0, "Z1_verzottelt");

        mc = CreateMC("Fussel_2_stop_0050", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, 0, "Z2_glatt");
         mc = CreateMC("Fussel_2_zotteln", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, 0, "Z2_verzottelt");

        mc = CreateMC("Fussel_3_stop_0050", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, 0, "Z3_glatt");
         mc = CreateMC("Fussel_3_zotteln", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, 0, "Z3_verzottelt");

        mc = CreateMC("Fussel_4_stop_0050", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, 0, "Z4_glatt");
        mc = CreateMC("Fussel_4_zotteln", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, 0, "Z4_verzottelt");

        // eyes
        mc = CreateMC("Augen_" + eyes + "_happy", 12, false);
        mc.RemoveFrameAt(mc.NumFrames - 1); // remove last frame (otherwise something strange would happen at the end of the anim-> eye would open?)
        // The last frame is removed first, so NumFrames - 1 still points at the original last
        // frame. Removing index 0 afterwards then drops the original first frame, leaving the clip
        // two frames shorter.
        mc.RemoveFrameAt(0);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, eyePosY, "test");

        // nose
        mc = CreateMC("Nase_" + nose + "_", 12, false);
        actAnimHandler.AddAnimationLayer(mc, "idle_awake", 0, nosePosY, "test");

        // init layers
        actAnimHandler.SetLayerOfAnim("idle_awake", "Z1_glatt", false);
        // Along with the Z1 call above, each of the four groups has its _glatt layer passed to
        // SetLayerOfAnim. This only happens once all layers of idle_awake have been added.
        actAnimHandler.SetLayerOfAnim("idle_awake", "Z2_glatt", false);
        actAnimHandler.SetLayerOfAnim("idle_awake", "Z3_glatt", false);
        actAnimHandler.SetLayerOfAnim("idle_awake", "Z4_glatt", false);

        #endregion



    }
}
