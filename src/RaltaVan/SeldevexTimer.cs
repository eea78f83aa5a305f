/*
 * Declares a class with no state and nothing but an empty constructor.
 */
using UnityEngine;

namespace RaltaVan
{
	public class SeldevexTimer
	{
	
		public SeldevexTimer ()
		{ 
		}
	
	}
}
