/*
 * One row in a hero's skill list: it shows a skill's icon, level, detail and cost, and levels the
 * skill up when gold allows. Values and costs come from the skill model's per-level lookups. Init
 * subscribes UpdateGold to Main's gold event, and PrepareForDestroy must remove it. After a
 * level-up the row sends CheckForUnlockSkill to the owning object.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour
{
    public UISprite skillSprite;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel detailLabel;
    public UILabel costLabel;
    public UILabel unlockCostLabel;
    public UILabel valUpLabel;

    public UIButton unlockButton;
    public UIButton levelUpButton;

    public GameObject newGo;
    
    private GameObject mainGameObject;
    public SkillModel skillModel;
    private HeroModel heroModel;
    
    public void Init(SkillModel skillModel, HeroModel heroModel, GameObject mainGameObject)
    {
        Main.instance.UpdateGold += UpdateGold;
        this.mainGameObject = mainGameObject;
        this.skillModel = skillModel;
        this.heroModel = heroModel;
        SetupSkillImage();
        UpdateItem();
        UpdateGold();
    }

    public void SetupSkillImage()
    {
        // The icon keeps its current sprite when the atlas has no sprite named after the skill's
        // scriptName.
        if (skillSprite.atlas.GetSprite(skillModel.scriptName) != null)
        {
            skillSprite.spriteName = skillModel.scriptName;
        }
    }

    public void UpdateItem()
    {
        if (skillModel.level > 0)
        {
            unlockButton.gameObject.SetActive(false);
            levelUpButton.gameObject.SetActive(true);
        }
        nameLabel.text = skillModel.name;
        levelLabel.text = skillModel.level.ToString("N0");
        // The skill's detail is a format string, and its {0} placeholder receives the readable
        // current value.
        detailLabel.text = string.Format(skillModel.detail, Main.instance.HumanReadableValueCount(skillModel.value));
        costLabel.text = Main.instance.HumanReadableValueCount(LevelUpCost());
        unlockCostLabel.text = Main.instance.HumanReadableValueCount(LevelUpCost());
        // The preview shows the gain the next level adds over the current value.
        valUpLabel.text = "+" + Main.instance.HumanReadableValueCount(LevelUpVal() - skillModel.value);
    }

    public double CurrentLevelCost()
    {
        return Cost(skillModel.level);
    }
    
    public double CurrentLevelVal()
    {
        return Val(skillModel.level);
    }

    public double LevelUpCost()
    {
        return Cost(skillModel.level + 1);
    }
    
    public double LevelUpVal()
    {
        return Val(skillModel.level + 1);
    }

    private double Cost(int level)
    {
        return skillModel.GetCostByLevel(level);
    }

    private double Val(int level)
    {
        return skillModel.GetValueByLevel(level);
    }

    /// <summary>
    /// The level rises first, so CurrentLevelVal and CurrentLevelCost refer to the new level. The
    /// cost charged equals the LevelUpCost that was checked.
    /// </summary>
    public void LevelUp()
    {
        if (Main.instance.userData.gold >= LevelUpCost())
        {
            MasterAudio.PlaySound("upgrade", 1f);
            Main.instance.CompleteQuest("DailyTraining", 1);
            skillModel.level++;
            skillModel.value = CurrentLevelVal();
            Main.instance.UseGold(CurrentLevelCost());
            Main.instance.LevelUpSkill(skillModel, heroModel);
            UpdateItem();
            mainGameObject.SendMessage("CheckForUnlockSkill");
        }
    }

    private void UpdateGold()
    {
        // A skill can be bought only when gold covers the next level and its hero is unlocked
        // (level above 0).
        if (Main.instance.userData.gold >= LevelUpCost() && heroModel.level > 0)
        {
            unlockButton.isEnabled = true;
            levelUpButton.isEnabled = true;
        }
        else
        {
            unlockButton.isEnabled = false;
            levelUpButton.isEnabled = false;
        }
    }

    public void PrepareForDestroy()
    {
        Main.instance.UpdateGold -= UpdateGold;
    }
}
