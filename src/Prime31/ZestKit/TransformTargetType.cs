/*
 * Lists five Transform targets, numbered 0 to 4 in declared order.
 */
namespace Prime31.ZestKit
{
	public enum TransformTargetType
	{
		Position,
		LocalPosition,
		LocalScale,
		EulerAngles,
		LocalEulerAngles
	}
}
