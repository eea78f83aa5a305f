/*
 * Builds layered character animations from atlas textures. Frame-name prefixes are matched against
 * the shared LSAtlasManager, and each match becomes a MovieClip on the configured sorting layer.
 * The first match becomes a CharacterAnimation registered with actAnimHandler under the animation
 * name, and later matches are attached to it as layers. actAnimHandler must hold a handler before
 * CreateCharAnim or either Add method runs. ResetObject tears down the handler GameObject and this
 * object's LSAtlasManager component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Animation;
using RaltaVan.LocationScreen;
using RaltaVan.Starling;
using Random = UnityEngine.Random;

public class ObjectBuilder : MonoBehaviour
{
	/// <summary>
	/// Receives every animation and layer built here. If it is still null, CreateCharAnim and the
	/// Add methods throw a NullReferenceException.
	/// </summary>
	protected AnimationHandler actAnimHandler;
	[SerializeField]
	protected GameObject animHandlerGO;
	[SerializeField]
	protected string sortingLayerName; 

	public Vector2 pos;

	public float deviceMulti = 1.875f;

	public virtual void BuildObject() 
	{
	}

	public virtual void ResetObject() 
	{
		// DestroyImmediate removes both objects at once rather than at the end of the frame, as
		// Destroy would.
		DestroyImmediate(animHandlerGO);
		DestroyImmediate(GetComponent<LSAtlasManager>());
	}

	public void SetLayerName(string newVal) 
	{
		sortingLayerName = newVal; 
	}

    /// <summary>
    /// Wraps the clip in a new GameObject named after the animation and parents it under the
    /// handler, so the handler owns it from here on.
    /// </summary>
    protected CharacterAnimation CreateCharAnim(string name, MovieClip mc, int gX = 0, int gY = 0, bool gLoop = false) 
    {
        var charAnim = CharacterAnimation.CreateAndAddCharacterAnimation(new GameObject(name), mc, gX, gY, gLoop);
        actAnimHandler.AddChild(charAnim.gameObject, false);
        return charAnim;
    }

	/// <summary>
	/// The closed-mouth image is looked up by exact texture name, not by prefix. The layer is not
	/// added to the handler, so the caller must attach it.
	/// </summary>
	protected AnimationMouthLayer CreateMouthLayer(string closedIMGName, MovieClip talkingMC, int x = 0, int y = 0) 
	{
		GameObject mouthLayerGO = new GameObject(closedIMGName);

		var imageSO = LSAtlasManager.GetSharedAtlasManager().TextureWithName(closedIMGName);

		var animLayer = AnimationMouthLayer.CreateAndAddAnimationMouthLayer(mouthLayerGO, imageSO, talkingMC, x, y);

        return animLayer;
	}

	/// <summary>
	/// The layer's GameObject copies the clip's object name and, like the mouth layer, is left for
	/// the caller to attach.
	/// </summary>
	protected AnimationEyesLayer CreateEyesLayer(MovieClip tempMC, int x = 0, int y = 0) 
	{
		var eyesLayerGO = new GameObject(tempMC.gameObject.name);
		var animLayer = AnimationEyesLayer.CreateAndAddAnimationEyesLayer(eyesLayerGO, tempMC, x, y);
		return animLayer;
	}

	/// <summary>
	/// The clip is built from every atlas texture whose name starts with the given name. fps is
	/// truncated to an int, so 12.9 becomes 12.
	/// </summary>
	protected virtual MovieClip CreateMC(string name, float fps = 12F, bool reverse = false) 
	{
		var mc = MovieClip.CreateAndAddMovieClip(new GameObject(name), LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(name, String.Empty), (int)fps);
		mc.SetSortingLayerOfRenderer(sortingLayerName);
		return mc;
	}

	/// <summary>
	/// Reads up to six prefixes in the fixed order body, head, mouth, eyes, left arm, right arm,
	/// and entries past the list's end stay empty. For example, ["hero_walk", "hero_walk"] yields
	/// "hero_walk_body_" and "hero_walk_head_". Layers are attached in the order head, eyes, mouth,
	/// arms, which differs from the input order.
	/// </summary>
	public bool AddAnimationWithFrameBases(List<string> frameBaseArray, string animName, bool gMirror, bool gLoop)
    {
        var bodyFrame = string.Empty;
        var headFrame = string.Empty;
        var moutFrame = string.Empty;
        var eyesFrame = string.Empty;
        var armL = string.Empty;
        var armR = string.Empty;

        var i = 0;
        
        if(frameBaseArray.Count > i)
        {
            bodyFrame = frameBaseArray[i] + "_body_";
            i++;
        }

        if (frameBaseArray.Count > i)
        {
            headFrame = frameBaseArray[i] + "_head_";
            i++;
        }

        if (frameBaseArray.Count > i)
        {
            moutFrame = frameBaseArray[i] + "_mouth_";
            i++;
        }
       
        if (frameBaseArray.Count > i)
        {
            eyesFrame = frameBaseArray[i] + "_eyes_";
            i++;
        }

        if (frameBaseArray.Count > i)
        {
            armL = frameBaseArray[i] + "_armL_";
            i++;
        }

        if (frameBaseArray.Count > i)
        {
            armR = frameBaseArray[i] + "_armR_";
        }


		MovieClip tempMC;

		if (LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(bodyFrame, String.Empty).Count > 0)
		{
			tempMC = CreateMC(bodyFrame);
			CharacterAnimation animation = CreateCharAnim(animName, tempMC, ScaleMC(tempMC, gMirror), 0, gLoop);
			actAnimHandler.AddAnimation(animation, animName);
        }
        else
        {
            // Without body textures nothing is created and no layer is tried.
            return false;
        }

        
        if (LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(headFrame, String.Empty).Count > 0)
		{
			tempMC = CreateMC(headFrame);
            actAnimHandler.AddAnimationLayer(tempMC, animName, ScaleMC(tempMC, gMirror), 0, "test");
        }

        if (LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(eyesFrame, String.Empty).Count > 0)
        {
            tempMC = CreateMC(eyesFrame);
            actAnimHandler.AddAnimationLayer(tempMC, animName, ScaleMC(tempMC, gMirror), 0, "test");
        }

        if (LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(moutFrame, String.Empty).Count > 0)
        {
            tempMC = CreateMC(moutFrame);
            actAnimHandler.AddAnimationLayer(tempMC, animName, ScaleMC(tempMC, gMirror), 0, "test");
        }


        if (LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(armL, String.Empty).Count > 0)
        {
            tempMC = CreateMC(armL);
            actAnimHandler.AddAnimationLayer(tempMC, animName, ScaleMC(tempMC, gMirror), 0, "test");
        }

        if (LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(armR, String.Empty).Count > 0)
        {
            tempMC = CreateMC(armR);
            actAnimHandler.AddAnimationLayer(tempMC, animName, ScaleMC(tempMC, gMirror), 0, "test");
        }

        return true;
    }
	/// <summary>
	/// The first prefix becomes the base animation and each later one becomes a layer, in list
	/// order. An empty list throws at index 0.
	/// </summary>
	public bool AddAnimationWithFrames(List<string> frameBaseArray, string animationName, bool gMirror = false, bool gLoop = false)
    {
        var textureBase = frameBaseArray[0];
		MovieClip tempMC;

		if (LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(textureBase, String.Empty).Count > 0)
		{
			tempMC = CreateMC(textureBase);
			CharacterAnimation animation = CreateCharAnim(animationName, tempMC, ScaleMC(tempMC, gMirror), 0, gLoop);
			actAnimHandler.AddAnimation(animation, animationName);
		}
		else
		{
			return false;
		}

        for (int i = 1; i < frameBaseArray.Count; i++)
        {
            textureBase = frameBaseArray[i];

			// "XXX" entries are skipped silently, unlike unmatched prefixes, which are logged.
			if (textureBase != "XXX")
			{
				if (LSAtlasManager.GetSharedAtlasManager().TexturesStartingWith(textureBase, String.Empty).Count > 0)
				{
					tempMC = CreateMC(textureBase);
					actAnimHandler.AddAnimationLayer(tempMC, animationName, ScaleMC(tempMC, gMirror), 0, "test");
				}
				else 
				{
					// A missing layer is logged but does not abort the build, so the method still
					// returns true.
					Debug.LogError("CRITICAL ERROR: DID NOT FIND FOLLOWING FRAMES " + textureBase + "in Anim" + animationName);
				}
			}
        }
        return true;
    }

	public int ScaleMC(MovieClip gMC, bool gMirror)
    {
        if (gMirror)
        {
			return 0;

        }
        else
        {
            return 0;
        }
    }
}
