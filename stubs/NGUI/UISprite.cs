// Stand-in for NGUI's UISprite: which sprite of which atlas a widget shows.
using UnityEngine;

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;

    // A property, so that loading a view does not give every sprite a made-up "atlas" child.
    public UIAtlas atlas { get; set; }

    // Snaps the widget to whole pixels (the sprites' pixel sizes are not known here).
    public void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3((float)System.Math.Round(p.x), (float)System.Math.Round(p.y), (float)System.Math.Round(p.z));
    }
}
