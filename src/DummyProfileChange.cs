/*
 * On Start, destroys the Seldevex container, calls GetTheSeldevex right after, then loads the
 * SplashScreen scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
 using RaltaVan;
 using RaltaVan.SeldevexObject;

public class DummyProfileChange : MonoBehaviour
{
    
    void Start()
    {
        SeldevexContainer.DestroySeldevexContainer();
        SeldevexContainer.GetTheSeldevex();
        SceneManager.LoadScene("SplashScreen");
    }
    
}
