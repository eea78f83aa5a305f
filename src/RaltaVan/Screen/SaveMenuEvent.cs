/*
 * An event of the loadFileEvent type that carries the chosen save slot ID, or "-1" for an empty
 * slot.
 */
namespace RaltaVan.Screen {
	using RaltaVan.Events;

	public class SaveMenuEvent : Event {
		public static string EVENT_TYPE_LOAD_FILE = "loadFileEvent";
		public string chosenFileID;

		public SaveMenuEvent(string gID) : base(EVENT_TYPE_LOAD_FILE, true) {
			this.chosenFileID = gID;
		}
	}
}
