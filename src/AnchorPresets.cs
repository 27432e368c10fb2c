/// <summary>
/// Where a RectTransform's anchors sit in its parent; RectTransformExtensions.SetAnchor applies one.
/// </summary>
public enum AnchorPresets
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
