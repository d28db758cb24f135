/*
 * Passive boost to heroModel.criChance: skillModel.value is added on add, and a level's
 * GetValueByLevel result is subtracted on removal.
 */
using UnityEngine;

public class KingBracelet : Skill
{
    protected override void OnRemoveRemainPassiveProcess()
    {
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level);
        heroModel.criChance -= valueByLevel;
    }

    protected override void OnRemovePassiveProcess()
    {
        // The model already holds the new level here, so level-1 picks the bonus that is currently
        // applied.
        double valueByLevel = skillModel.GetValueByLevel(skillModel.level-1);
        heroModel.criChance -= valueByLevel;
    }

    protected override void OnAddPassiveProcess()
    {
        heroModel.criChance += skillModel.value;
    }
}
