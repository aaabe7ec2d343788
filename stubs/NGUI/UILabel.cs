// Stand-in for NGUI's UILabel (as the game's copy had it: SetText goes through the game's TextTool translation); its text is a plain field.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public string text = "";
    public int fontSize = 16;
    public Color effectColor = Color.black;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public Overflow overflowMethod = Overflow.ShrinkContent;

    // What SetText was last given, and the text it made, so that a change of language can make it again.
    private string mKey;
    private object[] mArgs;
    private string mShown;
    private bool mListening;

    // Sets the text: the key in the current language, formatted with the arguments where there are any.
    public void SetText(string key, params object[] args)
    {
        mKey = key;
        mArgs = args;
        if (!mListening)
        {
            mListening = true;
            Singleton<TextTool>.Instance.AddListener(this);
        }
        text = mShown = Translate();
    }

    // Called by TextTool when the language changes: remakes the text SetText gave, unless it was replaced since.
    public void ChangeLanguge()
    {
        if (mKey != null && text == mShown)
        {
            text = mShown = Translate();
        }
    }

    string Translate()
    {
        string s = Singleton<TextTool>.Instance.LanguageForNGUI(mKey);
        return mArgs == null || mArgs.Length == 0 ? s : string.Format(s, mArgs);
    }
}
