using System;
using UnityEngine;
using RaltaVan.Starling;

namespace RaltaVan
{
	/// <summary>
	/// SeldevexSprite implements a Container to manage multiple SpriteObjects.
	/// They are collected in SeldevexSprite gameObject and moved childContainer
	/// property
	/// </summary>
	[Serializable]
	public class SeldevexSprite : DisplayObject
	{
		//Adding a Object as a childContainer gameObject is very similar to
		//starling's spriteObject.
		[SerializeField]
		private Transform childContainer;	
		
		// Children are moved in z so that later children are drawn in front
		private static float ZChildMultiplier = -.01f;
		
		// Z Indexing of the SO
		private static float ZOrderMultiplier = -.2f;

		/// <summary>
		/// Components come from AddComponent through CreateAndAddSeldevexSprite, which also calls
		/// InitContainer; childContainer stays null until that runs.
		/// </summary>
		public SeldevexSprite()
		{
		}

		public static SeldevexSprite CreateAndAddSeldevexSprite (GameObject go)
		{
			var co = go.AddComponent<SeldevexSprite>();
			co.InitContainer();
			return co;
		}

		/// <summary>
		/// Reuses a container only if it is the first child; if the first child has any other name,
		/// a new container is added even if one exists elsewhere.
		/// </summary>
		public void InitContainer ()
		{
			if (transform.childCount == 0)
			{
				//child container will be saved as an parent
				childContainer = new GameObject("ChildContainer").transform;
				childContainer.SetParent(transform,false);
			}
			else if (transform.GetChild(0).name == "ChildContainer")
			{
				childContainer = transform.GetChild(0);
			}
			else
			{
				//child container will be saved as an parent
				childContainer = new GameObject("ChildContainer").transform;
				childContainer.SetParent(transform ,false);
			}
		}
		
		public float PivotX
		{
			get { return childContainer.localPosition.x; }
			set
			{
				var v = childContainer.localPosition;
				v.x = value;
				childContainer.localPosition = v;
			}
		}
		
		public float PivotY
		{
			get { return childContainer.localPosition.y; }
			set
			{
				var v = childContainer.localPosition;
				v.y = value;
				childContainer.localPosition = v;
			}
		}
		
		public Vector2 Pivot
		{
			get { return childContainer.localPosition; }
		}
		
		public int NumChildren
		{
			get { return childContainer.childCount;}
			
			private set {}
		}
		
		public float Rotation
		{
			// Returns the angle in degrees that the setter wrote, in the range -180 to 180.
			get { return Mathf.DeltaAngle(transform.localRotation.eulerAngles.z, 0f); }
			set { transform.localRotation = Quaternion.Euler(0, 0, -value); }
		}

		public override void Dispose() {

		}
		
		/// <summary>
		/// Adds a Childobject to this object.
		/// </summary>
		/// <param name="go">The go.</param>
		public void AddChild(GameObject go, bool isUI = false)
		{
			if (!isUI)
			{
				//Update the default z index
				
				go.transform.localPosition = new Vector3 (go.transform.localPosition.x, go.transform.localPosition.y,
				                                          NumChildren * ZChildMultiplier);

			}
			//Add it to the child container (with no addition scaling)
			go.transform.SetParent(childContainer, false);
			// The child must carry a DisplayObject component, or this line throws; the object's
			// active state follows its Visible flag.
			go.SetActive((go.GetComponent(typeof(DisplayObject)) as DisplayObject).Visible);

		}
	
		/// <summary>
		/// Removes the child.
		/// </summary>
		/// <param name="go">The go.</param>
		/// <param name="dispose">if set to <c>true</c> [dispose].</param>
		public void RemoveChild(GameObject go, bool dispose = false)
		{
			// Only deactivates the object; it stays parented and the dispose flag is not used.
			go.SetActive(false);
		}
		
		/// <summary>
		/// This method is used to remove all object from container, so they dont render
		/// </summary>
        public void RemoveChildren()
        {
            if (childContainer != null) //childContainer may no longer exist if we don't want it anymore...
            {
                for (int i = 0; i < childContainer.childCount; i++)
                {
					//Removes child from the display, but not from the scene
					RemoveChild(childContainer.GetChild(i).gameObject, false);
                }
            }
        }
		
		// So now add the methods from starling spriteObject
		//
		// Check if the current childContainer is the same as in 
		// essentially a contains method

		public bool Contains(GameObject go)
		{
			for (int i = 0; i < childContainer.childCount; i++)
			{
				if (childContainer.GetChild(i).gameObject == go)
				{
					return true;
				}
			}
			
			return false;
		}
		
		// Get the current child index
		public int GetChildIndex(GameObject gO)
		{
			// Rounds local z, while AddChild places children at steps of -0.01, so those children
			// all read back index 0.
			return Mathf.RoundToInt(gO.transform.localPosition.z);
		}

		// Change the current child index
		public int SetChildIndex(GameObject obj, int index)
		{
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, index);
			
			return Mathf.RoundToInt(obj.transform.localPosition.z);
		}
		
	}


}
