/*
 * Shows progress toward the boss mercenary as puzzle pieces, where index is the count of levels
 * cleared. Pieces before idy are coloured and the rest are grey. Below MER_PUZZLE_COUNT the label
 * shows the levels left; otherwise the reward effect turns on.
 */
using UnityEngine;

public class UIMerPuzzlePanel : MonoBehaviour
{
    public UISprite[] Puzzles;
    public TweenAlpha[] PuzzleAlphas;
    public UILabel CountLabel;
    public GameObject Effet;

    private int index;
    private int merCount =30;

    public void Init(int index, bool isLevelFrist)
    {
        this.index = index;
        Effet.SetActive(false);
        for (int i = 0; i < Puzzles.Length; i++)
        {
            PuzzleAlphas[i].gameObject.SetActive(false);
        }

        int idy = 1;

        idy += (index / Puzzles.Length);

        int idd = 1;
        // idd is the piece count for index - 1, so a new piece fades in only when this level
        // crossed a boundary. With 5 pieces, index 10 gives idy 3 and idd 2, which fades piece 2;
        // index 7 gives 2 and 2, so nothing fades; index 1 forces idd to 0.
        idd +=(index - 1)/ Puzzles.Length;
        if (index - 1 == 0)
        {
            idd = 0;
        }

        for (int i = 0; i < Puzzles.Length; i++)
        {
            GreyUIController.GetInstance().ChangeUISpriteToGray(Puzzles[i], i >= idy, GreyUIController.AtlasName.MerPuzzle);
        }
        if (index < GameConfig.MER_PUZZLE_COUNT)
        {
            if (isLevelFrist&&idd!=idy)
            {
                PuzzleAlphas[idy - 1].gameObject.SetActive(true);
                PuzzleAlphas[idy - 1].ResetToBeginning();
                PuzzleAlphas[idy - 1].PlayForward();
            }
            CountLabel.SetText("再通过[DC5F17]{0}关[-]，即可获得强力BOSS佣兵：[DC5F17]绝世兽皇[-]！", GameConfig.MER_PUZZLE_COUNT - index);
        }
        else
        {
            Effet.SetActive(true);
            CountLabel.SetText("恭喜你获得强力BOSS佣兵：[DC5F17]绝世兽皇[-]！");
        }
    }
}
