/// <summary>
/// Where a RectTransform's pivot sits in its own rect; RectTransformExtensions.SetPivot applies one.
/// </summary>
public enum PivotPresets
{
    TopLeft,
    TopCenter,
    TopRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight,
}
