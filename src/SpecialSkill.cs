/*
 * Base MonoBehaviour for special skills, separate from Skill. Init stores the model and runs
 * OnInitProcess. Active sets isDoActive, stamps the time and runs OnActiveProcess.
 * UpdateSkillDetail raises UpdateDetail for any listeners, and GetDetail returns the model's
 * detail unless overridden.
 */
using UnityEngine;
using System;

public class SpecialSkill : MonoBehaviour
{
    public delegate void SpecialSkillEvent ();

    public event SpecialSkillEvent DoActive;

    public event SpecialSkillEvent UpdateDetail;

    [HideInInspector]
    public SpecialSkillModel specialSkillModel;

    /// <summary>
    /// Stored with DateTime.ToBinary and read back with DateTime.FromBinary.
    /// </summary>
    public long lastDoActiveTime;

    /// <summary>
    /// Set by Active; no code in this class resets it.
    /// </summary>
    public bool isDoActive;

    public void Init (SpecialSkillModel specialSkillModel)
    {
        this.specialSkillModel = specialSkillModel;
        OnInitProcess ();
    }

    protected virtual void OnInitProcess ()
    {
    }

    public void Active ()
    {
        isDoActive = true;
        lastDoActiveTime = DateTime.Now.ToBinary ();
        OnActiveProcess ();
    }

    protected virtual void OnActiveProcess ()
    {
    }

    public virtual float GetActiveTime ()
    {
        return 1;
    }

    public virtual string GetDetail ()
    {
        return specialSkillModel.detail;
    }

    public void UpdateSkillDetail ()
    {
        if (UpdateDetail != null)
        {
            UpdateDetail ();
        }
    }
}
