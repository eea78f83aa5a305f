namespace RaltaVan.HelpSystem {
	/// <summary>
	/// AndAnd is 1 and OrOr 2 here, but 4 and 5 in OperatorType.
	/// </summary>
	public enum ComplexConOp { NotSet, AndAnd, OrOr }
}
