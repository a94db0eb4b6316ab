using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

namespace Assets.GoogleMultiplayer
{
    /// <summary>
    /// Listens to the Play Games real-time room: it starts the game on both sides and passes each
    /// side's moves, move timeouts, emojis and exit to the other.
    /// </summary>
    public class RaceManager : RealTimeMultiplayerListener
    {
        public static RaceManager Instance { get; private set; }
        public static int GameVariant { get { return Manager.instance.globalStore.userData.mp_sel_mode; } }

        bool inRoom;
        static Screen_Game game { get { return Manager.instance.game; } }
        static RealTimeMultiplayerClient RealTime { get { return PlayGamesPlatform.Instance.RealTime; } }

        public static void CreateQuickGame(int variant)
        {
            Instance = new RaceManager();
            RealTime.CreateQuickGame(1, 1, (uint)variant, Instance);
        }

        /// <summary>
        /// The room's participants, in the same order on both sides.
        /// </summary>
        public List<Participant> GetRacers()
        {
            return RealTime.GetConnectedParticipants().OrderBy(s => s.ParticipantId).ToList();
        }

        public int GetMyParticipianId()
        {
            return GetRacers().FindIndex(s => s.ParticipantId == RealTime.GetSelf().ParticipantId) + 1;
        }

        /// <summary>
        /// Player 1 builds the board and sends it; player 2 starts from that message.
        /// </summary>
        public void OnRoomConnected(bool success)
        {
            if (!success) return;
            inRoom = true;
            game.IsMultiplayer = true;
            if (GetMyParticipianId() != 1) return;

            game.currentMode = (EGameMode)GameVariant;
            game.currentParam = EStartParamMode.singleplayer;
            switch (Manager.instance.globalStore.userData.mp_sel_size)
            {
                default: game.SetBoardSize(10, 10); break;
                case 1: game.SetBoardSize(19, 10); break;
                case 2: game.SetBoardSize(38, 20); break;
            }
            game.Game_Start_Muliplayer_Host();
            Send(new MessageGameBoardStartPos()
            {
                boardpos_raw = game.MP_GetStartPos(),
                cols = (byte)game.sizeCols,
                rows = (byte)game.sizeRows,
                players_count = 2,
                mode = (int)game.currentMode
            });
            game.MP_StartGame();
        }

        public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
        {
            object message = SocketMessages.ByteArrayToObject(data);
            if (message is MessageGameBoardStartPos start)
            {
                game.Game_Start_Muliplayer_Client(start, GetMyParticipianId());
                game.MP_StartGame();
                return;
            }
            MessagePlayerAction action = (MessagePlayerAction)message;
            switch (action.action)
            {
                case MessagePlayerAction.EAction.Move:
                    game.PlayerPickColor(action.value, true);
                    break;
                case MessagePlayerAction.EAction.Timeout:
                    // This side's own clock may have passed the turn already.
                    if (game.currentPlayerId == action.player) game.AnotherPlayerTimeout();
                    break;
                case MessagePlayerAction.EAction.Emoji:
                    game.emojisPanel.PushEmoji(action.value, action.player == 1);
                    break;
                case MessagePlayerAction.EAction.Exit:
                    OnParticipantLeft(null);
                    break;
            }
        }

        public void OnParticipantLeft(Participant participant)
        {
            if (inRoom) game.Game_Over(GetMyParticipianId(), EGameOver_state.LEAVE);
        }

        /// <summary>
        /// A received move is played through the same path as a local one, so only this side's
        /// own moves are sent.
        /// </summary>
        public void Report_PlayerMove(int player, int color)
        {
            if (player == GetMyParticipianId()) Send(player, MessagePlayerAction.EAction.Move, color);
        }

        /// <summary>
        /// Sent only when the timed-out move was this side's, the turn having just passed on.
        /// </summary>
        public void Report_MoveTimeout()
        {
            if (game.currentPlayerId != GetMyParticipianId()) Send(GetMyParticipianId(), MessagePlayerAction.EAction.Timeout, 0);
        }

        public void Report_PushEmoji(int index)
        {
            Send(GetMyParticipianId(), MessagePlayerAction.EAction.Emoji, index);
        }

        public void Report_PlayerExit(int player)
        {
            Send(player, MessagePlayerAction.EAction.Exit, 0);
            CleanUp();
            game.IsMultiplayer = false;
        }

        public void CleanUp()
        {
            inRoom = false;
            RealTime.LeaveRoom();
        }

        void Send(int player, MessagePlayerAction.EAction action, int value)
        {
            Send(new MessagePlayerAction() { action = action, player = player, value = value });
        }

        void Send(object message)
        {
            if (inRoom) RealTime.SendMessageToAll(true, SocketMessages.ObjectToByteArray(message));
        }
    }
}
