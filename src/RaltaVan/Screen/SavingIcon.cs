/*
 * Fades the first child sprite in and out twice, half a second per step for two seconds in all,
 * and then destroys its own GameObject.
 */
namespace RaltaVan.Screen
{
	using DG.Tweening;
	using UnityEngine;

	public class SavingIcon : MonoBehaviour
	{
		Tween iconTween;

		void Start ()
		{
			SpriteRenderer iconRenderer = this.GetComponentInChildren<SpriteRenderer>();

			this.iconTween = DOTween.Sequence()
				.Append(iconRenderer.DOFade(1f, 0.5f).SetEase(Ease.OutExpo))
				.Append(iconRenderer.DOFade(0f, 0.5f).SetEase(Ease.InExpo))
				.Append(iconRenderer.DOFade(1f, 0.5f).SetEase(Ease.OutExpo))
				.Append(iconRenderer.DOFade(0f, 0.5f).SetEase(Ease.InExpo))
				.AppendCallback(() => {
						Destroy(this.gameObject);
				});
		}

		/// <summary>
		/// Killing the sequence stops it from acting on a destroyed renderer when the icon is
		/// removed before the sequence finishes.
		/// </summary>
		void OnDestroy ()
		{
			if (this.iconTween != null) {
				this.iconTween.Kill();
			}
		}
	}
}
