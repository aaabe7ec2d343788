/*
 * Flies a pooled diamond sprite to a target position, then returns it to the DiamondPool pool and
 * reports its value.
 */
using System;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class FruitDiamondItem : MonoBehaviour {


    // Use this for initialization
    public void Init(Vector3 pos,int val,Action<int> OnMoveEnd)
    {
        // Duration is random between 0.5 and 1 second. Despawn and callback only happen when a
        // callback is given.
        transform.DOMove(pos, UnityEngine.Random.Range(0.5f, 1f), false).SetEase(Ease.OutSine).OnComplete(() => {
            if (OnMoveEnd != null)
            {
                var pool = PoolManager.Pools["DiamondPool"];
                pool.Despawn(transform);
                OnMoveEnd(val);
            }
        });
    }

    void Start()
    {
       
    }

    // Update is called once per frame
    void Update () {
	
	}
}
