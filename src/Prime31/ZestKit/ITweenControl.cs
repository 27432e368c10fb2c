using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Prime31.ZestKit
{
	/// <summary>
	/// provides a common API for Tweens and TweenChains so both can be used interchangeably and generically
	/// </summary>
	public interface ITweenControl : ITweenable
	{
		/// <summary>
		/// context passed in can be any object even null but generally it is to pass some kind of identifier
		/// around with your ITweenables so that you can identify them later when handed one for some reason
		/// (stopped, completed, removed, etc)
		/// </summary>
		/// <value>The context.</value>
		object context { get; }


		/// <summary>
		/// The time that will elapsed when the Tween or TweenChain is done. This does not factor in loops. This is
		/// the amount of time that the setTweenedValue action will be setting values.
		/// </summary>
		/// <param name="elapsedTime">Elapsed time.</param>
		void jumpToElapsedTime( float elapsedTime );


		/// <summary>
		/// waits for the Tween or TweenChain to complete then proceeds
		/// </summary>
		/// <returns>The for completion.</returns>
		IEnumerator waitForCompletion();


		/// <summary>
		/// returns the target object of the tween. Mostly used for the TweenManager to get the GameObject from
		/// even when the target is the Transform of the GameObject. This is an optional method. Return null
		/// if you dont have a target object that you can return.
		/// </summary>
		/// <returns>The target object.</returns>
		object getTargetObject();

	}
}
