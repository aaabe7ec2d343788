/*
 * Builds an 18-point white label style on Start and caches the GameManager; Awake and OnGUI are
 * empty, so nothing is drawn.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{
    public UIGameScenePanel gameScenePanel;

    private GUIStyle labelStyle;
    private GUIStyle labelStyleTR, btnStyle;
    private GameManager gameManager;

    public void Awake()
    {
    }

    public void Start()
    {
        gameManager = Singleton<GameManager>.Instance;
        labelStyle = new GUIStyle();
        labelStyle.fontSize = 18;
        labelStyle.normal.textColor = Color.white;
        // GUIStyle is a class, so this shares labelStyle's object and the alignment change applies
        // to both.
        labelStyleTR = labelStyle;
        labelStyleTR.alignment = TextAnchor.UpperLeft;
    }

    public void OnGUI()
    {
    }

}
