/*
 * The main game panel: it creates a button for each active skill and shows the player's damage per
 * tap and the unlocked heroes' total damage per second. A coroutine updates an overall figure once
 * a second from the heroes' dps plus the tap damage gathered during that second. OnInitProcess
 * subscribes to Main's tap event and builds the buttons, and OnExitComplete undoes both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainWidget : AbstractWidget
{
    public UIGrid grid;
    public GameObject activeSkillButtonPrefab;
    public UILabel dpsValLabel;
    public UILabel dptValLabel;
    public UILabel overallDpsLabel;

    /// <summary>
    /// Adds the player's dpt on each tap, and is reset to zero after each one-second report.
    /// </summary>
    private double tapVal = 0;
    private List<ActiveSkillButton> listActiveSkillButton = new List<ActiveSkillButton>();

    public override void OnInitProcess()
    {
        foreach (Skill skill in Main.instance.listSkill)
        {
            if (skill.skillModel.type == SkillType.ACTIVE)
            {
                CreateActiveSkillButton(skill);
            }
        }
        // Asks the grid to lay out the new buttons.
        grid.repositionNow = true;
        UpdateDPS();
        UpdateDPT();
        Main.instance.DoTap += DoTap;
        StartCoroutine(StartUpdateOverallDPS());
    }

    public void CreateActiveSkillButton(Skill skill)
    {
        GameObject newActiveSkillButtonGo = NGUITools.AddChild(grid.gameObject, activeSkillButtonPrefab);
        ActiveSkillButton activeSkillButton = newActiveSkillButtonGo.GetComponent<ActiveSkillButton>();
        activeSkillButton.Init(skill);
        listActiveSkillButton.Add(activeSkillButton);
    }

    private void DoTap()
    {
        tapVal += Main.instance.playerHeroEntry.heroModel.dpt;
    }

    private IEnumerator StartUpdateOverallDPS()
    {
        // The loop stops once the component is disabled, checked after each one-second wait.
        while (enabled)
        {
            double dps = 0;
            foreach (HeroEntry entry in Main.instance.listHeroEntry)
            {
                if (entry.heroModel.level > 0)
                {
                    dps += entry.heroModel.dps;
                }
            }

            // For example, heroes with dps 100 and 150 plus three taps at dpt 10 show 280.
            overallDpsLabel.text = Main.instance.HumanReadableValueCount(dps + tapVal);
            tapVal = 0;
            yield return new WaitForSeconds(1.0f);
        }
    }

    public void UpdateDPT()
    {
        double dpt = Main.instance.playerHeroEntry.heroModel.dpt;
        dptValLabel.text = Main.instance.HumanReadableValueCount(dpt);
    }

    public void UpdateDPS()
    {
        // Only heroes at level 1 or above count; locked heroes add nothing.
        double dps = 0;
        foreach (HeroEntry entry in Main.instance.listHeroEntry)
        {
            if (entry.heroModel.level > 0)
            {
                dps += entry.heroModel.dps;
            }
        }

        dpsValLabel.text = Main.instance.HumanReadableValueCount(dps);
    }

    public override void OnExitComplete()
    {
        Main.instance.DoTap -= DoTap;
        foreach (ActiveSkillButton button in listActiveSkillButton)
        {
            // Each button detaches its skill event handler if it is still active.
            button.PrepareForDestroy();
        }
    }
}
