// Stand-in for Unity's UnityEngine.Transform and RectTransform, written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public int childCount => children.Count;
		internal Vector3 lossyScale => parentField == null ? localScale : Vector3.Mul(parentField.lossyScale, localScale);

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : Quaternion.Mul(parentField.rotation, localRotation); }
			set { localRotation = parentField == null ? value : Quaternion.Mul(Quaternion.Inverse(parentField.rotation), value); }
		}

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value); }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			return this.position + Quaternion.Rotate(rotation, Vector3.Mul(lossyScale, position));
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return Vector3.Div(Quaternion.Rotate(Quaternion.Inverse(rotation), position - this.position), lossyScale);
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentField))
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			parentField?.children.Remove(this);
			parentField = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = parent == null ? scale : Vector3.Div(scale, parent.lossyScale);
			}
			if (wasActive != gameObject.activeInHierarchy)
				UnityPlayer.Propagate(gameObject);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) == null)
					return null;
			return t;
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.SetParent(null);
		}

		public void SetAsFirstSibling()
		{
			parentField?.children.Remove(this);
			parentField?.children.Insert(0, this);
		}

		public void SetAsLastSibling()
		{
			parentField?.children.Remove(this);
			parentField?.children.Add(this);
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = Quaternion.Mul(localRotation, Quaternion.Euler(eulers.x, eulers.y, eulers.z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal,
			Vertical
		}

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		/// <summary>
		/// Reads and writes localPosition's x and y directly, which matches Unity only when the
		/// anchors meet at the parent's pivot; otherwise Unity measures it from the anchor
		/// reference point.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		Vector2 ParentSize => parentField is RectTransform p ? p.rect.size : Vector2.zero;

		public Rect rect
		{
			get
			{
				Vector2 parentSize = ParentSize;
				Vector2 size = new Vector2(sizeDelta.x + parentSize.x * (anchorMax.x - anchorMin.x), sizeDelta.y + parentSize.y * (anchorMax.y - anchorMin.y));
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y));
			fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height));
			fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height));
			fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y));
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			int i = (int)axis;
			Vector2 delta = sizeDelta;
			delta[i] = size - ParentSize[i] * (anchorMax[i] - anchorMin[i]);
			sizeDelta = delta;
		}
	}
}
