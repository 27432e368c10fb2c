using UnityEngine;

/// <summary>
/// Anchor and pivot presets for RectTransforms. Both enums list the nine points in the same order:
/// rows top, middle, bottom and columns left, center, right.
/// </summary>
public static class RectTransformExtensions
{
    /// <summary>
    /// Puts both anchors on the preset point and the offset into anchoredPosition; size and pivot
    /// stay as they are.
    /// </summary>
    public static void SetAnchor(this RectTransform source, AnchorPresets preset, float offsetX, float offsetY)
    {
        Vector2 point = PresetPoint((int)preset);
        source.anchorMin = point;
        source.anchorMax = point;
        source.anchoredPosition = new Vector2(offsetX, offsetY);
    }

    public static void SetPivot(this RectTransform source, PivotPresets preset)
    {
        source.pivot = PresetPoint((int)preset);
    }

    // Index 0..8 row by row from the top left: x is 0, 0.5 or 1 by column, y is 1, 0.5 or 0 by row.
    private static Vector2 PresetPoint(int index)
    {
        return new Vector2((index % 3) * 0.5f, 1f - (index / 3) * 0.5f);
    }
}
