// 声音管理：背景音乐（当前/上一首、循环、暂停）和音效（按名字播放、停止），跟随设置界面存在 FileDB 的 "bgm"/"se" 开关。
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps playback state: the current and previous track, whether music is playing, the pitch, and
/// the start time of each sound effect. The settings switches are checked again on every play
/// request.
/// </summary>
public class AudioManager
{
    /// <summary>
    /// Value FileDB holds for an enabled switch; any other stored value counts as off.
    /// </summary>
    private const string OPEN = "open";

    private string currentBGM;
    private bool currentLoop;
    private string prevBGM;
    private bool prevLoop;
    private bool bgmPlaying;
    private float pitch = 1f;
    // 正在播放的音效：名字 -> 开始播放的时间
    private Dictionary<string, float> playingSE = new Dictionary<string, float>();

    // 设置开关：没设过的当作打开，并记下来，设置界面显示为打开
    private bool IsOpen(string key)
    {
        string value = FileDB.Loads(key);
        if (value == string.Empty)
        {
            FileDB.Save(key, OPEN);
            value = OPEN;
        }
        return value == OPEN;
    }

    /// <summary> 播放背景音乐 name；换曲时记下上一首 </summary>
    public void PlayBGM(string name, bool loop)
    {
        // The previous track changes only when the name differs. Example: play A, then B, then B
        // again, and the previous track stays A.
        if (name != currentBGM)
        {
            prevBGM = currentBGM;
            prevLoop = currentLoop;
            currentBGM = name;
        }
        currentLoop = loop;
        // With the bgm switch off, the track is still recorded but marked not playing, so
        // PlayBGM() can resume it once the switch is on.
        bgmPlaying = IsOpen("bgm");
    }

    /// <summary> 继续播放当前背景音乐（暂停后恢复） </summary>
    public void PlayBGM()
    {
        if (currentBGM != null)
        {
            bgmPlaying = IsOpen("bgm");
        }
    }

    /// <summary> 回到上一首背景音乐（如 BOSS 音乐结束后） </summary>
    public void PlayPrevBGM()
    {
        if (prevBGM != null)
        {
            // PlayBGM makes the current track the new previous one. Example: A then B, then
            // PlayPrevBGM, gives current A and previous B.
            PlayBGM(prevBGM, prevLoop);
        }
    }

    public void StopBGM()
    {
        bgmPlaying = false;
    }

    public void SetPitch(float p)
    {
        pitch = p;
    }

    /// <summary> delay 秒后播放音效 name </summary>
    public void PlaySE(string name, float delay = 0f)
    {
        if (!IsOpen("se"))
        {
            // With effects switched off, the sound is not recorded at all.
            return;
        }
        // Playing the same name again overwrites its start time. Example: at Time.time 10 with
        // delay 0.5, the entry becomes 10.5.
        playingSE[name] = Time.time + delay;
    }

    public void StopSE(string name)
    {
        playingSE.Remove(name);
    }

    public void StopSE()
    {
        playingSE.Clear();
    }

    // 角色音效按 "形象名_动作" 命名，如 "210Dark king_Claws"
    public void PlaySEAttack(string portrait, int index)
    {
        PlaySE(portrait + "_Attack" + index);
    }

    public void PlaySESkill(string portrait, int index)
    {
        PlaySE(portrait + "_Skill" + index);
    }

    public void PlaySEHurt(string portrait)
    {
        PlaySE(portrait + "_Hurt");
    }

    public void PlaySEDie(string portrait)
    {
        PlaySE(portrait + "_Die");
    }

    public void PlayPlayerHurt(string portrait)
    {
        // The player uses the same hurt and death sound names as any other portrait.
        PlaySEHurt(portrait);
    }

    public void PlayPlayerDie(string portrait)
    {
        PlaySEDie(portrait);
    }
}
