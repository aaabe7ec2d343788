/*
 * Thin wrappers over Resources.Load that cast the loaded asset to GameObject, TextAsset or
 * Texture, plus helpers that instantiate a prefab and optionally attach it to a parent.
 */
using UnityEngine;

public class ResourceLoader
{
    public ResourceLoader()
    {

    }
	public static GameObject loadGameObject(string s)
	{
		GameObject prefab = (GameObject)Resources.Load(s, typeof(GameObject));
		return prefab;
	}

	public static TextAsset loadText(string s)
	{
		TextAsset text = (TextAsset)Resources.Load(s, typeof(TextAsset));
		return text;
	}

	public static Texture loadTexture(string s)
	{
		Texture text = (Texture)Resources.Load(s, typeof(Texture));
		return text;
	}

	public static Texture LoadPlotIcon(int i)
    {
		// For i = 3 this loads the resource path "Texture/PlotIcon/PlotIcon3".
		return loadTexture("Texture/PlotIcon/PlotIcon" + i);
    }

    public static GameObject CreateCommonObj(string s,Transform parent)
    {
        GameObject prefab = loadGameObject("Prefab/UI/Common/" + s);
        GameObject ins = InitGameObject(prefab, parent);
        prefab = null;
        return ins;
    }

    public static GameObject InitGameObject(GameObject prefab, Transform parent)
	{
		GameObject ins = GameObject.Instantiate(prefab) as GameObject;
		// With a null parent the instance keeps the prefab's own transform at the scene root;
		// otherwise it is reset to the parent's origin at unit scale.
		if(parent != null)
		{
			ins.transform.parent = parent;
			ins.transform.localPosition = Vector3.zero;
			ins.transform.localScale = Vector3.one;
		}
		return ins;
	}
}
