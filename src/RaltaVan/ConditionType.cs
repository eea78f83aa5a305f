namespace RaltaVan
{
	/// <summary>
	/// Kind of a condition branch: the script blocks use Always/Compare/Else, the hint tree If/IfElse/Else.
	/// </summary>
	public enum ConditionType { None, Always, Compare, If, IfElse, Else }
}
