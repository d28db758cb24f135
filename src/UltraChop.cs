using UnityEngine;

public class UltraChop : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level);
        heroModel.criChance -= valueByLevel;
    }

    protected override void OnRemovePassiveProcess()
    {
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level-1);
        heroModel.criChance -= valueByLevel;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.criChance += skillModel.value;
    }
}
