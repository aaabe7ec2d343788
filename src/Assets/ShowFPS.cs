/*
 * Caps the frame rate in Start and measures frames per second over fixed real-time windows,
 * storing the result in f_Fps.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    // 每此计算FPS的时间间隔（秒）
    public float f_UpdateInterval = 0.5f;

    private float f_LastInterval;
    private int i_Frames = 0;// 从上次计算FPS以来的帧数
    private float f_Fps;

    GUIStyle labelStyle;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 45;
        f_LastInterval = Time.realtimeSinceStartup;
        i_Frames = 0;

        labelStyle = new GUIStyle();
        labelStyle.fontSize = 20;
        labelStyle.normal.textColor = Color.white;

    }

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {
        ++i_Frames;

        if (Time.realtimeSinceStartup > f_LastInterval + f_UpdateInterval)
        {
            // Frames divided by real elapsed time, e.g. 24 frames over 0.52 s gives about 46.2;
            // realtimeSinceStartup is not affected by Time.timeScale.
            f_Fps = i_Frames / (Time.realtimeSinceStartup - f_LastInterval);
            i_Frames = 0;
            f_LastInterval = Time.realtimeSinceStartup;
        }


    }
}
