/*
 * Lists four board modes, numbered 0 to 3: online, replay, live stream, offline.
 */
namespace VelveLia
{
    public enum ChessBoardState
    {
        OnlineGame,
        ReplayView,
        LiveStream,
        OfflineGame,
    }    
}
