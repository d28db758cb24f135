using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Watches an Animator and calls back when a state begins or ends. Each frame it compares the
/// current state with the last one seen: the old state's end callbacks run, then the new state's
/// begin callbacks. After Init the current state counts as new.
/// </summary>
public class SampleMecanimEventHandler : MonoBehaviour
{
    public delegate void StateEvent ();

    public Animator animator;

    private int lastStateHash;
    private bool isInit;
    private Dictionary<int, List<StateEvent>> dictOnStateBegin = new Dictionary<int, List<StateEvent>> ();
    private Dictionary<int, List<StateEvent>> dictOnStateEnd = new Dictionary<int, List<StateEvent>> ();

    public void Init ()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator> ();
        }
        lastStateHash = 0;
        isInit = true;
    }

    public void RegisterOnStateBegin (int stateHash, StateEvent callback)
    {
        Register (dictOnStateBegin, stateHash, callback);
    }

    public void UnRegisterOnStateBegin (int stateHash, StateEvent callback)
    {
        UnRegister (dictOnStateBegin, stateHash, callback);
    }

    public void RegisterOnStateEnd (int stateHash, StateEvent callback)
    {
        Register (dictOnStateEnd, stateHash, callback);
    }

    public void UnRegisterOnStateEnd (int stateHash, StateEvent callback)
    {
        UnRegister (dictOnStateEnd, stateHash, callback);
    }

    private void Register (Dictionary<int, List<StateEvent>> dict, int stateHash, StateEvent callback)
    {
        if (!dict.ContainsKey (stateHash))
        {
            dict [stateHash] = new List<StateEvent> ();
        }
        dict [stateHash].Add (callback);
    }

    private void UnRegister (Dictionary<int, List<StateEvent>> dict, int stateHash, StateEvent callback)
    {
        if (dict.ContainsKey (stateHash))
        {
            dict [stateHash].Remove (callback);
        }
    }

    void LateUpdate ()
    {
        if (!isInit || animator == null)
        {
            return;
        }
        int currentStateHash = animator.GetCurrentAnimatorStateInfo (0).nameHash;
        if (currentStateHash != lastStateHash)
        {
            int endStateHash = lastStateHash;
            lastStateHash = currentStateHash;
            Call (dictOnStateEnd, endStateHash);
            Call (dictOnStateBegin, currentStateHash);
        }
    }

    private void Call (Dictionary<int, List<StateEvent>> dict, int stateHash)
    {
        if (dict.ContainsKey (stateHash))
        {
            // A copy, since callbacks may register or unregister others.
            foreach (StateEvent callback in dict [stateHash].ToArray ())
            {
                callback ();
            }
        }
    }
}
