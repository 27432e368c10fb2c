/*
 * None is 0, and pieces take 1 to 6 alphabetically, so Queen is 5 here rather than ChessMap's 4.
 */
namespace VelveLia
{
    public enum UIPromotionCode
    {
        None = 0,
        Bishop = 1,
        King = 2,
        Knight = 3,
        Pawn = 4,
        Queen = 5,
        Rook = 6
    }
}
