/*
 * Serializable quest progress record; Reset zeroes current and clears isClaim, leaving target,
 * reward and text unchanged.
 */
using System;

[Serializable]
public class QuestModel
{
    public string name;
    public string detail;
    public string questName;
    public int current;
    public int target;
    public double reward;
    public QuestOperateType operateType;
    public bool isClaim;

    public void Reset()
    {
        current = 0;
        isClaim = false;
    }
}
