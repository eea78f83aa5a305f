/*
 * Defines the event type strings the menu dispatches and listeners compare, plus an event subclass
 * whose constructor passes the type and bubbling flag on to the base Event.
 */
namespace RaltaVan.Screen {
	public class MenuEvent : Events.Event {

		/// <summary>
		/// A listener tells menu events apart only by these strings, so each value must differ from
		/// the others.
		/// </summary>
		public static string EVENT_TYPE_BUTTON = "buttonTouch";
		public static string MENU_EVENT_CONTINUE = "continue";

		public static string MENU_EVENT_OPTIONS = "options";

		public static string MENU_EVENT_FLUTENOSEGAME = "fluteNoseGame";
		public static string MENU_EVENT_RESTARTFLUTE = "restartfluteNoseGame";

		public static string MENU_EVENT_START = "startGame";

		public static string MENU_EVENT_LOAD = "loadGame";

		public static string MENU_EVENT_HELP = "helpScreen";
		public static string MENU_EVENT_CHEAT = "cheatScreen";

		public static string MENU_EVENT_CREDITS = "creditScreen";

		public static string MENU_EVENT_MAINMENU = "backToMainMenu";

		public static string MENU_EVENT_EN = "changeLanguageToEN";
		/// <summary>
		/// MENU_EVENT_DE holds its own string, distinct from MENU_EVENT_EN, so the two events can be told
		/// apart by type.
		/// </summary>
		public static string MENU_EVENT_DE = "changeLanguageToDE";

		public MenuEvent(string type, bool gBubbles) : base(type, gBubbles) {
			UnityEngine.Debug.LogError("Method Not Implemented Yet!");
		}
	}
}
