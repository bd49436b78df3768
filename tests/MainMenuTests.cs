/*
 * Tests that build MainMenu through Program.StartMenu, drive it by setting the static Input fields
 * and calling RunFrame, and check the details label, the tab captions and which tabs are
 * interactable. Input and Application fields are static, so values set in one test remain for
 * later tests in the same process.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Markup expected around a pressed button or moving axis; idle ones appear in a fainter color
    /// tag.
    /// </summary>
    const string Highlighted = "<color=#0000E1FF><b>";

    /// <summary>
    /// Reads the Text child that StartMenu attached to the button; tab counts from 0.
    /// </summary>
    static string Caption(MainMenu menu, int tab) => menu.tabButtons[tab].GetComponentInChildren<Text>(true).text;

    [Fact]
    public void StartListsConnectedJoysticks()
    {
        Assert.Equal("No joysticks active", Program.StartMenu().labelDetails.text);
        var menu = Program.StartMenu("Pad A", "Wireless Controller With A Very Long Name");
        Assert.Equal("v1.0.15", menu.labelVersion.text);
        Assert.Equal("<i>Detected joysticks (2):</i>\n\n<b>1. Pad A\n2. Wireless Controller With A Very Long Name\n</b>", menu.labelDetails.text);
        Assert.Equal("Pad A", Caption(menu, 0));
        // Captions keep the first 32 characters of a name, while the details list shows it whole.
        Assert.Equal("Wireless Controller With A Very ", Caption(menu, 1));
        // With eight buttons and two joysticks, the other six tabs are disabled and keep empty
        // captions.
        Assert.All(menu.tabButtons.Skip(2), button => Assert.False(button.interactable));
        Assert.Equal("", Caption(menu, 2));
    }

    [Fact]
    public void JoystickViewShowsPressedButtonsAndMovingAxes()
    {
        var menu = Program.StartMenu("Pad A", "Pad B");
        menu.OnShowTabButtonInfo(menu.tabButtons[1]);
        Input.pressedButtons.Add("Joystick2Button3");
        Input.axes["Axis2Joystick2"] = 0.5f;
        // The menu must treat 0.03 as idle and 0.5 as moving.
        Input.axes["Axis5Joystick2"] = 0.03f;
        menu.RunFrame(0.1f);
        Assert.StartsWith("Joystick 2: Pad B", menu.labelDetails.text);
        Assert.Contains(Highlighted + "Button03</b>", menu.labelDetails.text);
        Assert.Contains("<color=#0000E140>Button02</color>", menu.labelDetails.text);
        Assert.Contains(Highlighted + "Axis02 (0.50)</b>", menu.labelDetails.text);
        Assert.Contains("<color=#0000E140>Axis05</color>", menu.labelDetails.text);

        // Tab 5 has no joystick behind it, so the label ends up empty.
        menu.OnShowTabButtonInfo(menu.tabButtons[4]);
        menu.RunFrame(0.1f);
        Assert.Equal("", menu.labelDetails.text);
    }

    [Fact]
    public void SummaryReplacesJoystickView()
    {
        var menu = Program.StartMenu("Pad A");
        menu.OnShowTabButtonInfo(menu.tabButtons[0]);
        menu.OnShowJoystickSummary();
        menu.RunFrame(0.1f);
        Assert.StartsWith("<i>Detected joysticks (1):</i>", menu.labelDetails.text);
    }

    [Fact]
    public void ExitQuitsTheApplication()
    {
        Program.StartMenu().OnExit();
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void JoysticksConnectedAfterStartAppear()
    {
        var menu = Program.StartMenu();
        Input.joystickNames = ["Pad B"];
        // A joystick connected after Start shows up within one second of frames.
        menu.RunFrame(1f);
        Assert.Contains("1. Pad B", menu.labelDetails.text);
        Assert.True(menu.tabButtons[0].interactable);

        menu.OnShowTabButtonInfo(menu.tabButtons[0]);
        // While joystick 1's view is open, a second joystick enables tab 2 without changing the
        // view.
        Input.joystickNames = ["Pad B", "Pad C"];
        menu.RunFrame(1f);
        Assert.True(menu.tabButtons[1].interactable);
        Assert.Equal("Pad C", Caption(menu, 1));
        Assert.StartsWith("Joystick 1: Pad B", menu.labelDetails.text);
    }
}
