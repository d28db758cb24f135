using UnityEngine;

/// <summary>
/// Passive boost to heroModel.xBossDmg: skillModel.value is added on add, and the value of a given
/// level is subtracted on removal.
/// </summary>
public class StarMark : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level);
        heroModel.xBossDmg -= valueByLevel;
    }

    protected override void OnRemovePassiveProcess()
    {
        // The model holds the new level already, so level-1 removes the bonus still in place.
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level-1);
        heroModel.xBossDmg -= valueByLevel;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.xBossDmg += skillModel.value;
    }
}
