/*
 * Shows floating numbers on a pooled object: damage (normal, critical or knight), dodge text, and
 * HP or MP recovery. Each public method lays out one digit sprite per decimal digit and sets its
 * colour and sorting order. It then builds a DOTween sequence that punches or raises the display
 * and fades the digits. At its end, the sequence rewinds itself, which returns the tweened values
 * to their start, and despawns the object through GameManager's scene.
 */
using DG.Tweening;
using UnityEngine;

public class NumberHurt : MonoBehaviour
{
    /// <summary>
    /// Index 0 holds the rightmost digit. Only as many entries are shown as the value has digits,
    /// and the rest are deactivated.
    /// </summary>
    public SpriteRenderer[] Numbers; //个位数 十位数 百位 千位
    public SpriteRenderer Crit;
    public SpriteRenderer Dodge;
    public GameObject Number;

    public void SetNumber(int _number, bool isCrit = false,bool isKnight=false)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        Number.SetActive(true);
        Dodge.gameObject.SetActive(false);
        // The value is capped at 999999 so it has at most six digits, which matches the 6 in the
        // offset below.
        if (_number > 999999)
        {
            _number = 999999;
        }
        string t_str = _number.ToString();
        Vector3 pos = transform.localPosition;
        // Shifts left by 0.165 units per digit short of six. For example, "42" has 2 digits, so
        // the shift is 16.5*4/100 = 0.66.
        pos.x -= (16.5f * (6 - t_str.Length) / 100);
        transform.localPosition = pos;
        for (int i = 0; i < Numbers.Length; i++)
        {
            if (i < t_str.Length)
            {
                // Reads characters from the end of the string. For 305, i=0 gives 5, i=1 gives 0
                // and i=2 gives 3.
                int currNum = int.Parse(t_str[t_str.Length - i - 1].ToString());
                Sprite sp = AudioTools.instance.GetTextureManager().GetColorNumbers(currNum);
                Numbers[i].gameObject.SetActive(true);
                Numbers[i].sprite = sp;
                // Crit digits are red with sort order 4 and the crit label shown. Knight digits
                // are white with order 4. Normal digits are yellow with order 2.
                if (isCrit)
                {
                    Numbers[i].material.color = Color.red;
                    Crit.gameObject.SetActive(true);
                    Numbers[i].sortingOrder = 4;
                } else if (isKnight)
                {
                    Numbers[i].material.color = Color.white;
                    Numbers[i].sortingOrder = 4;
                    Crit.gameObject.SetActive(false);
                } else
                {
                    Numbers[i].material.color = Color.yellow;
                    Numbers[i].sortingOrder = 2;
                    Crit.gameObject.SetActive(false);
                }
                Numbers[i].gameObject.SetActive(true);
            }
            else
            {
                Numbers[i].gameObject.SetActive(false);
            }
        }

        // A crit punches only the Number child and despawns at 1s. Other hits punch the whole
        // object and despawn at 0.8s.
        Sequence s = DOTween.Sequence();
        if (isCrit)
        {
            s.Append(Number.transform.DOPunchScale(new Vector3(1.3f, 1.3f, 1.3f), 0.5f, 2, 1));
            s.InsertCallback(1, () =>
            {
                // The sequence is rewound before despawn so scale, position and fade are back at
                // their starting values.
                s.Rewind(true);
                Singleton<GameManager>.Instance.Scene.Despawn(transform);
            });
        } 
        else
        {
            s.Append(transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 1, 0.5f));
            s.InsertCallback(0.8f, () => 
            {
                s.Rewind(true);
                Singleton<GameManager>.Instance.Scene.Despawn(transform);  
            });
        }

        // At 0.25s every shown digit drops one sorting order (4 to 3, 2 to 1), so crit and knight
        // digits still draw above normal ones.
        s.InsertCallback(0.25f, () =>
        {
            for (int i = 0; i < Numbers.Length; i++)
            {
                if (i < t_str.Length)
                {
                    if (isCrit || isKnight)
                    {
                        Numbers[i].sortingOrder = 3;
                    }
                    else
                    {
                        Numbers[i].sortingOrder = 1;
                    }
                }
            }
        });
        // From 0.3s the Number child rises 2 units relative to its current Y over 0.5s, while each
        // shown digit fades to zero alpha.
        s.Insert(0.3f, Number.transform.DOMoveY(2f, 0.5f).SetRelative());
        for (int i = 0; i < Numbers.Length; i++)
        {
            if (i < t_str.Length)
            {
                s.Insert(0.3f, Numbers[i].DOFade(0, 0.5f));
            }
        }
    }

    public void ShowDodge()
    {
        // Hides the digits and the crit label, so only the dodge sprite punches, fades from 0.5s
        // and is despawned at 1s.
        Number.SetActive(false);
        Crit.gameObject.SetActive(false);
        Dodge.gameObject.SetActive(true);
        Sequence s = DOTween.Sequence();
        s.Append(Dodge.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 1, 0.1f));
        s.Insert(0.5f, Dodge.DOFade(0, 0.5f));
        s.InsertCallback(1, () =>
        {
            s.Rewind(true);
            Singleton<GameManager>.Instance.Scene.Despawn(transform);
        });
    }

    public void AddHP(int _number)
    {
        ShowRecoveryNumb(_number,Color.green);
    }

    public void AddMP(int _number)
    {
        ShowRecoveryNumb(_number,Color.cyan);
    }

    /// <summary>
    /// Uses the same digit layout as SetNumber, but with one caller-given colour and no punch. The
    /// digits rise for 0.8s, fade from 0.3s, drop to sort order 3 at 0.25s, and the object is
    /// despawned at 0.8s.
    /// </summary>
    public void ShowRecoveryNumb(int _number,Color color)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        Number.SetActive(true);
        Dodge.gameObject.SetActive(false);
        if (_number > 999999)
        {
            _number = 999999;
        }
        string t_str = _number.ToString();
        Vector3 pos = transform.localPosition;
        pos.x -= (16.5f * (6 - t_str.Length) / 100);
        transform.localPosition = pos;
        for (int i = 0; i < Numbers.Length; i++)
        {
            if (i < t_str.Length)
            {
                int currNum = int.Parse(t_str[t_str.Length - i - 1].ToString());
                Sprite sp = AudioTools.instance.GetTextureManager().GetColorNumbers(currNum);
                Numbers[i].gameObject.SetActive(true);
                Numbers[i].sprite = sp;
                Numbers[i].material.color = color;
                Numbers[i].sortingOrder = 2;
                Crit.gameObject.SetActive(false);
                Numbers[i].gameObject.SetActive(true);
            }
            else
            {
                Numbers[i].gameObject.SetActive(false);
            }
        }
        Sequence s = DOTween.Sequence();
        s.Append(Number.transform.DOMoveY(2f, 0.8f).SetRelative());
        s.InsertCallback(0.8f, () =>
        {
            s.Rewind(true);
            Singleton<GameManager>.Instance.Scene.Despawn(transform);
        });
        s.InsertCallback(0.25f, () =>
        {
            for (int i = 0; i < Numbers.Length; i++)
            {
                if (i < t_str.Length)
                {
                    Numbers[i].sortingOrder = 3;
                }
            }
        });
        for (int i = 0; i < Numbers.Length; i++)
        {
            if (i < t_str.Length)
            {
                s.Insert(0.3f, Numbers[i].DOFade(0, 0.5f));
            }
        }
    }
}
