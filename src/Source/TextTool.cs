/*
 * Keeps a key-to-text map for the current language and a list of registered UILabels that are told
 * to update when the language changes. ChangeLanguage fills the map from a JSON resource, or
 * empties it for chinese, then notifies the labels and optionally saves the choice;
 * LanguageForNGUI looks keys up, falling back to the key itself.
 */
using System.Collections.Generic;
using TinyJSON;
using UnityEngine;

public class TextTool : Singleton<TextTool>
{

    private List<UILabel> labels;

    private Dictionary<string, string> laguageMap = new Dictionary<string, string>();

    public TextTool()
    {
        labels = new List<UILabel>();
    }

    public static string currentLanguage = "chinese";

    public void AddListener(UILabel lb) {
        labels.Add(lb);
    }

    public void Clear() {
        labels.Clear();
    }

    public void Refresh()
    {
        ChangeLanguage(currentLanguage, false);
    }

    public void ChangeLanguage(string lg, bool save)
    {
        currentLanguage = lg;
        // For "chinese" the map is emptied, so LanguageForNGUI returns every key unchanged.
        if (lg == "chinese")
        {
            laguageMap.Clear();
        }
        else {

            // Loads "Language/" + lg, for example "Language/english"; the JSON must be an array of
            // string-to-string objects.
            TextAsset text = ResourceLoader.loadText("Language/" + lg);

            List<Dictionary<string, string>> list = JSON.Load(text.text).Make<List<Dictionary<string, string>>>();
            laguageMap = new Dictionary<string, string>();
            laguageMap.Clear();
            string error = string.Empty;

            for (int i = 0; i < list.Count; i++)
            {
                foreach (KeyValuePair<string, string> kvp in list[i])
                {
                    // When a key appears more than once, the first value is kept and the key is
                    // added to the duplicate list logged below.
                    if (laguageMap.ContainsKey(kvp.Key))
                    {
                        error += kvp.Key + "\n";
                    }
                    else {
                        laguageMap.Add(kvp.Key, kvp.Value);
                    }
                }
            }

            Debug.Log("重复的Key:" + error);
        }

        //初始化语言切换的标签
        for (int i = 0; i < labels.Count; i++)
        {
            //初始化已经设置好的标签
            if (labels[i] != null)
            {
                // Null entries left by destroyed labels are skipped but stay in the list until
                // Clear.
                labels[i].ChangeLanguge();
            }

        }

        if (save)
        {
            FileDB.Save("language", currentLanguage);
        }
    }

    public string LanguageForNGUI(string key)
    {
        // A null key, or one without a translation, is returned as given.
        if (key != null && laguageMap.ContainsKey(key)) {
            return laguageMap[key];
        }
        return key;
    }
}
