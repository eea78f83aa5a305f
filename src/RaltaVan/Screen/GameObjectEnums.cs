namespace RaltaVanCore.Seldevex
{
	/// <summary>
	/// Scene objects looked up by tag; getString gives the tag.
	/// </summary>
	public enum GameObjectEnums { ENTERFRAMEDISPATCHER, STAGEJUGGLER }

	public static class GameObjectEnumsExtensions
	{
		public static string getString(this GameObjectEnums gEnum)
		{
			return gEnum == GameObjectEnums.STAGEJUGGLER ? "StageJuggler" : "EnterFrameDispatcher";
		}
	}
}
