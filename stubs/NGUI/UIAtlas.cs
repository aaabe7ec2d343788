// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite names its sprite in (only referenced by the game).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
