using UnityEngine;

/// <summary>
/// A one-shot walk marker that destroys itself when its animation event fires.
/// </summary>
public class WalkFeedback : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	public void OnAnimationEnded()
	{
		GameObject.Destroy (gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
