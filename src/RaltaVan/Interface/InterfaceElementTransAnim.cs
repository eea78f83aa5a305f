using System.Collections;
using UnityEngine;

namespace RaltaVan.Interface
{
	public class InterfaceElementTransAnim : SeldevexSprite
	{
		/**
		 * This type of element is used for pinhole type animations that can be triggered manually.
		 **/

		bool _isAnimating;
		public bool Animating => _isAnimating;

	    private Animator ani;

		/// <summary>
		/// The Animator is fetched once here, so the play methods rely on Awake having run first.
		/// </summary>
		void Awake()
		{
			ani = GetComponent<Animator>();
		}
		
        public void PlayTransDown(bool autoHide = true)
		{
			// With autoHide the object is hidden after 0.4 s, which also clears this flag.
			_isAnimating = true;
			ani.SetTrigger("Down");
		    if (autoHide)
		    {
                // Invoke finds the target method by its name string, so renaming HideInvoke or
                // AnimationFinished breaks these calls without a compile error.
                Invoke("HideInvoke", 0.4f);
            }
		    else
		    {
                Invoke("AnimationFinished", 0.4f);
		    }
        }

	    void AnimationFinished()
		{
		    _isAnimating = false;
		}

	    public void McReachedEnd(Event gEvent)
		{
			Debug.LogError("to be implemented");
		}

		public void PlayTransUp()
		{
			ani.SetTrigger("Up");
			Invoke("HideInvoke", 0.4f);
		}

		void HideInvoke()
		{
			// The event is dispatched before deactivation, so listeners are notified while the
			// object is still active.
			DialogInterfaceEvent event2send = new DialogInterfaceEvent("pinholeEnd", -1, false);
			DispatchEvent(event2send);
			_isAnimating = false;
			gameObject.SetActive(false);
		}

		IEnumerator Hide()
		{
			var endtime = Time.time + 0.4f;
			while (endtime > Time.time)
			{
				yield return null;
			}

			DialogInterfaceEvent event2send = new DialogInterfaceEvent("pinholeEnd", -1, false);
			DispatchEvent(event2send);
			gameObject.SetActive(false);
		}
	}
}
