/*
 * Start and Update have empty bodies, so adding this component gives an object no behavior.
 */
using UnityEngine;

namespace RaltaVan.Animation
{
	public class SpineAnimatedObject : MonoBehaviour 
	{
		void Start () 
		{
		}
		
		void Update () 
		{

		}
	}
}
