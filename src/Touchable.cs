/*
 * A Text subclass whose constructor and Awake add nothing beyond the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class Touchable : Text {

	public Touchable()
	{
	}

	protected override void Awake () {
		base.Awake();
	}
}
