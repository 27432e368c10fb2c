namespace SeldaLor
{
	/// <summary>
	/// Same members in the same order as VelveLia.UIPieceMoveMode, so both use 0 to 2.
	/// </summary>
	public enum PieceMoveMode
	{
		None,
		Click,
		DragAndDrop
	}
}
