// Stand-in for EasyTouch Controls' ETCButton: an on-screen button the host presses and releases, as a player does.
using UnityEngine;
using UnityEngine.Events;

public class ETCButton : MonoBehaviour
{
    public bool activated = true;
    public Sprite normalSprite;
    public Sprite pressedSprite;
    // Called when the button is pressed down (set up in a view, as in the editor).
    public UnityEvent onDown = new UnityEvent();

    /// <summary>
    /// This stub has no onUp or onPressed events, unlike EasyTouch's ETCButton, so only a press
    /// raises an event.
    /// </summary>
    private bool pressed;
    private bool up;
    private bool heldAFrame;
    private bool releaseLater;

    public bool IsPressed
    {
        get { return pressed; }
    }

    // True during the frame after the release.
    public bool IsUp
    {
        get { return up; }
    }

    // The player puts a finger on the button (the host calls this).
    public void Press()
    {
        if (!activated || pressed)
        {
            return;
        }
        pressed = true;
        heldAFrame = false;
        releaseLater = false;
        onDown.Invoke();
    }

    // The player lifts the finger; a press is seen by at least one frame before it ends.
    public void Release()
    {
        if (!pressed)
        {
            return;
        }
        if (heldAFrame)
        {
            pressed = false;
            up = true;
        }
        else
        {
            releaseLater = true;
        }
    }

    // The host's click sends NGUI's press messages; they press and release the button.
    void OnPress(bool isDown)
    {
        if (isDown)
        {
            Press();
        }
        else
        {
            Release();
        }
    }

    void LateUpdate()
    {
        up = false;
        if (pressed)
        {
            heldAFrame = true;
            if (releaseLater)
            {
                releaseLater = false;
                pressed = false;
                up = true;
            }
        }
    }

    void OnEnable()
    {
        ETCInput.Register(this);
    }

    void OnDisable()
    {
        ETCInput.Unregister(this);
        pressed = false;
        up = false;
        releaseLater = false;
    }
}
