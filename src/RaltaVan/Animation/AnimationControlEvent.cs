/*
 * Defines the event raised when an animation starts, stops, reaches its end, finishes a
 * subanimation or leaves a restricted frame area.
 */
using RaltaVan.Events;

namespace RaltaVan.Animation
{
	public class AnimationControlEvent: Event
	{
		public const string		ANIMATION_CONTROL_START 					=	"animationStarted" 					;
		public const string		ANIMATION_CONTROL_STOP 						=	"animationStopped"					;
		public const string		ANIMATION_CONTROL_REACHED_END 				=	"animationReachedEnd"				;
		public const string		SUBANIMATION_CONTROL_REACHED_END 			=	"subanimationReachedEnd"			;
		public const string 	ANIMATION_CONTROL_LEFT_RESTRICTED			=	"leftRestrictedFrameArea"			;

		/// <summary>
		/// Built from one of the type strings above.
		/// </summary>
		public AnimationControlEvent(string type) : base(type, true, null)
		{
		}
		
	}
}
