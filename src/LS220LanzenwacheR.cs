/// <summary>
/// Right lance guard (CH_430) of scene 220, with the left guard's clips.
/// </summary>
public class LS220LanzenwacheR : LS220LanzenwacheL {

	public override void Setup()
	{
		base.Setup();
		this.objectID = "CH_430";
	}
}
