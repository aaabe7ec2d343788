/*
 * Lights the first index stars in MyStars and hides the rest (3 lights three of five); null slots
 * are skipped, and 0 or less hides all.
 */
using UnityEngine;

public class Stars : MonoBehaviour
{
    public GameObject[] MyStars;

    public void Init(int index)
    {
        for (int i = 0; i < MyStars.Length; ++i)
        {
            if (MyStars[i] != null)
            {
                MyStars[i].SetActive(i<index);
            }
        }
    }
}
