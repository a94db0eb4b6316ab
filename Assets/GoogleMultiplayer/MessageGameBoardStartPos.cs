using System;

namespace Assets.GoogleMultiplayer
{
    /// <summary>
    /// The first player's board, sent to the second player when the room connects.
    /// </summary>
    [Serializable]
    public class MessageGameBoardStartPos
    {
        public byte[] boardpos_raw;
        public byte cols;
        public byte rows;
        public int players_count;
        public int mode;
    }
}
