/*
 * Extends SeldevexSprite with an objectID, scroll factor, depth point and scale. The constructors
 * do nothing, so Init(string) must be called after the component is added; it sets up the
 * container before the fields. Dispose clears the ID and depth point ahead of base cleanup.
 */
using UnityEngine;


namespace RaltaVan.SeldevexObject
{ 
	public class GeneralGameObject : SeldevexSprite
	{
		public string objectID;
        public float ScrollFactor;
				
		public Vector2 DepthPoint;
		
		public float ActScale;

		protected GeneralGameObject(string gOID) {}
		
		protected GeneralGameObject() {}

        public static GeneralGameObject CreateAndAddGeneralGameObject(GameObject owner, string gOID)
		{
			GeneralGameObject tmpGo = owner.AddComponent<GeneralGameObject>();
			tmpGo.Init(gOID);
			return tmpGo;
		}
		
		protected void Init(string gOID)
		{
			InitContainer();
			
			objectID = gOID;
			ActScale = 1;
			DepthPoint = Vector2.zero;
		}

		public override void Dispose()
        {
            RemoveChildren();
            
			objectID = null;
			DepthPoint = Vector2.zero;
            base.Dispose();
		}
	}
}
