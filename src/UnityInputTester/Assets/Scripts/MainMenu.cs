/*
 * Shows the joysticks Unity reports and, for a chosen one, which buttons and axes are active. A
 * polling coroutine refreshes the name list every second, labels and enables one tab button per
 * joystick, and shows the summary while _currentDisplay is -1. Picking a tab restarts that poller
 * and starts a second coroutine that rebuilds one joystick's status every frame. Both coroutines
 * share _joysticks and _currentDisplay, and the summary handler sets _currentDisplay back to -1 to
 * return the label to the list.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

    // Version format is defined as Major.Minor.Build
    private const int versionMajor = 1;
    private const int versionMinor = 0;
    private const int versionBuild = 15;

    public Text labelDetails;
    public Text labelVersion;
    public Button[] tabButtons;
    public Button buttonShowJoystickList;

    private string[] _joysticks;
    /// <summary>
    /// -1 means the summary list owns labelDetails; a value of 0 or more is the tab index whose
    /// status is shown.
    /// </summary>
    private int _currentDisplay = -1;
    private string _joystickList = string.Empty;
    private StringBuilder _sbStatus = new StringBuilder();
    private const int maxJoysticks = 8;
    private const int maxAxis = 28;
    private const int maxButton = 19;
    private const float axisDeadzone = 0.05f;

    private void Start()
    {
        labelDetails.text = "Detecting joysticks...";
        // The poller's first pass runs before StartCoroutine returns, so the "Detecting" text is
        // replaced at once.
        StartCoroutine(PollForJoysticks());

        buttonShowJoystickList.Select();
        OnShowJoystickSummary();

        labelVersion.text = string.Format("v{0}.{1}.{2}", versionMajor, versionMinor, versionBuild);
    }

    public void OnShowJoystickSummary()
    {
        // This ends the poller and any per-joystick coroutine; the restarted poller fills
        // _joystickList before its first yield, so the label gets a current list below.
        StopAllCoroutines();
        StartCoroutine(PollForJoysticks());
        _currentDisplay = -1;
        labelDetails.text = _joystickList;
    }

    public void OnShowTabButtonInfo(Button whichButton)
    {
        labelDetails.text = string.Empty;
        int btnId;
        // When whichButton is not in the array, the loop leaves btnId equal to tabButtons.Length,
        // which the check below treats as no match.
        for (btnId = 0; btnId < tabButtons.Length; btnId++)
        {
            if (tabButtons[btnId] == whichButton)
            {
                break;
            }
        }
        // Restarting the poller refreshes _joysticks before btnId is checked against its length.
        StopAllCoroutines();
        StartCoroutine(PollForJoysticks());
        // A tab past the joystick count, such as tab index 3 with two joysticks, starts no status
        // coroutine.
        if (btnId == tabButtons.Length || btnId >= _joysticks.Length)
        {
            return;
        }

        StartCoroutine(PollJoystick(btnId));
    }

    public void OnExit()
    {
        Application.Quit();
    }

    private IEnumerator PollForJoysticks()
    {
        var sb = new StringBuilder();

        while (true)
        {
            sb.Length = 0;
            _joysticks = Input.GetJoystickNames();

            int i;
            for (i = 0; i < _joysticks.Length; i++)
            {
                sb.Append( string.Format("{0}. {1}\n", i + 1, _joysticks[i]) );

                // See if we can adjust the button so it fits in the UI
                if (i < tabButtons.Length)
                {
                    tabButtons[i].interactable = true;
                    // Names longer than 32 characters are cut to their first 32 so they fit the
                    // tab.
                    if (_joysticks[i].Length > 32)
                    {
                        tabButtons[i].GetComponentInChildren<Text>(true).text = _joysticks[i].Substring(0, 32);
                    }
                    else
                    {
                        tabButtons[i].GetComponentInChildren<Text>(true).text = _joysticks[i];
                    }
                }
            }
            // i carries on from the joystick count, so each tab beyond it is disabled and blanked;
            // with 2 joysticks and 4 tabs, tabs 2 and 3 are cleared.
            for (; i < tabButtons.Length; i++)
            {
                tabButtons[i].interactable = false;
                tabButtons[i].GetComponentInChildren<Text>(true).text = string.Empty;
            }

            if (_joysticks.Length == 0)
            {
                _joystickList = "No joysticks active";
            }
            else
            {
                _joystickList = string.Format(
                    "<i>Detected joysticks ({1}):</i>\n\n<b>{0}</b>",
                    sb.ToString(),
                    _joysticks.Length);
            }

            // Only the summary view is overwritten, so an open joystick status stays on screen.
            if (_currentDisplay == -1)
            {
                labelDetails.text = _joystickList;
            }

            // Joysticks probably don't get hot-swapped too frequently...
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator PollJoystick(int indexJoystick)
    {
        // Setting _currentDisplay stops the poller from writing the summary into the label.
        _currentDisplay = indexJoystick;
        while(_currentDisplay >= 0)
        {
            _sbStatus.Length = 0;

            if (string.IsNullOrEmpty(_joysticks[indexJoystick]))
            {
                yield break;
            }

            // Display basic joystick info
            _sbStatus.Append( string.Format("Joystick {0}: {1}\n\n", indexJoystick + 1, _joysticks[indexJoystick]) );

            // Button detection
            _sbStatus.Append("<size=26><color=black><b>BUTTONS CURRENTLY PRESSED:</b></color></size>\n");
            for (int indexButton = 0; indexButton < maxButton; ++indexButton)
            {
                // Builds names such as "Joystick1Button0"; Input.GetButton looks these up among
                // the Input Manager's entries, so each one must be defined there.
                string buttonString = string.Format("Joystick{0}Button{1}", indexJoystick + 1, indexButton);
                bool pressed = Input.GetButton(buttonString);
                // Pressed buttons get opaque bold blue text; released ones the same blue at alpha
                // 0x40.
                _sbStatus.Append(string.Format("{1}Button{0:00}{3}</color>{2}",
                    indexButton,
                    pressed ? "<color=#0000E1FF><b>" : "<color=#0000E140>",
                    indexButton + 1 == 0 ? "\n" : "\t",
                    pressed ? "</b>" : string.Empty));
            }

            // Axis detection
            _sbStatus.Append("\n\n<size=26><color=black><b>AXIS CURRENTLY MOVING:</b></color></size>\n");
            // Axes are numbered from 1 to 28, giving names such as "Axis1Joystick2".
            for (int indexAxis = 1; indexAxis <= maxAxis; ++indexAxis)
            {
                string axisString = string.Format("Axis{0}Joystick{1}", indexAxis, indexJoystick + 1);
                var axisValue = Input.GetAxis(axisString);
                // Readings within ±0.05 count as still, so slight drift near zero is not shown.
                bool moving = Mathf.Abs(axisValue) > axisDeadzone;
                // A line break follows every sixth axis (6, 12, ...), and a moving axis also shows
                // its value to two decimals, e.g. " (-0.73)".
                _sbStatus.Append(string.Format("{1}Axis{0:00}{4}{3}</color>{2}",
                    indexAxis,
                    moving ? "<color=#0000E1FF><b>" : "<color=#0000E140>",
                    indexAxis % 6 == 0 ? "\n" : "\t",
                    moving ? "</b>" : string.Empty,
                    moving ? string.Format(" ({0:0.00})", axisValue) : string.Empty));
            }


            if (_currentDisplay >= 0)
            {
                labelDetails.text = _sbStatus.ToString();
            }

            // Keep invoking this coroutine until another joystick is selected
            yield return new WaitForEndOfFrame();
        }
    }
}
