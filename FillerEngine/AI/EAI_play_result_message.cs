/*
 * Outcome codes of an AI move, stored in AI_play_result.message.
 */
namespace FillerEngine.AI
{
    public enum EAI_play_result_message
    {
        OK, CANT_MOVE
    }
}
