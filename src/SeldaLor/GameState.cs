/*
 * Lists four game phases, GAME_START through GAME_REPLAY, numbered 0 to 3.
 */
namespace SeldaLor
{
    public enum GameState
    {
        GAME_START,
        GAME_PROCCESS,
        GAME_END,
        GAME_REPLAY
    }
}
