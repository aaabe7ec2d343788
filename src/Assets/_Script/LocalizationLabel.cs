/*
 * Component holding a UILabel reference, assignable in the Unity inspector and null by default.
 */
using UnityEngine;

public class LocalizationLabel : MonoBehaviour {
	public UILabel label = null;

	private string orgTxt;

	void Awake()
	{	

	}

	void ChangeLanguge()
	{	

	}
}
