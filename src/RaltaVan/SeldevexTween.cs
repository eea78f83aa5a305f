/*
 * Declares a class with no members beyond an empty constructor.
 */
using DG.Tweening;
using UnityEngine;


namespace RaltaVan
{	
	public class SeldevexTween
	{
		public SeldevexTween()
		{
		
		}
	}
}
