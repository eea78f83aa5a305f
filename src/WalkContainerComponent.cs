/*
 * Unity component that, on Awake, moves its object to the origin and attaches a WalkContainer to
 * the same GameObject, sharing its gfxContainer. SetWalkAreaData loads a WalkContainerData asset
 * from Resources. It then passes the asset to that WalkContainer together with the matching
 * character of the active location screen.
 */
using UnityEngine;
using RaltaVan;
using RaltaVan.Pathfinding;
using RaltaVan.LocationScreen;

public class WalkContainerComponent : MonoBehaviour {

	public System.Collections.Generic.List<Vector3[]> shapes;
	public System.Collections.Generic.List<bool> walkable;
	public WalkContainerData robertWalkData;
	public WalkContainerData lauraWalkData;
	public WalkContainerData hackWalkData;
	public Transform gfxContainer;
	public RaltaVan.Pathfinding.WalkContainer walkContainer;


	[SerializeField]
	private bool initialized = false;

	public RaltaVan.Pathfinding.WalkContainer Init ()
	{
		this.initialized = true;
		transform.position = new Vector3(0,0,0);
		walkContainer = gameObject.AddComponent<RaltaVan.Pathfinding.WalkContainer>();

		this.walkContainer.InitContainer();
		walkContainer.gfxContainer = this.gfxContainer;

		LocationScreen activeLS = GameContainer.GetGC().ActLS;
		
		return walkContainer;
	}

	public RaltaVan.Pathfinding.WalkContainer ReInit(){

		LocationScreen activeLS1 = GameContainer.GetGC().ActLS;

		return walkContainer;


	}

	public void ResetWalkArea(){

		Destroy(this.GetComponent<WalkContainer>());

	}

	public bool SetWalkAreaData(string path, string charId){

		WalkContainerData tempData = Resources.Load<WalkContainerData>(path);

		LocationScreen activeLS = GameContainer.GetGC().ActLS;

		// A path that loads nothing returns false without touching any field.
		if(tempData != null){

			// Only three character IDs are recognised; any other returns false after loading,
			// leaving the stored data unchanged.
			switch (charId) {
			case "CH_00":
				robertWalkData = tempData;
				walkContainer.SetWalkData(robertWalkData, activeLS.robert);
				break;
			case "CH_10":
				lauraWalkData = tempData;
				walkContainer.SetWalkData(lauraWalkData, activeLS.laura);
				break;
			case "CH_20":
				hackWalkData = tempData;
				walkContainer.SetWalkData(hackWalkData, activeLS.hack);
				break;
			default:
				return false;
			}

			// ReInit only returns the existing container, so nothing is rebuilt here.
			ReInit();

			return true;
		}

		return false;
	}

	/// <summary>
	/// Creating the WalkContainer in Awake means walkContainer is assigned before any Start method
	/// runs.
	/// </summary>
	void Awake () {
		this.Init();
	}
}
