using System.Linq;
using UnityEngine;
using RaltaVan.Interface;
using Event = RaltaVan.Events.Event;

namespace RaltaVan
{
	/// <summary>
	/// Sits on the scene object tagged "SetUp". SetUpAll runs SetUp() on every SetUpAble in the
	/// scene: a GameContainerCreator first, since the others reach the container through GetGC;
	/// then the InterfaceManager, which fills the interactive-area list that a screen's
	/// InitScreen reads, and a screen without atlases runs InitScreen inside its own SetUp;
	/// then the rest.
	/// </summary>
	public class SetUp : MonoBehaviour
	{
		public void SetUpAll(Event gEvent)
		{
			foreach (SetUpAble setUpAble in FindObjectsOfType<MonoBehaviour>().OfType<SetUpAble>().OrderBy(s => s is GameContainerCreator ? 0 : s is InterfaceManager ? 1 : 2))
			{
				setUpAble.SetUp();
			}
		}
	}
}
