/*
 * Settings holder for one animation: id, loop flag, sound id and a list of sub-animation names.
 */
namespace RaltaVan.Animation
{
    using System.Collections.Generic;
    using UnityEngine;

    public class SpineAnimationInfo
    {
        public SpineAnimationInfo()
        {
            // The default constructor gives empty strings and an empty list, never null.
            Id = string.Empty;
            Loop = false;
            SoundId = string.Empty;
            SubAnimations = new List<string>();
        }
        
        public SpineAnimationInfo(string id, bool loop, string soundId)
        {
            Id = id;
            Loop = loop;
            SoundId = soundId;
            SubAnimations = new List<string>();
        }

        public string Id { get; set; }
        public bool Loop { get; set; }
        public string SoundId { get; set; }
        public List<string> SubAnimations { get; set; }
        

        public void AddSubAnimation(string animationName)
        {
            // Duplicates are ignored here; a list assigned through the public setter is not
            // checked.
            if (!SubAnimations.Contains(animationName))
            {
                SubAnimations.Add(animationName);
            }
        }

        public void RemoveSubAnimations(string animationName)
        {
            // List.Remove drops only the first match; an unknown name changes nothing.
            if (SubAnimations.Contains(animationName))
            {
                SubAnimations.Remove(animationName);
            }
        }
    }
}
