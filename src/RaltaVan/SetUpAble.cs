namespace RaltaVan
{
	/// <summary>
	/// An object in the scene that SetUp.SetUpAll sets up.
	/// </summary>
	public interface SetUpAble
	{
		void SetUp();
	}
}
