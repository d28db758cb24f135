/*
 * Runs a treasure through Animator states. Init fires the start trigger and may open the treasure
 * at once. A click also opens it. Otherwise the destroy trigger fires waitTime seconds after the
 * Start state begins. Start registers callbacks keyed by state hashes. Entering Open shows an ad
 * or spawns gold once the clip is halfway through, and finishing Open or Destroy removes the
 * object. The shared flags isOpen and isDestroy make open and destroy exclude each other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Treasure : MonoBehaviour
{
    public Animator treasureAnimator;
    public SampleMecanimEventHandler stateEventHandle;
    public TreasureModel treasureModel;

    /// <summary>
    /// Full-path hashes. They must match the layer and state names in the animator controller, or
    /// the callbacks never fire.
    /// </summary>
    static int startStateHash = Animator.StringToHash("Base Layer.Start");
    static int openStateHash = Animator.StringToHash("Base Layer.Open");
    static int destroyStateHash = Animator.StringToHash("Base Layer.Destroy");

    /// <summary>
    /// isOpen and isDestroy act as guards. Whichever of open or destroy sets its flag first blocks
    /// the other.
    /// </summary>
    private bool isAutoOpen;
    private bool isOpen = false;
    private bool isDestroy = false;

    public float waitTime = 5.0f;

    public GameObject treasureGo;

    void Start()
    {
        stateEventHandle.Init();
        stateEventHandle.RegisterOnStateBegin(startStateHash, OnStart);
        stateEventHandle.RegisterOnStateEnd(openStateHash, OnEndOpen);
        stateEventHandle.RegisterOnStateBegin(openStateHash, OnBeginOpen);
        stateEventHandle.RegisterOnStateEnd(destroyStateHash, OnEndDestroy);
    }

    /// <summary>
    /// Inits the specified model and isAutoOpen.
    /// </summary>
    /// <param name="treasureModel">Model.</param>
    /// <param name="isAutoOpen">If set to <c>true</c> is auto open.</param>
    public void Init(TreasureModel treasureModel, bool isAutoOpen)
    {
        // Resetting the flags here lets a second Init start a fresh cycle.
        isOpen = false;
        isDestroy = false;

        this.treasureModel = treasureModel;
        this.isAutoOpen = isAutoOpen;

        treasureAnimator.SetTrigger("isStart");

        if(isAutoOpen)
        {
            if (!isOpen && !isDestroy)
            {
                isOpen = true;
                treasureAnimator.SetTrigger("isOpen");
            }
        }
    }

    void OnStart()
    {
        // The timeout counts from the start of the Start state, not from Init.
        StartCoroutine(WaitForDestroy());
    }

    void OnEndOpen()
    {
        Destroy(gameObject);
    }

    void OnEndDestroy()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Waits for destroy.
    /// </summary>
    IEnumerator WaitForDestroy()
    {
        // For example, with waitTime 5 and no click within 5 seconds, the destroy trigger fires.
        // If the treasure was opened, nothing happens.
        yield return new WaitForSeconds(waitTime);

        if(!isOpen && !isDestroy)
        {
            isDestroy = true;
            treasureAnimator.SetTrigger("isDestroy");
        }
    }

    /// <summary>
    /// Raises the open event.
    /// </summary>
    void OnMouseDown()
    {
        if(!isOpen && !isDestroy)
        {
            isOpen = true;
            treasureAnimator.SetTrigger("isOpen");
        }
    }

    void OnBeginOpen()
    {
        if(treasureModel.isAd)
        {
            // Here 0.5 is normalized time, meaning half of the first play of the current layer 0
            // state.
            StartCoroutine(WaitToShowAd(0.5f));
        }
        else
            StartCoroutine(WaitToSpawnCoin(0.5f));
    }

    IEnumerator WaitToSpawnCoin(float spawnTime)
    {
        // Polls once per frame until layer 0 reaches spawnTime.
        while(treasureAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < spawnTime)
        {
            yield return null;
        }

        // Spawn Coin 
        Main.instance.SpawnGoldCoinInTreasure(treasureModel.value);
    }

    IEnumerator WaitToShowAd(float spawnTime)
    {
        while (treasureAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < spawnTime)
        {
            yield return null;
        }

        Main.instance.ShowAdController(treasureModel);
    }
}

[System.Serializable]
public class TreasureModel
{
    public string name;
    public TreasureType type;
    public double value;
    public double xValue;
    public bool isAd;

    /// <summary>
    /// xValue defaults to 1 and isAd to false. When isAd is false, value is the amount passed to
    /// SpawnGoldCoinInTreasure.
    /// </summary>
    public TreasureModel(string name, TreasureType type, double value, double xValue = 1, bool isAd = false)
    {
        this.name = name;
        this.type = type;
        this.value = value;
        this.xValue = xValue;
        this.isAd = isAd;
    }
}
