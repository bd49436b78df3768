// Example host: plays the Unity engine's part for MainMenu. It builds the menu the scene would
// hold, starts it, then reads commands from standard input, runs a frame after each and prints
// the captions of the clickable tab buttons and the details label.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Frame step of 1/64 second, a power of two, so the sums in the wait loop stay exact.
    /// </summary>
    const float Frame = 1f / 64;

    /// <summary>
    /// Builds the menu with eight tab buttons and sets the joystick names before calling Start, so
    /// Start sees them.
    /// </summary>
    public static MainMenu StartMenu(params string[] joysticks)
    {
        Input.joystickNames = joysticks;
        var menu = new MainMenu
        {
            labelDetails = new Text(),
            labelVersion = new Text(),
            tabButtons = new Button[8],
            buttonShowJoystickList = new Button(),
        };
        for (int i = 0; i < menu.tabButtons.Length; i++)
        {
            menu.tabButtons[i] = new Button();
            menu.tabButtons[i].children.Add(new Text());
        }
        // Start is non-public, so reflection calls it, once, after every field is assigned.
        typeof(MainMenu).GetMethod("Start", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, null);
        return menu;
    }

    static void Show(MainMenu menu)
    {
        foreach (var button in menu.tabButtons.Where(b => b.interactable))
            Console.Write("[" + button.GetComponentInChildren<Text>(true).text + "] ");
        Console.WriteLine("\n" + menu.labelDetails.text + "\n---");
    }

    static void Main(string[] args)
    {
        var menu = StartMenu(args);
        Console.WriteLine(menu.labelVersion.text);
        Show(menu);
        string line;
        // Ends at the end of input, or once OnExit has set Application.isQuitting.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            // Splits at the first space only, so an argument such as Pad A|Pad B keeps its spaces.
            var words = line.Split(' ', 2);
            var arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                // An empty argument clears the list; otherwise names are separated by |.
                case "joysticks": Input.joystickNames = arg.Length > 0 ? arg.Split('|') : []; break;
                case "press": Input.pressedButtons.Add(arg); break;
                case "release": Input.pressedButtons.Remove(arg); break;
                case "axis": var axis = arg.Split(' '); Input.axes[axis[0]] = float.Parse(axis[1]); break;
                // For wait 0.5 the loop runs 31 frames, t going from 1/64 to 31/64; the frame
                // after the switch makes 32, or 0.5 seconds.
                case "wait": for (float t = Frame, end = float.Parse(arg); t < end; t += Frame) menu.RunFrame(Frame); break;
                // Tabs are numbered from 1 here, the array from 0.
                case "tab": menu.OnShowTabButtonInfo(menu.tabButtons[int.Parse(arg) - 1]); break;
                case "summary": menu.OnShowJoystickSummary(); break;
                case "exit": menu.OnExit(); break;
            }
            // Every line, unknown commands included, advances one frame before printing.
            menu.RunFrame(Frame);
            Show(menu);
        }
    }
}
