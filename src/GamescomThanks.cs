/*
 * Sends the game back to the main menu on the first key or player-zero button press.
 */
using Rewired;
using UnityEngine;
using RaltaVan;

public class GamescomThanks : MonoBehaviour
{
	bool triggered = false;

	void Update()
	{
		if(!triggered)
		{
			if (Input.anyKeyDown || ReInput.players.GetPlayer(0).GetAnyButton() == true)
			{
				triggered = true;
				RaltaVan.SeldevexContainer.GetTheSeldevex().BackToMainMenu();
			}
		}
	}
}
