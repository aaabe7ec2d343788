// Stand-in for EasyTouch Controls' ETCInput: reads the on-screen controls by name (buttons by object name, axes by axis name).
using System.Collections.Generic;

public static class ETCInput
{
    private static readonly List<ETCButton> buttons = new List<ETCButton>();
    private static readonly List<ETCJoystick> joysticks = new List<ETCJoystick>();

    internal static void Register(ETCButton button)
    {
        if (!buttons.Contains(button))
        {
            buttons.Add(button);
        }
    }

    internal static void Unregister(ETCButton button)
    {
        buttons.Remove(button);
    }

    internal static void Register(ETCJoystick joystick)
    {
        if (!joysticks.Contains(joystick))
        {
            joysticks.Add(joystick);
        }
    }

    internal static void Unregister(ETCJoystick joystick)
    {
        joysticks.Remove(joystick);
    }

    private static ETCButton FindButton(string buttonName)
    {
        buttons.RemoveAll(b => b == null);
        return buttons.Find(b => b.name == buttonName);
    }

    public static bool GetButton(string buttonName)
    {
        ETCButton b = FindButton(buttonName);
        return b != null && b.IsPressed;
    }

    public static bool GetButtonUp(string buttonName)
    {
        ETCButton b = FindButton(buttonName);
        return b != null && b.IsUp;
    }

    public static float GetAxis(string axisName)
    {
        joysticks.RemoveAll(j => j == null);
        foreach (ETCJoystick j in joysticks)
        {
            if (j.horizontalAxisName == axisName)
            {
                return j.AxisValue.x;
            }
            if (j.verticalAxisName == axisName)
            {
                return j.AxisValue.y;
            }
        }
        return 0f;
    }
}
