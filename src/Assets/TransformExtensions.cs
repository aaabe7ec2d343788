/*
 * Returns a Transform as its RectTransform, or null when the Transform is a plain one.
 */
using UnityEngine;

// UI对象的Transform就是它的RectTransform(TutorialManager用它移动引导手势)
public static class TransformExtensions
{
    public static RectTransform rectTransform(this Transform transform)
    {
        return transform as RectTransform;
    }
}
