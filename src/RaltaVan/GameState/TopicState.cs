namespace RaltaVan.GameState
{
	/// <summary>
	/// NotFound is 0, so an unset TopicState reads as NotFound.
	/// </summary>
	public enum TopicState { NotFound, Enabled, Disabled }
}
