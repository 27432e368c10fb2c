namespace Prime31.ZestKit
{
	/// <summary>
	/// dictates how loops should behave. None simply causes the Tween to play through once and jump
	/// to its end values, RestartFromBeginning causes the Tween to start over from its start values.
	/// PingPong reverses the direction of the Tween when a loop is complete.
	/// </summary>
	public enum LoopType
	{
		/// <summary>
		/// None is 0, so a tween whose loop type is never set plays once.
		/// </summary>
		None,
		RestartFromBeginning,
		PingPong
	}
}
