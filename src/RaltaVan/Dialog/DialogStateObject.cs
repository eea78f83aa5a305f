namespace RaltaVan.Dialog
{
	public class DialogStateObject { }
}
