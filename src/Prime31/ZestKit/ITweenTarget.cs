namespace Prime31.ZestKit
{
	/// <summary>
	/// custom interface that allows you to tween a value that is not supported by the built-in generics
	/// </summary>
	public interface ITweenTarget<T> where T : struct
	{
		/// <summary>
		/// The struct constraint limits T to value types such as float or Vector3.
		/// </summary>
		void setTweenedValue( T value );
		T getTweenedValue();


		/// <summary>
		/// target object the tween is running on. This is used by the TweenManager to remove Tweens when an
		/// object it is managing is destroyed.
		/// </summary>
		/// <returns>The target.</returns>
		object getTargetObject();
	}
}
