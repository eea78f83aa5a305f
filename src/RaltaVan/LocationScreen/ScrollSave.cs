/*
 * Snapshots the middle graphic's position, each background and foreground layer position and the
 * camera's orthographic size, and later tweens them back. Save runs from the constructor and can
 * be called again to refresh the snapshot. ApplySaved restores positions only when reset is true,
 * while the camera size is always restored. Layer lists are held by reference and positions by
 * index, so the lists must keep the same length and order between Save and ApplySaved.
 */
using UnityEngine;
using System.Collections.Generic;
using RaltaVan.SeldevexObject;
using DG.Tweening;

namespace RaltaVan.LocationScreen {
	public class ScrollSave {
		private Vector2 _middleGraphicPosition;
		private float _orthographicSize;

		private SeldevexSprite _middleGraphic;
		private List<GeneralGameObject> _backgroundGraphics;
		private List<GeneralGameObject> _foregroundGraphics;
		private Camera _camera;

		private List<Vector2> _backgroundPositions = new List<Vector2>();
		private List<Vector2> _foregroundPositions = new List<Vector2>();

		public ScrollSave (SeldevexSprite middleGraphic, List<GeneralGameObject> backgroundGraphics, List<GeneralGameObject> foregroundGraphics, Camera camera) {
			_middleGraphic = middleGraphic;
			_backgroundGraphics = backgroundGraphics;
			_foregroundGraphics = foregroundGraphics;
			_camera = camera;

			Save ();
		}

		public void Save () {
			_middleGraphicPosition.x = _middleGraphic.x;
			_middleGraphicPosition.y = _middleGraphic.y;

			// Clearing first lets Save run repeatedly without mixing old and new entries.
			_backgroundPositions.Clear ();
			_foregroundPositions.Clear ();

			_backgroundGraphics.ForEach (delegate (GeneralGameObject general) {
				_backgroundPositions.Add (new Vector2 (general.x, general.y));
			});

			_foregroundGraphics.ForEach (delegate (GeneralGameObject general) {
				_foregroundPositions.Add (new Vector2 (general.x, general.y));
			});

			_orthographicSize = _camera.orthographicSize;
		}

		public void ApplySaved (bool reset, float interpolationDuration) {
			if (reset) {
				for (int i = 0; i < _backgroundGraphics.Count; i++) {
					GeneralGameObject target = _backgroundGraphics [i];

					// Each coordinate gets its own tween over the same duration; target is
					// declared inside the loop, so each closure writes its own layer.
					DOTween.To((x) => {
						target.x = x;
					}, target.x, _backgroundPositions [i].x, interpolationDuration);

					DOTween.To((y) => {
						target.y = y;
					}, target.y, _backgroundPositions [i].y, interpolationDuration);
				}

				for (int i = 0; i < _foregroundGraphics.Count; i++) {
					GeneralGameObject target = _foregroundGraphics [i];

					DOTween.To((x) => {
						target.x = x;
					}, target.x, _foregroundPositions [i].x, interpolationDuration);

					DOTween.To((y) => {
						target.y = y;
					}, target.y, _foregroundPositions [i].y, interpolationDuration);
				}

				DOTween.To((x) => {
					_middleGraphic.x = x;
				}, _middleGraphic.x, _middleGraphicPosition.x, interpolationDuration);

				DOTween.To((y) => {
					_middleGraphic.y = y;
				}, _middleGraphic.y, _middleGraphicPosition.y, interpolationDuration);
			}

			// The camera size is restored even when reset is false, so a zoom is always undone.
			DOTween.To((size) => {
				_camera.orthographicSize = size;
			}, _camera.orthographicSize, _orthographicSize, interpolationDuration);
			
		}
	}
}
