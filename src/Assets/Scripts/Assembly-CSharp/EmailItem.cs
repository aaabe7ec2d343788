/*
 * A mail list row. SetBtnBin binds the row to a mail, routes its button to the given object and
 * fills in the title, sender and relative time. Selecting a mail that has no attachments marks it
 * as got and hides its red point.
 */
using UnityEngine;

public class EmailItem : MonoBehaviour
{
	public UISprite icon;

	public GameObject SelectSprite;

	public UILabel TitleLabel;

	public UILabel FormLabel;

	public UILabel TimeLabel;

	public Btn EmailItemBtn;

	private int _index;

	private MailRaw mail;

	public int Index
	{
		get
		{
			return _index;
		}
		set
		{
			_index = value;
		}
	}

	public void SetBtnBin(GameObject obj, MailRaw mr)
	{
		EmailItemBtn.bin = obj;
		mail = mr;
		TitleLabel.SetText(mr.theme);
		FormLabel.SetText(mr.from);
		TimeLabel.text = GameTimer.GetDifTimeToString(mr.timestamp);
		ResetRedPoint();
	}

	public void SetSelectSprite(bool isSelect)
	{
		SelectSprite.SetActive(isSelect);
		// Mails with items are not marked here, so their red point stays on after selection.
		if (!mail.HasItems() && isSelect)
		{
			mail.SetGet();
			ResetRedPoint();
		}
	}

	public void ResetRedPoint()
	{
		if (mail.isGet)
		{
			// This only ever hides the red point; nothing in this class shows it again.
			icon.transform.FindChild("RedPoint").gameObject.SetActive(false);
		}
	}

	public MailRaw GetMail()
	{
		return mail;
	}
}
