/*
 * Lists five spline kinds, numbered 0 to 4 in declared order.
 */
namespace Prime31.ZestKit
{
	public enum SplineType
	{
		StraightLine,
		QuadraticBezier,
		CubicBezier,
		CatmullRom,
		Bezier
	}
}
