// Stand-in for Play Games' real-time listener: what a room reports, always on the main thread.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomConnected(bool success);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
        void OnParticipantLeft(Participant participant);
    }
}
