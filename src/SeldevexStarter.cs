using UnityEngine;

public class SeldevexStarter : MonoBehaviour {


	void Awake()
	{
		//Load Rewired Manager prefab additively (without closing other scenes!)
		UnityEngine.SceneManagement.SceneManager.LoadScene("RewiredManager", UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}

	void Start () {
		RaltaVan.SeldevexContainer.GetTheSeldevex ().ShowSplashScreen ();
	}
}
