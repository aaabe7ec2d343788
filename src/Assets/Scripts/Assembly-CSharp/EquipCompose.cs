/*
 * Pops up the result of a compose. Init plays the Spine animation and a sound, hides the icon for
 * 0.25 s, and fills in the name, note and rarity background. It also scales the panel from zero to
 * full size in 0.2 s. The confirm button runs the callback given to Init, and Dis shrinks the
 * panel back to zero before destroying it.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class EquipCompose : ButtonInterface
{
	public UISprite Icon;

	public UILabel NameLabel;

	public UILabel DescLabel;

	public UISprite RareSprite;

	public GameObject ItemToClip;

	public GameObject ChipIcon;

	public SkeletonAnimation Anim;

	private Action back;

	private void Start()
	{
	}

	private void ShowIcon()
	{
		Icon.gameObject.SetActive(true);
	}

	public void Init(ItemInfo info, Action ck)
	{
		Anim.state.AddAnimation(0, "animation", false, 0f);
		Anim.gameObject.SetActive(true);
		Icon.gameObject.SetActive(false);
		// Invoke looks the method up by its name string, so renaming ShowIcon stops the icon from
		// appearing without any compile error.
		Invoke("ShowIcon", 0.25f);
		ItemToClip.SetActive(info.GetItemToClip());
		// The item's to-clip flag is read for display and then cleared, so a second Init with the
		// same info hides ItemToClip.
		info.SetItemToClip(false);
		AudioTools.instance.GetAudioManager().PlaySE("Compose");
		// The panel starts at zero scale so the DOScale call below grows it to full size with an
		// OutBack overshoot.
		base.transform.localScale = Vector3.zero;
		Icon.spriteName = info.GetItemIconName();
		NameLabel.color = Color.white;
		if (info.GetNum() > 1)
		{
			// Counts above 1 are appended in an NGUI colour tag. For example, a count of 3 gives
			// "name [DEDA78]X 3[-]".
			NameLabel.text = info.GetColorName() + " [DEDA78]X " + info.GetNum() + "[-]";
		}
		else
		{
			NameLabel.text = info.GetColorName();
		}
		DescLabel.text = info.GetNote();
		back = ck;
		base.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
		RareSprite.spriteName = info.GetEquipRareBG();
		ChipIcon.SetActive(info.GetTableIndex() == ItemTabelIndex.CHIPS);
	}

	public override void procTouchUp(GameObject n)
	{
		if (n.name == "EquipComposeBtn" && back != null)
		{
			back();
		}
	}

	public void Dis()
	{
		base.transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(delegate
		{
			UnityEngine.Object.Destroy(base.gameObject);
		});
	}
}
