/*
 * A tab menu that switches the main widget area between four sub-widgets and keeps "new" markers
 * up to date. ChangeLocalState closes the widget of the current tab and records the new one.
 * OnUpdate then opens that widget on the next frame, once per change, through isEnterLocalState.
 * Gold and quest events from Main refresh the hero-tab and quest-tab markers. OnExitComplete
 * removes both subscriptions.
 */
using UnityEngine;

public class MainMenuWidget : AbstractWidget
{
    public GameObject mainWidgetNewGo;
    public GameObject heroWidgetNewGo;
    public GameObject questWidgetNewGo;
    public GameObject specialWidgetNewGo;

    /// <summary>
    /// NONE is the value before OnInitProcess sets MAIN; OnUpdate does nothing for it.
    /// </summary>
    public enum LocalState
    {
        NONE = -1,
        MAIN,
        SKILL,
        ACHIEVEMENT,
        SPECIAL
    }

    public LocalState localState = LocalState.NONE;
    /// <summary>
    /// Starts true so the first OnUpdate after init opens the main widget.
    /// </summary>
    private bool isEnterLocalState = true;

    public override void OnInitProcess()
    {
        localState = LocalState.MAIN;
        Main.instance.UpdateGold += OnUpdateGold;
        Main.instance.UpdateQuest += OnUpdateQuest;
        this.CheckForNewUnlockable();
    }

    private void OnUpdateGold()
    {
        CheckForNewUnlockable();
    }

    private void OnUpdateQuest()
    {
        // The quest marker shows when any daily quest has reached its target and has not been
        // claimed.
        bool newQuest = false;
        foreach(QuestModel quest in Main.instance.listDailyQuest)
        {
            if (quest.current >= quest.target && !quest.isClaim)
            {
                newQuest = true;
                break;
            }
        }
        if (newQuest) questWidgetNewGo.SetActive(true);
        else questWidgetNewGo.SetActive(false);
    }

    /// <summary>
    /// Sets the hero-tab marker when anything can be bought now. The first pass covers heroes in
    /// listHeroEntry. A hero qualifies when its required hero is at the required level and it is
    /// still at level 0 with an affordable level-1 cost. The second pass runs only if nothing was
    /// found, and it also covers the player hero.
    /// </summary>
    private void CheckForNewUnlockable()
    {
        bool newUnlockable = false;

        // The copy adds the player entry for the skill pass only; the hero pass uses listHeroEntry
        // itself.
        var newList = new System.Collections.Generic.List<HeroEntry>(Main.instance.listHeroEntry);
        newList.Add(Main.instance.playerHeroEntry);

        foreach (HeroEntry heroEntry in Main.instance.listHeroEntry)
        {
            HeroEntry requireHero = Main.instance.listHeroEntry.Find(x => x.heroModel.heroTag == heroEntry.heroModel.requireHeroTag);
            if (requireHero != null)
            {
                if (requireHero.heroModel.level >= heroEntry.heroModel.requireHeroLevel)
                {
                    if (heroEntry.heroModel.level == 0 && heroEntry.heroModel.GetCostByLevel(1) <= Main.instance.userData.gold)
                    {
                        newUnlockable = true;
                        break;
                    }
                }
            }
            else
            {
                // When no hero in the list has the required tag, the requirement is checked
                // against the player hero.
                requireHero = Main.instance.playerHeroEntry;
                if (requireHero.heroModel.level >= heroEntry.heroModel.requireHeroLevel)
                {
                    if (heroEntry.heroModel.level == 0 && heroEntry.heroModel.GetCostByLevel(1) <= Main.instance.userData.gold)
                    {
                        newUnlockable = true;
                        break;
                    }
                }
            }
        }

        if (!newUnlockable)
        {
            foreach (HeroEntry heroEntry in newList)
            {
                // Skills unlock in a chain: the first needs the hero at level 1 or above, and each
                // later one needs the skill before it at level 1 or above. A skill still at level
                // 0 with an affordable level-1 cost counts as new.
                for (int i = 0; i < heroEntry.heroModel.listSkillModel.Count; i++)
                {
                    if (i == 0)
                    {
                        SkillModel skillInList = heroEntry.heroModel.listSkillModel[i];
                        if (heroEntry.heroModel.level > 0)
                        {
                            if (skillInList.level == 0 && skillInList.GetCostByLevel(1) <= Main.instance.userData.gold)
                            {
                                newUnlockable = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        SkillModel skillInList = heroEntry.heroModel.listSkillModel[i];
                        SkillModel skillBefore = heroEntry.heroModel.listSkillModel[i - 1];
                        if (skillBefore.level > 0)
                        {
                            if (skillInList.level == 0 && skillInList.GetCostByLevel(1) <= Main.instance.userData.gold)
                            {
                                newUnlockable = true;
                                break;
                            }
                        }
                    }
                }
                // The break inside the skill loop leaves only that loop, so this ends the outer
                // one.
                if (newUnlockable) break;
            }
        }

        if (newUnlockable) heroWidgetNewGo.SetActive(true);
        else heroWidgetNewGo.SetActive(false);
    }
    
    /// <summary>
    /// Each state opens its widget only on the first frame after a change; later frames in the same
    /// state do nothing.
    /// </summary>
    public override void OnUpdate()
    {
        switch (localState)
        {
            case LocalState.MAIN:
                if (isEnterLocalState)
                {
                    isEnterLocalState = false;
                    ToMainWidget();
                }
                break;
            case LocalState.SKILL:
                if (isEnterLocalState)
                {
                    isEnterLocalState = false;
                    ToSkillWidget();
                }
                break;
            case LocalState.ACHIEVEMENT:
                if (isEnterLocalState)
                {
                    isEnterLocalState = false;
                    ToAchievementWidget();
                }
                break;
            case LocalState.SPECIAL:
                if (isEnterLocalState)
                {
                    isEnterLocalState = false;
                    ToSpecialWidget();
                }
                break;
        }
    }

    private void ToMainWidget()
    {
        this.ChangeState(WidgetManagerStateBehavior.MAIN_WIDGET);
    }

    private void ToSkillWidget()
    {
        this.ChangeState(WidgetManagerStateBehavior.SKILL_WIDGET);
    }

    private void ToAchievementWidget()
    {
        this.ChangeState(WidgetManagerStateBehavior.ACHIEVEMENT_WIDGET);
    }

    private void ToSpecialWidget()
    {
        this.ChangeState(WidgetManagerStateBehavior.SPECIAL_WIDGET);
    }

    /// <summary>
    /// Choosing the tab already open returns before the ad and before any widget is closed.
    /// </summary>
    public void ChangeLocalState(LocalState toState)
    {
        if (localState == toState) return;
        Main.instance.ShowGoogleAd();
        switch (localState)
        {
            case LocalState.MAIN:
                widgetManager.CloseMainWidget();
                break;
            case LocalState.SKILL:
                widgetManager.CloseSkillWidget();
                break;
            case LocalState.ACHIEVEMENT:
                widgetManager.CloseAchievementWidget();
                break;
            case LocalState.SPECIAL:
                widgetManager.CloseSpecialWidget();
                break;
        }
        localState = toState;
        // Opening the new widget is left to the next OnUpdate.
        isEnterLocalState = true;
    }

    public override void OnExitComplete()
    {
        Main.instance.UpdateGold -= OnUpdateGold;
        Main.instance.UpdateQuest -= OnUpdateQuest;
    }
}
