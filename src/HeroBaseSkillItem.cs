/*
 * One row in a hero upgrade list: it shows a hero's name, level, cost and damage figure, and
 * levels the hero up when gold allows. Costs and damage come from the hero model's per-level
 * lookups, at the current level or at the next one. Init subscribes UpdateGold to Main's gold
 * event, which enables or disables the buttons, and PrepareForDestroy must remove that
 * subscription. After a level-up the item sends CheckForUnlockHero to the owning object.
 */
using UnityEngine;

public class HeroBaseSkillItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel valTextLabel;
    public UILabel valLabel;
    public UILabel unlockCostLabel;
    public UILabel costLabel;
    public UILabel valUpTextLabel;
    public UILabel valUpLabel;

    public UIButton unlockButton;
    public UIButton levelUpButton;

    public GameObject newGo;
    
    private GameObject mainGameObject;
    private HeroModel heroModel;

    public void Init(HeroModel heroModel, GameObject mainGameObject)
    {
        Main.instance.UpdateGold += UpdateGold;
        this.mainGameObject = mainGameObject;
        this.heroModel = heroModel;
        UpdateItem();
        UpdateGold();
    }

    public void UpdateItem()
    {
        // The unlock button is only hidden here, once level passes 0; nothing in this method shows
        // it again.
        if (heroModel.level > 0)
        {
            unlockButton.gameObject.SetActive(false);
            levelUpButton.gameObject.SetActive(true);
        }
        nameLabel.text = heroModel.name;
        levelLabel.text = heroModel.level.ToString("N0");
        unlockCostLabel.text = Main.instance.HumanReadableValueCount(LevelUpCost());
        costLabel.text = Main.instance.HumanReadableValueCount(LevelUpCost());
        // The player hero is shown by damage per tap (dpt); every other hero by damage per second
        // (dps).
        if (heroModel.heroTag == HeroTag.PLAYER)
        {
            valTextLabel.text = "DPT :";
            valUpTextLabel.text = "DPT ";
            valLabel.text = Main.instance.HumanReadableValueCount(heroModel.dpt);
            // The preview shows the gain from one more level, the next level's dpt minus the
            // current one.
            valUpLabel.text = "+" + Main.instance.HumanReadableValueCount((LevelUpDPT() - heroModel.dpt));
        }
        else
        {
            valTextLabel.text = "DPS :";
            valUpTextLabel.text = "DPS ";
            valLabel.text = Main.instance.HumanReadableValueCount(heroModel.dps);
            valUpLabel.text = "+" + Main.instance.HumanReadableValueCount((LevelUpDPS() - heroModel.dps));
        }
    }

    public double CurrentLevelCost()
    {
        return Cost(heroModel.level);
    }

    public double CurrentLevelDPT()
    {
        return DPT(heroModel.level);
    }

    public double CurrentLevelDPS()
    {
        return DPS(heroModel.level);
    }

    /// <summary>
    /// The price of reaching the next level; at level 0 this is the unlock price.
    /// </summary>
    public double LevelUpCost()
    {
        return Cost(heroModel.level + 1);
    }

    public double LevelUpDPT()
    {
        return DPT(heroModel.level + 1);
    }

    public double LevelUpDPS()
    {
        return DPS(heroModel.level + 1);
    }

    private double Cost(int level)
    {
        return heroModel.GetCostByLevel(level);
    }

    private double DPT(int level)
    {
        return heroModel.GetDPTByLevel(level);
    }

    private double DPS(int level)
    {
        return heroModel.GetDPSByLevel(level);
    }

    /// <summary>
    /// The level rises before gold is spent, so CurrentLevelCost then equals the LevelUpCost that
    /// was checked. For example, at level 4 the check uses Cost(5), the level becomes 5, and
    /// Cost(5) is charged.
    /// </summary>
    public void LevelUp()
    {
        if (Main.instance.userData.gold >= LevelUpCost())
        {
            MasterAudio.PlaySound("upgrade", 1f);
            Main.instance.CompleteQuest("DailyTraining", 1);
            heroModel.level++;
            Main.instance.UseGold(CurrentLevelCost());
            Main.instance.LevelUpHero(heroModel);
            // dpt and dps are both refreshed for the new level, whatever the hero's tag.
            heroModel.dpt = CurrentLevelDPT();
            heroModel.dps = CurrentLevelDPS();
            UpdateItem();
            mainGameObject.SendMessage("CheckForUnlockHero");
        }
    }

    private void UpdateGold()
    {
        if (Main.instance.userData.gold >= LevelUpCost())
        {
            unlockButton.isEnabled = true;
            levelUpButton.isEnabled = true;
            // At level 0 LevelUpCost is the level-1 cost, so this marks a hero that is still
            // locked and can now be bought.
            if (heroModel.level == 0 && heroModel.GetCostByLevel(1) <= Main.instance.userData.gold)
            {
                newGo.SetActive(true);
            }
            else
            {
                newGo.SetActive(false);
            }
        }
        else
        {
            unlockButton.isEnabled = false;
            levelUpButton.isEnabled = false;
            newGo.SetActive(false);
        }
    }

    public void PrepareForDestroy()
    {
        Main.instance.UpdateGold -= UpdateGold;
    }
}
