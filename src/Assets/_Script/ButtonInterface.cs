/*
 * Base component whose empty virtual touch-down, touch-up and drag handlers subclasses override
 * selectively.
 */
using UnityEngine;

public class ButtonInterface : MonoBehaviour
{
	public virtual void procTouchDown(GameObject n){}
	public virtual void procTouchUp (GameObject n){}
	public virtual void procDrag (GameObject n, Vector2 v){}
}
