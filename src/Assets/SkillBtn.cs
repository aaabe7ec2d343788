/*
 * Drives one active-skill button. Init looks up the player's skill data, Start loads its icon and
 * cooldown length, and current mana plus cooldown state decide whether the button is enabled.
 * DoSkill starts a coroutine that drains the cooldown image and counts down the text; ReStartCD
 * resumes it from the saved step and CleanCD cancels it. Init must run before Start, since Start
 * skips all setup while info is null.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SkillBtn : MonoBehaviour
{
    public ETCButton TouchButton;
    public Image ImageCD;
    public Image ImageBG;
    public Text TextCD;

    SkillInfo info;
    float CDTime;
    int CurrentMana;
    bool isCDing;
    int count;

    public void Init(int skillID)
    {
        info = (Singleton<GameManager>.Instance.PlayerCtrl as ControllerPlayer).GetRoleData().GetActiveSkill(skillID);
    }

    // Use this for initialization
    void Start()
    {
        if (info != null)
        {
            string fileName = string.Empty;
            // The sprite name is a role prefix plus the skill's SkillNumb; any role id other than
            // MAN_PLAYER gets the second prefix.
            if (info.GetRoleId() == GameConfig.MAN_PLAYER)
            {
                fileName += "man_";
            }
            else {
                fileName += "girl_";
            }
            fileName += info.GetRoleAskillConfig().SkillNumb;
            Sprite skillImage = AudioTools.instance.GetTextureManager().GetSkillByName(fileName);
            if (skillImage != null)
            {
                TouchButton.GetComponent<Image>().sprite = skillImage;
                TouchButton.normalSprite = skillImage;
                TouchButton.pressedSprite = skillImage;
            }
            CDTime = info.GetRoleAskillConfig().CD;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetCurrentMana(int mana)
    {
        if (info == null)
            return;
        CurrentMana = mana;
        UpdateEnable();
    }

    /// <summary>
    /// DoSkill checks neither mana nor cooldown itself; CanRelease combines info, cooldown and
    /// mana.
    /// </summary>
    public void DoSkill()
    {
        isCDing = true;
        StartCoroutine(SetSkillValue(0));
        UpdateEnable();
    }

    IEnumerator SetSkillValue(int i)
    {
        // The cooldown runs in 100 steps of CDTime / 100 seconds starting at step i, so resuming
        // at step 40 of a 10 s cooldown shows 6 and takes about 6 s more.
        float time = CDTime * ((100 - i) / 100.0f);
        TextCD.text = ((int)time).ToString();
        TextCD.gameObject.SetActive(true);
        while (i <= 100)
        {
            if (gameObject.activeSelf)
            {
                TextCD.text = ((int)time).ToString();
                time = CDTime * ((100 - i) / 100.0f);
                ImageCD.fillAmount = 1 - i * 0.01f;
            }
            else
            {
                i--;
            }
            // count remembers the current step so ReStartCD can resume from it; it is set back to
            // 0 when the loop completes.
            count = i;
            yield return new WaitForSeconds(CDTime / 100.0f);
            i++;
        }
        count = 0;
        isCDing = false;
        TextCD.gameObject.SetActive(false);
        UpdateEnable();
    }

    public void ReStartCD()
    {
        if (gameObject.activeSelf && count != 0)
        {
            isCDing = true;
            StartCoroutine(SetSkillValue(count));
            UpdateEnable();
        }
    }

    public void CleanCD()
    {
        if (info == null)
            return;
        if (isCDing)
        {
            // Stops every coroutine on this behaviour, which includes any running SetSkillValue.
            StopAllCoroutines();
            ImageCD.fillAmount = 0;
            isCDing = false;
            TextCD.gameObject.SetActive(false);
            UpdateEnable();
        }
    }

    void UpdateEnable()
    {
        if (info == null)
            return;
        // With enough mana the gray material is removed and the button is active only outside
        // cooldown; otherwise it is grayed and disabled regardless of cooldown.
        if (CurrentMana >= info.GetActiveSkillMp())
        {
            TouchButton.GetComponent<Image>().material = null;
            if (!isCDing)
            {

                TouchButton.activated = true;
            }
            else
            {
                TouchButton.activated = false;
            }
        }
        else
        {
            Material material = new Material(Shader.Find("Unlit/Transparent Colored Gray"));
            TouchButton.GetComponent<Image>().material = material;
            TouchButton.activated = false;
        }
    }

    public bool CanRelease()
    {
        if (info != null && !isCDing && CurrentMana >= info.GetActiveSkillMp())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

}
