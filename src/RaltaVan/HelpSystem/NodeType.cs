namespace RaltaVan.HelpSystem {
	/// <summary>
	/// Quest is 0, the value of an unset field.
	/// </summary>
	public enum NodeType { Quest, Hint }
}
