using Event = RaltaVan.Events.Event;

namespace RaltaVan
{
	/// <summary>
	/// Component of the loading-screen prefab that covers a location load. GameContainer destroys
	/// it once the new location's atlases are in.
	/// </summary>
	public class LoadingScreen : SeldevexSprite
	{
		public const string EVENT_TYPE_LOADINGSCREEN_LOADED = "loadingScreenLoaded";

		public void StartLoad()
		{
			gameObject.SetActive(true);
			DispatchEvent(new Event(EVENT_TYPE_LOADINGSCREEN_LOADED, false));
		}
	}
}
