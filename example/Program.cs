/*
 * Drives the game from text commands. A reader thread queues standard-input lines, and each pass
 * of the loop runs one frame, prints any new toast, then runs queued commands until the queue is
 * empty or a wait is pending. Commands find objects by name on the shown screen, and a click
 * reaches the callbacks a tap would. Show prints that screen as an outline, and a game board as a
 * grid.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The example host: it does Unity's part of running the game. It loads the scene, runs the player
/// loop at about 60 frames a second and, between frames, takes a player's commands from standard
/// input. Usage: dotnet run --project example [SAVE_FOLDER]
/// </summary>
public static class Program
{
    /// <summary>
    /// The toast text last printed, or null while no toast is shown, so each toast prints once
    /// however many frames it stays up.
    /// </summary>
    static string toast;

    public static void Main(string[] args)
    {
        // Moves the save file's folder, so separate runs can keep separate user data.
        if (args.Length > 0) Application.persistentDataPath = args[0];
        Scene.Build();
        BlockingCollection<string> input = new BlockingCollection<string>();
        // Console.ReadLine blocks, so it runs on a background thread; the frame loop only polls
        // with TryTake and keeps running frames while no input arrives.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) input.Add(line);
            // Marks the end of input; the loop then quits once the queue is drained and any
            // pending wait has passed.
            input.CompleteAdding();
        }) { IsBackground = true }.Start();

        DateTime waitUntil = DateTime.MinValue;
        while (true)
        {
            DateTime frameStart = DateTime.Now;
            PlayerLoop.RunFrame();
            ReportToast();
            // Every queued command runs in this frame unless one is a wait: after 'wait 2', later
            // lines stay queued while frames keep running for two seconds.
            while (DateTime.Now >= waitUntil && input.TryTake(out string line))
            {
                // At most three parts, and the third keeps its spaces: 'type message hello there'
                // sets the field to 'hello there'.
                string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "quit") return;
                // Read with the invariant culture, so '1.5' means one and a half seconds under any
                // locale.
                if (words[0] == "wait") waitUntil = DateTime.Now.AddSeconds(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                else PlayerLoop.Guard(() => Run(words));
            }
            if (input.IsCompleted && DateTime.Now >= waitUntil) return;
            // Sleeps what is left of a 1/60 s frame: a frame that took 5 ms sleeps about 11.7 ms,
            // and a slower frame does not sleep.
            TimeSpan rest = TimeSpan.FromSeconds(1 / 60.0) - (DateTime.Now - frameStart);
            if (rest > TimeSpan.Zero) Thread.Sleep(rest);
        }
    }

    static void Run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click": Click(Find(arg)); break;
            // Enum.Parse is case-sensitive here, so the name must match a KeyCode member exactly.
            case "key": Input.Press(Enum.Parse<KeyCode>(arg)); break;
            case "type": Find(arg).GetComponent<InputField>().text = words.Length > 2 ? words[2] : ""; break;
            case "choose": Find(arg).GetComponent<Dropdown>().value = int.Parse(words[2]); break;
            case "show": Show(); break;
            default: Console.WriteLine("Commands: click NAME, key KEYCODE, type NAME TEXT, choose NAME N, show, wait SECONDS, quit"); break;
        }
    }

    static Manager manager => Manager.instance;
    static GameObject ShownCanvas => manager.canvases[(int)manager.currentScreen];

    /// <summary>
    /// The active object of that name, in the shown screen first, then outside every screen.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Every screen's canvas stays active, so only the shown canvas and the roots without a
        // Canvas, such as the Manager with its toast, are searched; objects on hidden screens
        // never match.
        IEnumerable<GameObject> shown = new[] { ShownCanvas }.Concat(PlayerLoop.Roots.Where(go => go.GetComponent<Canvas>() == null));
        // Parents come before children and the shown canvas comes first, so with a 'back' button
        // on every screen, 'click back' finds the shown screen's one.
        GameObject found = shown.SelectMany(Tree).FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        if (found == null) throw new ArgumentException("No active object named " + name);
        return found;
    }

    static IEnumerable<GameObject> Tree(GameObject go)
    {
        return new[] { go }.Concat(go.Childs().SelectMany(Tree));
    }

    public static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        // Tried in this order: an interactable button fires onClick, and a disabled one only
        // reports. A toggle is switched on, never off, so in a group it selects. Otherwise an
        // EventTrigger gets a pointer click.
        if (button != null && button.interactable) button.onClick.Invoke();
        else if (button != null) Console.WriteLine(go.name + " can't be pressed now");
        else if (toggle != null) toggle.isOn = true;
        else if (trigger != null) trigger.OnPointerClick(new BaseEventData());
        else Console.WriteLine(go.name + " does nothing when tapped");
    }

    static void ReportToast()
    {
        Toastr toastr = manager.Toastr;
        string shown = toastr.panel.activeSelf ? toastr.text.text : null;
        if (shown != null && shown != toast) Console.WriteLine("Toast: " + shown);
        toast = shown;
    }

    /// <summary>
    /// The shown screen as text; objects parked off the screen are left out.
    /// </summary>
    static void Show()
    {
        Console.WriteLine($"== {manager.currentScreen} ==");
        GameBoard board = ShownCanvas.GetComponent<GameBoard>();
        // The board object is left out of the outline; PrintBoard shows its cells as a grid
        // instead.
        Print(ShownCanvas, board?.boardObject);
        if (board != null) PrintBoard(board);
    }

    static void Print(GameObject go, GameObject boardObject)
    {
        if (!go.activeSelf || go == boardObject) return;
        Vector3 p = go.transform.localPosition;
        // Objects placed beyond the canvas size count as parked off screen, along with their
        // children: x = 2500 exceeds Width 1920, so that object is skipped.
        if (Math.Abs(p.x) > Scene.Width || Math.Abs(p.y) > Scene.Height) return;
        string line = Describe(go);
        if (line != null) Console.WriteLine("  " + line);
        go.Childs().ForEach(child => Print(child, boardObject));
    }

    static string Describe(GameObject go)
    {
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        InputField field = go.GetComponent<InputField>();
        Image image = go.GetComponent<Image>();
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        // The first matching check describes the object, so non-empty text wins over a button on
        // the same object. Line breaks become ' | ' to keep each object on one line.
        if (text != null && text.text != "") return $"{go.name}: {text.text.Replace(Environment.NewLine, " | ").Replace("\n", " | ")}";
        if (button != null) return $"[{go.name}]" + (button.interactable ? "" : " (disabled)");
        if (toggle != null) return (toggle.isOn ? "(x) " : "( ) ") + go.name;
        if (field != null) return $"{go.name}: \"{field.text}\"";
        if (go.GetComponent<Dropdown>() != null) return $"{go.name}: option {go.GetComponent<Dropdown>().value}";
        if (sprite != null) return $"{go.name}: {sprite.sprite?.name}";
        if (go.GetComponent<Emojis>() != null) return $"{go.name}: {go.GetComponent<RectTransform>().rect.width:0} wide";
        // Scene builds this bar 600 wide, so its current width out of 600 shows the score
        // progress.
        if (go.name == "scoreProgressFG") return $"{go.name}: {go.GetComponent<RectTransform>().rect.width:0} of 600";
        if (image != null && image.sprite != null) return $"{go.name}: {image.sprite.name}" + (image.fillAmount < 1 ? $" {image.fillAmount:0.00} full" : "");
        return null;
    }

    /// <summary>
    /// One row a line; each cell is its colour number and its owner ('.' when free), "--" when
    /// hidden (Shadow Strike).
    /// </summary>
    static void PrintBoard(GameBoard board)
    {
        // Only MonoBox children are cells; the player position marker is also a board child and is
        // left out, so cells[i] lines up with cell byte i.
        List<GameObject> cells = board.boardObject.Childs().Where(s => s.GetComponent<MonoBox>() != null).ToList();
        if (cells.Count == 0) return;
        // Byte 0 is read as the column count and byte 1 as the row count, then one byte a cell,
        // row by row.
        byte[] bytes = board.GetBoardStartParam();
        for (int y = 0; y < bytes[1]; y++)
        {
            Console.WriteLine("  " + string.Join(" ", Enumerable.Range(0, bytes[0]).Select(x =>
            {
                int i = y * bytes[0] + x;
                // A cell byte is owner times 8 plus colour: 19 gives colour 3 of player 2 and
                // prints '32'; 5 gives a free colour 5 and prints '5.'. A cell scaled below half
                // size prints '--'.
                int owner = bytes[2 + i] / 8;
                return cells[i].transform.localScale.x < 0.5f ? "--" : $"{bytes[2 + i] % 8}{(owner == 0 ? "." : owner.ToString())}";
            })));
        }
    }
}
