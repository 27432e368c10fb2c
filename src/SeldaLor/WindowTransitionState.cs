/*
 * Lists window transitions: None 0, four slide directions 1 to 4, then Finish 5.
 */
namespace SeldaLor
{
    public enum WindowTransitionState
    {
        None,
        SlideInFromLeft,
        SlideInFromRight,
        SlideOutToLeft,
        SlideOutToRight,
        Finish
    }
}
