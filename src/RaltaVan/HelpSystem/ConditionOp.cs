namespace RaltaVan.HelpSystem {
	/// <summary>
	/// Equals is 0 here but 1 in OperatorType, so casting between them shifts values.
	/// </summary>
	public enum ConditionOp { Equals, Minor, Greater }
}
