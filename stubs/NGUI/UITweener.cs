// Stand-in for NGUI's UITweener: moves a value from its start to its end over `duration` seconds, frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // How far the tween has gone (0 = from, 1 = to) and which way it goes (1 forward, -1 reverse).
    private float mFactor;
    private float mDirection = 1f;

    // Applies the value at this point of the tween.
    protected abstract void OnUpdate(float factor);

    protected void Update()
    {
        mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
        bool finished = false;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= (float)Math.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = Math.Max(0f, 2f - mFactor);
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = Math.Min(1f, -mFactor);
                mDirection = -mDirection;
            }
        }
        else if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
        {
            mFactor = mDirection > 0f ? 1f : 0f;
            finished = true;
        }
        OnUpdate(mFactor);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Goes back to where the current direction starts (from when forward, to when reverse).
    public void ResetToBeginning()
    {
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    // Gets or adds a tween of type T on the object and starts it forward from the beginning.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
        {
            tween = go.AddComponent<T>();
        }
        tween.duration = duration;
        tween.mFactor = 0f;
        tween.mDirection = 1f;
        tween.enabled = true;
        return tween;
    }

    // Used by Begin with no duration: jumps to the end at once.
    protected void Finish()
    {
        mFactor = 1f;
        OnUpdate(1f);
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}
