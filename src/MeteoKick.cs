using UnityEngine;

public class MeteoKick : Skill
{
    /// <summary>
    /// Passive boost to heroModel.xCriDmg: skillModel.value is added on add, and a level's
    /// GetValueByLevel result is subtracted on removal.
    /// </summary>
    protected override void OnRemoveRemainPassiveProcess()
    {
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level);
        heroModel.xCriDmg -= valueByLevel;
    }

    protected override void OnRemovePassiveProcess()
    {
        // Runs after the new model is stored, so level-1 is the level whose bonus is being taken
        // back.
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level-1);
        heroModel.xCriDmg -= valueByLevel;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.xCriDmg += skillModel.value;
    }
}
