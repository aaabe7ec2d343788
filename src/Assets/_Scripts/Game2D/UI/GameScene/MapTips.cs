/*
 * Destroys its own game object when TweenEnd is called.
 */
using UnityEngine;

public class MapTip : MonoBehaviour {

	public void TweenEnd()
    {
        Destroy(gameObject);
    }
}
