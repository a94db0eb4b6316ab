/*
 * Outcome codes of a player's color pick, as PlayerPickColor returns them.
 */
namespace FillerEngine
{
    public enum EPlayerPickActionResult
    {
        OK,
        IS_YOUR_CURRENT_COLOR,
        IS_ENEMY_COLOR
    }
}
