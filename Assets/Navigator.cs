using System.Collections.Generic;

/// <summary>
/// The history of opened screens, for the back buttons.
/// </summary>
public class Navigator
{
    Stack<GameScreen> history = new Stack<GameScreen>();

    public void Push(GameScreen screen)
    {
        history.Push(screen);
    }

    public void GoBack()
    {
        if (history.Count > 0) Manager.instance.SetScreen(history.Pop(), false);
    }
}
