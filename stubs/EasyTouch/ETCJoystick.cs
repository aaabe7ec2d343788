// Stand-in for EasyTouch Controls' ETCJoystick: an on-screen stick whose position the host sets, as a player moves it.
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public bool activated = true;
    public string horizontalAxisName = "Horizontal";
    public string verticalAxisName = "Vertical";
    // Called when the stick starts to move (set up in a view, as in the editor).
    public UnityEvent onMoveStart = new UnityEvent();

    private Vector2 axis;

    // The stick's position, each axis in -1..1; nothing while the stick is switched off.
    public Vector2 AxisValue
    {
        get { return activated ? axis : Vector2.zero; }
    }

    // The player moves the stick (the host calls this); the length is kept to 1 at most.
    public void SetAxis(Vector2 value)
    {
        if (!activated)
        {
            return;
        }
        bool starts = axis == Vector2.zero && value != Vector2.zero;
        axis = value.magnitude > 1f ? value.normalized : value;
        if (starts)
        {
            onMoveStart.Invoke();
        }
    }

    // The player lets go of the stick.
    public void ReleaseAxis()
    {
        // Unlike EasyTouch's ETCJoystick, this stub has no onMoveEnd, so letting go of the stick
        // raises no event.
        axis = Vector2.zero;
    }

    // The host's drag moves the stick by its (x, y); the release of a press lets it go.
    void OnDrag(Vector2 delta)
    {
        SetAxis(delta);
    }

    void OnPress(bool isDown)
    {
        if (!isDown)
        {
            ReleaseAxis();
        }
    }

    void OnEnable()
    {
        ETCInput.Register(this);
    }

    void OnDisable()
    {
        ETCInput.Unregister(this);
        axis = Vector2.zero;
    }
}
