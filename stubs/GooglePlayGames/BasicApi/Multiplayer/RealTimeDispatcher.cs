// Stand-in for Play Games' main-thread dispatch: hands queued room events to the listener each frame.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    class RealTimeDispatcher : UnityEngine.MonoBehaviour
    {
        internal RealTimeMultiplayerClient client;

        void Update() => client?.Dispatch();
    }
}
