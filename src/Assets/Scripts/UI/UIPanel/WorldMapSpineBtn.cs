/*
 * Lifts a world map button's Spine animations and title panel above other content, then restores
 * them. Awake records the original sorting orders and the panel depth. Init applies a new order,
 * and Reset puts the recorded values back.
 */
using UnityEngine;

public class WorldMapSpineBtn : MonoBehaviour
{
	public SkeletonAnimation[] Anim;
	public UIPanel TitlePanel;

	private int oldTitleOrder;

	private int oldAnimOrder;

	private int oldDepth;

	private void Awake()
	{
		oldTitleOrder = TitlePanel.sortingOrder;
		oldDepth = TitlePanel.depth;
		SkeletonAnimation[] anim = Anim;
		foreach (SkeletonAnimation skeletonAnimation in anim)
		{
			// Each pass overwrites oldAnimOrder, so only the last animation's order is kept. Reset
			// applies that one value to every animation.
			oldAnimOrder = skeletonAnimation.GetComponent<Renderer>().sortingOrder;
		}
	}

	public void Init(int order)
	{
		SkeletonAnimation[] anim = Anim;
		foreach (SkeletonAnimation skeletonAnimation in anim)
		{
			skeletonAnimation.GetComponent<Renderer>().sortingOrder = order;
		}
		// The title goes at order + 1 so it draws over the animations. For example, Init(10) gives
		// the animations 10 and the title 11.
		TitlePanel.sortingOrder = order + 1;
		TitlePanel.depth = 201;
	}

	public void Reset()
	{
		SkeletonAnimation[] anim = Anim;
		foreach (SkeletonAnimation skeletonAnimation in anim)
		{
			skeletonAnimation.GetComponent<Renderer>().sortingOrder = oldAnimOrder;
		}
		TitlePanel.sortingOrder = oldTitleOrder;
		TitlePanel.depth = oldDepth;
	}
}
