namespace VelveLia
{
    /// <summary>
    /// Mirrors SeldaLor.PieceMoveMode member for member and value for value.
    /// </summary>
    public enum UIPieceMoveMode
    {
        None,
        Click,
        DragAndDrop
    }
}
