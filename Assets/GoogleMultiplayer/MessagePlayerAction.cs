using System;

namespace Assets.GoogleMultiplayer
{
    /// <summary>
    /// A move, a move timeout, an emoji or an exit of one player, sent to the other.
    /// </summary>
    [Serializable]
    public class MessagePlayerAction
    {
        public enum EAction { Move, Timeout, Emoji, Exit }

        public EAction action;
        public int player;
        public int value;
    }
}
