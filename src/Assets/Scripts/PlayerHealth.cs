/*
 * Draws a health bar and an optional mark sprite for a character whose ControllerBase sits on the
 * parent transform. Start paints the bar green. Each frame, Update matches the bar's sorting order
 * to the parent's renderer and mirrors the mark to the facing direction. UpdateHealthBar recolors
 * and resizes the bar from a fraction, and SetMark swaps any existing mark for a prefab loaded
 * from Resources.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerHealth : MonoBehaviour
{
    public GameObject atkSP;
    public SpriteRenderer healthBar;
    private Vector3 healthScale;

    public enum MarkType
    {
        MerBold,
        MerProtect,
        MerGuerrilla,
        Boss,
        Taunt
    };

    private ControllerBase enemy;
    private bool _isBoss;

    private GameObject Mark;

    // Use this for initialization
    void Start()
    {
        enemy = transform.parent.GetComponent<ControllerBase>();
        healthScale = healthBar.transform.localScale;
        healthBar.material.color = Color.green;
    }

    // Update is called once per frame
    void Update()
    {
        // Retries the lookup every frame until the parent has a ControllerBase; until then,
        // neither sorting nor mark flipping happens.
        if (enemy == null)
        {
            enemy = transform.parent.GetComponent<ControllerBase>();
        }

        if (enemy != null)
        {
            healthBar.GetComponent<Renderer>().sortingOrder = enemy.GetComponent<Renderer>().sortingOrder;

            if (Mark != null)
            {
                if (enemy.FaceToRight)
                {

                    // A 180 degree turn about Y mirrors the mark horizontally while the controller
                    // faces right.
                    Mark.transform.localEulerAngles = new Vector3(0, 180, 0);
                }
                else
                {
                    Mark.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }

        }
    }


    public void UpdateHealthBar(float percent)
    {
        healthBar.material.color = Color.Lerp(Color.green, Color.red, 1 - percent);
        // Width is 2.5 times the fraction, so 0.5 gives a width of 1.25 and a color halfway
        // between green and red.
        healthBar.transform.localScale = new Vector3(2.5f * percent, 1, 1);
    }

    public void SetMark(MarkType mark)
    {

        // Destroys the previous mark first, so at most one mark is attached at a time.
        if (Mark != null)
        {
            Destroy(Mark);
            Mark = null;
        }

        string path;
        switch (mark)
        {
            case MarkType.MerBold:
            case MarkType.MerProtect:
            case MarkType.MerGuerrilla:
                path = "Materials/BoldMark";
                break;
            case MarkType.Boss:
                path = "Materials/BossMark";
                break;
            case MarkType.Taunt:
                path = "Materials/TauntMark";
                break;
            default:
                path = "Materials/BossMark";
                break;
        }

        Mark = Instantiate(Resources.Load(path)) as GameObject;
        Mark.transform.SetParent(transform);
        Mark.transform.localPosition = new Vector3(0, 0, 0);
        Mark.transform.localScale = Vector3.one * 2.0f;

        // The taunt mark fades toward 0.4 alpha over 0.6 seconds and back, looping without end.
        if (mark == MarkType.Taunt)
            Mark.GetComponent<SpriteRenderer>().DOFade(0.4f, 0.6f).SetLoops(-1, LoopType.Yoyo);
    }

    public void HideMark()
    {
        Destroy(Mark);
        Mark = null;
    }


}
