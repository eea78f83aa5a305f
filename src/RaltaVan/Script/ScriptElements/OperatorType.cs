/*
 * An enum of six operator kinds; NotDefined is 0, so it is the default.
 */
namespace RaltaVan.Script.ScriptElements
{
	public enum OperatorType { NotDefined, Equals, Minor, Greater, AndAnd, OrOr }
}
