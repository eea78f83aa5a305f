/*
 * Creates the game container on this object as a fresh game, with no loading screen prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using RaltaVan;
using RaltaVan.GameState;

namespace RaltaVan
{
	public class GameContainerCreator : MonoBehaviour, SetUpAble
	{
		public GameContainerCreator()
		{
		}

	    public void SetUp()
	    {
	        GameContainer.CreateAndAddGameContainer(this.gameObject, null, false);
	    }

	}
}
