/*
 * Event carrying a target scene ID and an entry point ID for a scene change;
 * EVENT_TYPE_CHANGE_SCENE holds its type string.
 */
using RaltaVan.Events;


namespace RaltaVan.LocationScreen
{
    public class ChangeSceneEvent : Event
    {
        public static string EVENT_TYPE_CHANGE_SCENE = "changeScene";
        public string SceneID;
        public string EntryPointID;


        public ChangeSceneEvent(string type, string gSceneID, string gEID, bool bubbles = false) : base(type, bubbles, null)
        {
            SceneID = gSceneID;
            EntryPointID = gEID;
        }
    }

}
