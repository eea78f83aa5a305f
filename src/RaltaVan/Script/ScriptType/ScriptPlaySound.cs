/*
 * Starts sequence music on the shared sound manager, immediately or after a delay, and completes
 * the step at once without waiting for playback.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Sound;

    public class ScriptPlaySound : ScriptStep
    {
        private string toPlaySoundFileName;
        /// <summary>
        /// Delay in seconds; exactly zero plays immediately.
        /// </summary>
        private float delay;

        public ScriptPlaySound(string gSoundFile, string gShouldLoop)
        {
        }

        private ScriptPlaySound()
        {
        }

        public static ScriptPlaySound CreateAndAddScriptPlaySound(GameObject owner, string gSoundFile, float gDelay)
        {
            ScriptPlaySound newAFScript = owner.AddComponent<ScriptPlaySound>();
            newAFScript.toPlaySoundFileName = gSoundFile;
            newAFScript.delay = gDelay;
            return newAFScript;
        }

        public override bool ExecuteStep()
        {
            if (this.delay == 0.0f)
            {
                this.PlaySeqMusic();
            }
            else
            {
                // Invoke finds the method by this string name, so PlaySeqMusic must keep that
                // name.
                this.Invoke("PlaySeqMusic", this.delay);
            }
            // Completion does not wait for the delayed call.
            this.StepCompleted();
            return true;
        }

        private void PlaySeqMusic()
        {
            SoundManager.GetSharedSoundManager().PlaySeqMusic(this.toPlaySoundFileName);
        }
    } // end of ScriptPlaySound
} // end of namespace
