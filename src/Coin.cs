/*
 * A coin carries a gold amount and, after a delay or as soon as the pointer is over it, flies to a
 * target object over one second while rotating back to zero. It then adds its gold through
 * Main.instance and destroys itself, and the isCollect flag lets only the first trigger start that
 * flight.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Coin : MonoBehaviour
{
    private float waitToCollectTime;
    private GameObject collectGo;
    private bool isCollect;
    double gold;

    public void Init(double gold, GameObject collectGo, float waitToCollectTime)
    {
        this.gold = gold;
        this.collectGo = collectGo;
        this.waitToCollectTime = waitToCollectTime;
        // The delay starts here, so gold and target must be set before this line.
        StartCoroutine(WaitToCollect());
    }

    IEnumerator WaitToCollect(){
        yield return new WaitForSeconds(waitToCollectTime);
        if (!isCollect)
        {
            isCollect = true;
            gameObject.transform.DOMove(collectGo.transform.position, 1f).OnComplete(Collect);
            gameObject.transform.DORotate(Vector3.zero, 1f);
        }
    }

    void Collect()
    {
        Main.instance.AddGold(gold);
        Destroy(gameObject);
    }

    void OnMouseOver() { 
		if(!isCollect) {
            isCollect = true;
            gameObject.transform.DOMove(collectGo.transform.position, 1f).OnComplete(Collect);
            gameObject.transform.DORotate(Vector3.zero, 1f);
        }
    }
}
