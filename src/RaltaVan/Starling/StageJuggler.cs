/*
 * Juggler component that advances everything added to it once per rendered frame, passing
 * Time.deltaTime to AdvanceTime from Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RaltaVan.Starling {

    public class StageJuggler: Juggler{

        public StageJuggler() {

        }

        public static StageJuggler CreateAndAddStageJuggler(GameObject owner) {
            StageJuggler juggler = owner.AddComponent<StageJuggler>();
            juggler.mElapsedTime = 0;
            juggler.mObjects = new List<UnityEngine.Object>();
            return juggler;
        }

        /// <summary>
        /// Awake runs during AddComponent, before the factory assigns a list, and also covers
        /// jugglers placed directly in a scene.
        /// </summary>
        private void Awake() {
            if(mObjects == null)
                mObjects = new List<UnityEngine.Object>();
        }

        // Update is called once per frame
        void Update()
        {
            AdvanceTime(Time.deltaTime);
        }
    }
}
