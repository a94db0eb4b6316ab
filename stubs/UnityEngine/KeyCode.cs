// Stand-in for Unity's KeyCode: the keys the game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9
    }
}
