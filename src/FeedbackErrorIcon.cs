/*
 * Makes an error icon flash: each time the object is enabled it resets to full opacity, fades to
 * transparent over half a second with DOTween, then deactivates itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackErrorIcon : MonoBehaviour
{
  private Image img;
  private Color col;
  private Tweener tween = null;

  void Awake()
  {
    img = GetComponent<Image>();
    col = img.color;
  }

  void OnEnable()
  {
    // A fade that is still running is left alone rather than restarted.
    if (tween == null || !tween.IsActive() || tween.IsComplete())
    {
      col.a = 1.0f;
      img.color = col;
      tween = img.DOFade( 0.0f, 0.5f ).OnComplete( Hide );
    }
  }

  private void Hide()
  {
    gameObject.SetActive( false );
  }

  private void OnDestroy()
  {
    if (tween != null)
      tween.Kill();
  }
}
