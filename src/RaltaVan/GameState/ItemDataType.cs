namespace RaltaVan.GameState
{
	/// <summary>
	/// Got = 0 through InInventory = 4, so an unset field reads Got.
	/// </summary>
	public enum ItemDataType { Got, Spent, Looked, Used, InInventory }
}
