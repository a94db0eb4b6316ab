// Stand-in for Play Games' participant: one player of a room, "p1" (waited) or "p2" (joined).
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        internal Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }

        public string ParticipantId { get; }
        public string DisplayName { get; }
    }
}
