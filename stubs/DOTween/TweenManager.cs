// Stand-in for DOTween (DG.Tweening): the list of running tweens, advanced each frame by a hidden component on a kept GameObject.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        // The running tweens (not those inside a sequence) with this id or target.
        internal static List<Tween> Find(object targetOrId)
        {
            return tweens.Where(t => t.alive && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId))).ToList();
        }

        internal static void Step(UpdateType type)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.alive || t.updateType != type)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Kill();
                    continue;
                }
                if (t.playing && !t.complete)
                {
                    try
                    {
                        t.Goto(t.position + (t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime));
                    }
                    catch (Exception e)
                    {
                        // As DOTween's safe mode: a tween that fails (its target gone) is killed and the others go on.
                        Debug.LogWarning("DOTween: a tween failed and was killed: " + e);
                        t.Kill();
                        continue;
                    }
                }
                if (t.complete && t.autoKill)
                {
                    t.Kill();
                }
            }
        }
    }

    // Drives the tweens: normal ones in Update, UpdateType.Late ones in LateUpdate.
    sealed class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Step(UpdateType.Normal);
        }

        void LateUpdate()
        {
            TweenManager.Step(UpdateType.Late);
        }
    }
}
