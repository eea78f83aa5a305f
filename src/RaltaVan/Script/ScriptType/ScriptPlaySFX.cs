/*
 * Plays a sound effect through the shared sound manager and either completes at once or, when told
 * to wait, completes on the manager's sfxComplete event.
 */
namespace RaltaVan.Script.ScriptType
{
    using UnityEngine;
    using RaltaVan.Events;
    using RaltaVan.Sound;

    public class ScriptPlaySFX : ScriptStep
    {
        private string toPlaySFXFileName;
        private bool wait;

        public ScriptPlaySFX(string gSoundFile, string gShouldLoop)
        {
        }

        private ScriptPlaySFX()
        {
        }

        public static ScriptPlaySFX CreateAndAddScriptPlaySFX(GameObject owner, string gSFXFile, bool gWait = false)
        {
            ScriptPlaySFX newAFScript = owner.AddComponent<ScriptPlaySFX>();
            newAFScript.toPlaySFXFileName = gSFXFile;
            newAFScript.wait = gWait;
            return newAFScript;
        }

        public override bool ExecuteStep()
        {
            SoundManager.GetSharedSoundManager().PlaySoundEffectWithFileName(this.toPlaySFXFileName);
            // Waiting steps listen on the shared manager; SfxComplete removes that listener before
            // completing, so it runs once.
            if (this.wait)
            {
                SoundManager.GetSharedSoundManager().AddEventListener<RaltaVan.Events.Event>("sfxComplete", SfxComplete);
            }
            else
            {
                this.StepCompleted();
            }
            // Returns true in both cases; completion is signalled separately.
            return true;
        }

        private void SfxComplete(RaltaVan.Events.Event e)
        {
            SoundManager.GetSharedSoundManager().RemoveListener<RaltaVan.Events.Event>("sfxComplete", SfxComplete);
            this.StepCompleted();
        }
    } // end of ScriptPlaySFX
} // end of namespace
