/*
 * Holds animation frames as parallel lists of textures, sounds, durations and start times, with
 * default duration and looping.
 */
using System.Collections.Generic;
using UnityEngine;
using RaltaVan.Events;
using UnityEngine.UI;


public class MovieClipSO : ScriptableObject
{
    public List<StarlingImageSO> mTextures;
    public List<AudioClip> mSounds;
    public List<float> mDurations;
    public List<float> mStartTimes;

    public float mDefaultFrameDuration;
    public bool mLoop;
}
