// Builds the game's scene in code: what the engine would load from a scene file. Main gets the
// values of data.json; the rest are the objects, prefabs and Animator controllers that the
// scripts expect. Shared by the start and the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneBuilder
{
    /// <summary>
    /// The shared atlas that Fill gives every UISprite it creates; Build sets it before any Fill
    /// call, so sprites made during a build get that build's atlas.
    /// </summary>
    static UIAtlas blankAtlas;

    /// <summary>
    /// Creates the scene in a fixed order and returns the Main component: cameras and viewport,
    /// background, crystal line, Main with its data.json values, then the hero, enemy, coin, damage
    /// text and treasure prefabs, the HUD, and the widget manager with its widget prefabs. Main has
    /// to be filled from data.json before the hero positions and the skill selectors are built,
    /// because both loops read lists that only the JSON supplies.
    /// </summary>
    public static Main Build()
    {
        Engine.Reset();
        // Prefab returns the first component it adds, here the UIAtlas, so the cast yields the
        // atlas itself.
        blankAtlas = Prefab("BlankAtlas", typeof(UIAtlas)) as UIAtlas;

        Camera mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        mainCamera.transform.position = new Vector3(0, 0, -10);
        GameObject uiCameraGo = new GameObject("UI Camera");
        uiCameraGo.AddComponent<Camera>();
        UIViewport viewport = uiCameraGo.AddComponent<UIViewport>();
        viewport.topLeft = Place("ViewTopLeft", -2, 4).transform;
        viewport.bottomRight = Place("ViewBottomRight", 2, -1).transform;

        GameObject background = new GameObject("Background");
        // One object holds both the renderer and the scroller, and the renderer added here is
        // assigned as the scroller's targetRenderer in the same expression.
        background.AddComponent<ScrollTextureOffset>().targetRenderer = background.AddComponent<Renderer>();

        CrystalLine crystalLine = new GameObject("CrystalLine").AddComponent<CrystalLine>();
        crystalLine.listCrystalType = new List<GameObject>();
        // Three crystal types, Crystal0 to Crystal2; each entry is the prefab's GameObject, taken
        // from the Crystal component that Prefab returns.
        for (int i = 0; i < 3; i++)
        {
            crystalLine.listCrystalType.Add(Prefab("Crystal" + i, typeof(Crystal)).gameObject);
        }

        GameObject mainGo = new GameObject("Main");
        Main main = mainGo.AddComponent<Main>();
        // PopulateObject sets only the members that data.json names, so fields absent from the
        // file keep their initializer values in Main; the file is read from the program's base
        // directory, and ReadAllText throws if it is missing.
        JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), main);
        main.playerPosition = Place("PlayerPosition", -1.5f, 0).transform;
        main.enemyPosition = Place("EnemyPosition", 1.5f, 0).transform;
        // Each HeroPosition from data.json gets a placed transform whose x grows by 0.3 per tag
        // value: tag 2 gives "HeroPosition2" at (-1.9, -0.5).
        foreach (HeroPosition heroPosition in main.listHeroPosition)
        {
            heroPosition.heroTransform = Place("HeroPosition" + (int)heroPosition.heroTag, -2.5f + 0.3f * (int)heroPosition.heroTag, -0.5f).transform;
        }
        // This one object serves as nearEnemyPos for both the player and the ally prefab.
        GameObject nearEnemyPos = Place("NearEnemyPos", 1f, 0);
        main.playerPrefab = Hero("Player", typeof(TapPlayerController), PlayerController(), nearEnemyPos);
        main.allyPrefab = Hero("Ally", typeof(TapAllyController), AllyController(), nearEnemyPos);

        // The cast works because Prefab returns the first type, the TapEnemyController; the
        // Animator is then fetched from the same object.
        TapEnemyController enemy = Prefab("Enemy", typeof(TapEnemyController), typeof(Rigidbody), typeof(Animator)) as TapEnemyController;
        enemy.animator = enemy.GetComponent<Animator>();
        // Hurt1 and Hurt2 have a time of 0.3 and lead back to Idle; the transitions with a null
        // source start from any state and fire on their condition string, so Die, both hurts,
        // RingCatch, Freeze and Idle can each be entered from anywhere.
        enemy.animator.controller = new AnimatorController().AddState("Base Layer.Idle").AddState("Base Layer.Hurt1", 0.3f).AddState("Base Layer.Hurt2", 0.3f)
            .AddState("Base Layer.Die").AddState("Base Layer.RingCatch").AddState("Base Layer.Freeze")
            .AddTransition(null, "Base Layer.Die", "isDie=true").AddTransition(null, "Base Layer.Hurt1", "isHurt1").AddTransition(null, "Base Layer.Hurt2", "isHurt2")
            .AddTransition("Base Layer.Hurt1", "Base Layer.Idle").AddTransition("Base Layer.Hurt2", "Base Layer.Idle")
            .AddTransition(null, "Base Layer.RingCatch", "isRingCatch").AddTransition(null, "Base Layer.Freeze", "isFreeze").AddTransition(null, "Base Layer.Idle", "isIdle");
        // Prefab with no component types returns the Transform, so the explosion is a bare object.
        enemy.fxExplode = Prefab("Explosion").gameObject;
        Label(enemy.gameObject, "Name", "ENEMY");
        main.enemyPrefab = enemy.gameObject;

        main.coinPrefab = Prefab("Coin", typeof(Coin)).gameObject;
        // Fill creates the DamageText's UI fields as children before the object becomes the
        // prefab.
        main.damageTextPrefab = Fill(Prefab("DamageText", typeof(DamageText)) as DamageText).gameObject;

        // The chest's controller starts at Start, branches to Open on isOpen or to Destroy on
        // isDestroy, and both branches end in End.
        Treasure treasure = Prefab("Treasure", typeof(Treasure), typeof(Animator), typeof(SampleMecanimEventHandler)) as Treasure;
        treasure.treasureAnimator = treasure.GetComponent<Animator>();
        treasure.treasureAnimator.controller = new AnimatorController().AddState("Base Layer.Start").AddState("Base Layer.Open").AddState("Base Layer.Destroy").AddState("Base Layer.End")
            .AddTransition("Base Layer.Start", "Base Layer.Open", "isOpen").AddTransition("Base Layer.Start", "Base Layer.Destroy", "isDestroy")
            .AddTransition("Base Layer.Open", "Base Layer.End").AddTransition("Base Layer.Destroy", "Base Layer.End");
        treasure.stateEventHandle = treasure.GetComponent<SampleMecanimEventHandler>();
        // Label returns the UILabel; treasureGo takes the GameObject of that Chest child.
        treasure.treasureGo = Label(treasure.gameObject, "Chest", "CHEST").gameObject;
        main.treasurePrefab = treasure.gameObject;

        // The HUD is a plain scene object, not a prefab under PrefabRoot. Fill makes its labels
        // and turns bossTimeGo and fightBossButtonGo into inactive markers; bossTimeLabel's name
        // starts with "bossTime", so it is placed inside the bossTimeGo marker.
        GameWidget gameWidget = Fill(new GameObject("HUD").AddComponent<GameWidget>());
        // coinTarget is a GameObject field whose name doesn't end in "Go", so Fill doesn't touch
        // it; it is made here and placed at the same point as the viewport's top-left corner.
        gameWidget.coinTarget = Child(gameWidget.gameObject, "CoinTarget").gameObject;
        gameWidget.coinTarget.transform.position = new Vector3(-2, 4, 0);
        main.gameWidget = gameWidget;

        GameObject managerGo = new GameObject("WidgetManager");
        WidgetManager manager = managerGo.AddComponent<WidgetManager>();
        Animator managerAnimator = managerGo.AddComponent<Animator>();
        managerAnimator.controller = new AnimatorController();
        // Each state's name ends in its index in this array, and the loop below uses that index as
        // the value of "state" that leads there.
        string[] widgetStates = { "BaseWidget_0", "MainMenuWidget_1", "MainWidget_2", "SkillWidget_3", "AchievementWidget_4", "SpecialWidget_5" };
        foreach (string widgetState in widgetStates)
        {
            managerAnimator.controller.AddState("Base Layer." + widgetState, 0.1f);
        }
        // BaseWidget_0, the entry state, creates the base widget and goes on to the main menu when
        // its time is up; from there "state" picks the widget.
        managerAnimator.controller.AddTransition("Base Layer.BaseWidget_0", "Base Layer.MainMenuWidget_1");
        // From each state except BaseWidget_0 a transition goes to each of the six states when
        // "state" equals its index, e.g. "state=2" leads to MainWidget_2; that is 5 × 6 = 30
        // transitions, including ones back to the same state and back to BaseWidget_0.
        for (int from = 1; from < widgetStates.Length; from++)
        {
            for (int i = 0; i < widgetStates.Length; i++)
            {
                managerAnimator.controller.AddTransition("Base Layer." + widgetStates[from], "Base Layer." + widgetStates[i], "state=" + i);
            }
        }
        // Sets the starting value of the "state" parameter that the transitions above test.
        managerAnimator.SetInteger("state", (int)WidgetManagerStateBehavior.MAIN_MENU);
        manager.stateEventHandle = managerGo.AddComponent<SampleMecanimEventHandler>();
        manager.uiRoot = new GameObject("UI Root");

        // The base and main menu widgets are built without ScaleYWidgetTransition; the four panels
        // below get one.
        manager.baseWidgetPrefab = Widget<BaseWidget>(false).gameObject;

        MainMenuWidget mainMenuWidget = Widget<MainMenuWidget>(false);
        foreach (MainMenuWidget.LocalState localState in new[] { MainMenuWidget.LocalState.MAIN, MainMenuWidget.LocalState.SKILL, MainMenuWidget.LocalState.ACHIEVEMENT, MainMenuWidget.LocalState.SPECIAL })
        {
            // Each tab is a label named after its state, e.g. "TabSKILL" with the text "SKILL",
            // carrying a MainMenuItem that holds that state.
            Label(mainMenuWidget.gameObject, "Tab" + localState, localState.ToString()).gameObject.AddComponent<MainMenuItem>().state = localState;
        }
        manager.mainMenuWidgetPrefab = mainMenuWidget.gameObject;

        MainWidget mainWidget = Widget<MainWidget>(true);
        // Item builds a filled prefab and returns its GameObject, which is what the widget's
        // prefab fields hold.
        mainWidget.activeSkillButtonPrefab = Item<ActiveSkillButton>();
        manager.mainWidgetPrefab = mainWidget.gameObject;

        SkillWidget skillWidget = Widget<SkillWidget>(true);
        skillWidget.heroBaseSkillItemPrefab = Item<HeroBaseSkillItem>();
        // The level-up button is turned off on the prefab itself, so each copy made from it starts
        // with the button hidden.
        skillWidget.heroBaseSkillItemPrefab.GetComponent<HeroBaseSkillItem>().levelUpButton.gameObject.SetActive(false);
        skillWidget.skillItemPrefab = Item<SkillItem>();
        skillWidget.skillItemPrefab.GetComponent<SkillItem>().levelUpButton.gameObject.SetActive(false);
        skillWidget.listHeroSelector = new List<SkillHeroSelector>();
        // A copy of listHeroEntry with the player inserted first, so the player's selector comes
        // first and Main's own list is left unchanged.
        List<HeroEntry> heroes = new List<HeroEntry>(main.listHeroEntry);
        heroes.Insert(0, main.playerHeroEntry);
        foreach (HeroEntry hero in heroes)
        {
            // The selector is a label named by the numeric hero tag and showing the hero model's
            // name.
            SkillHeroSelector selector = Label(skillWidget.gameObject, "Selector" + (int)hero.heroModel.heroTag, hero.heroModel.name).gameObject.AddComponent<SkillHeroSelector>();
            selector.heroTag = hero.heroModel.heroTag;
            selector.newGo = Label(selector.gameObject, "newGo", "NEW").gameObject;
            selector.newGo.SetActive(false);
            // Only the player's selector starts active; the check compares entries by reference.
            selector.gameObject.SetActive(hero == main.playerHeroEntry);
            skillWidget.listHeroSelector.Add(selector);
        }
        manager.skillWidgetPrefab = skillWidget.gameObject;

        AchievementWidget achievementWidget = Widget<AchievementWidget>(true);
        achievementWidget.questItemPrefab = Item<QuestItem>();
        manager.achievementWidgetPrefab = achievementWidget.gameObject;

        SpecialWidget specialWidget = Widget<SpecialWidget>(true);
        specialWidget.specialSkillItemPrefab = Item<SpecialItem>();
        specialWidget.diamondItemPrefab = Item<BuyDiamondItem>();
        manager.specialWidgetPrefab = specialWidget.gameObject;
        return main;
    }

    /// <summary>
    /// A root-level object at the given world point with z = 0.
    /// </summary>
    static GameObject Place(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Every prefab is parented under Engine.PrefabRoot. It returns the first component added, or
    /// the Transform if no types are given: Prefab("Treasure", typeof(Treasure), typeof(Animator))
    /// returns the Treasure.
    /// </summary>
    static Component Prefab(string name, params Type[] types)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = Engine.PrefabRoot.transform;
        Component first = go.transform;
        for (int i = 0; i < types.Length; i++)
        {
            Component c = go.AddComponent(types[i]);
            first = i == 0 ? c : first;
        }
        return first;
    }

    static Transform Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        // A zero local position puts the child at its parent's position.
        go.transform.localPosition = Vector3.zero;
        return go.transform;
    }

    /// <summary>
    /// A child with a UILabel set to the given text; Fill passes an empty string for plain label
    /// fields.
    /// </summary>
    static UILabel Label(GameObject parent, string name, string text)
    {
        UILabel label = Child(parent, name).gameObject.AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Every widget prefab gets an Animator with Enter, Update and Exit, entered from any state
    /// when behaviorState equals the integer value of UPDATE or EXIT, and a
    /// SampleMecanimEventHandler stored as its stateEventHandle. Fill runs first, so the UI fields
    /// are set before the widget is returned.
    /// </summary>
    static T Widget<T>(bool isPanel) where T : AbstractWidget
    {
        T widget = Fill(Prefab(typeof(T).Name, typeof(T), typeof(Animator), typeof(SampleMecanimEventHandler)) as T);
        widget.GetComponent<Animator>().controller = new AnimatorController().AddState("Base Layer.Enter").AddState("Base Layer.Update").AddState("Base Layer.Exit")
            .AddTransition(null, "Base Layer.Update", "behaviorState=" + (int)WidgetStateBehavior.UPDATE)
            .AddTransition(null, "Base Layer.Exit", "behaviorState=" + (int)WidgetStateBehavior.EXIT);
        widget.stateEventHandle = widget.GetComponent<SampleMecanimEventHandler>();
        if (isPanel)
        {
            widget.gameObject.AddComponent<ScaleYWidgetTransition>();
        }
        return widget;
    }

    /// <summary>
    /// A prefab named after T with T's UI fields filled, returned as its GameObject.
    /// </summary>
    static GameObject Item<T>() where T : MonoBehaviour
    {
        return Fill(Prefab(typeof(T).Name, typeof(T)) as T).gameObject;
    }

    /// <summary>
    /// Fills a component's empty label, button, sprite, grid, scroll view and marker fields with
    /// child objects. A label whose name starts with a marker's or button's name goes inside it.
    /// </summary>
    static T Fill<T>(T component) where T : Component
    {
        // Maps a holder's key, the field name without "Go" or with "Button" removed, to the object
        // made for that field.
        Dictionary<string, GameObject> holders = new Dictionary<string, GameObject>();
        FieldInfo[] fields = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
        foreach (FieldInfo f in fields)
        {
            // The first pass makes all markers and buttons, so the second pass finds a holder
            // whatever the field order.
            if (f.FieldType == typeof(GameObject) && f.Name.EndsWith("Go"))
            {
                // A marker is a label set inactive; its text is "NEW" for names ending in "NewGo"
                // or equal to "newGo", otherwise the name without "Go": bossTimeGo shows
                // "bossTime".
                GameObject marker = Label(component.gameObject, f.Name, f.Name.EndsWith("NewGo") || f.Name == "newGo" ? "NEW" : f.Name.Substring(0, f.Name.Length - 2)).gameObject;
                holders[f.Name.Substring(0, f.Name.Length - 2)] = marker;
                marker.SetActive(false);
                f.SetValue(component, marker);
            }
            else if (f.FieldType == typeof(UIButton))
            {
                // Replace removes every "Button" in the name: a field fightButton gives the text
                // and key "fight".
                UIButton button = Label(component.gameObject, f.Name, f.Name.Replace("Button", "")).gameObject.AddComponent<UIButton>();
                holders[f.Name.Replace("Button", "")] = button.gameObject;
                f.SetValue(component, button);
            }
        }
        foreach (FieldInfo f in fields)
        {
            GameObject parent = component.gameObject;
            foreach (KeyValuePair<string, GameObject> holder in holders)
            {
                // A field goes inside a holder when its name starts with the holder's key, unless
                // it is that holder's own field; if several keys match, the one enumerated last
                // wins. With bossTimeGo, bossTimeLabel goes inside the bossTimeGo marker.
                parent = f.Name.StartsWith(holder.Key) && f.Name != holder.Key + "Go" && f.Name != holder.Key + "Button" ? holder.Value : parent;
            }
            if (f.FieldType == typeof(UILabel))
            {
                f.SetValue(component, Label(parent, f.Name, ""));
            }
            else if (f.FieldType == typeof(UISprite))
            {
                UISprite sprite = Child(parent, f.Name).gameObject.AddComponent<UISprite>();
                // Every sprite gets blankAtlas, so Build must have set it before this runs.
                sprite.atlas = blankAtlas;
                f.SetValue(component, sprite);
            }
            else if (f.FieldType == typeof(UIGrid) || f.FieldType == typeof(UIScrollView))
            {
                // AddComponent with the field's own type creates a UIGrid or UIScrollView matching
                // the field.
                f.SetValue(component, Child(parent, f.Name).gameObject.AddComponent(f.FieldType));
            }
        }
        return component;
    }

    /// <summary>
    /// A hero prefab with the given controller type: the "Real" child carries the name label and
    /// the three effect spawn points, the "Home" child at the hero's own position becomes
    /// farEnemyPos, and the shared nearEnemyPos object is stored as is. fxAttack is a bare prefab.
    /// </summary>
    static GameObject Hero(string name, Type controllerType, AnimatorController animatorController, GameObject nearEnemyPos)
    {
        TapCharacterController hero = Prefab(name, controllerType, typeof(Animator), typeof(SampleMecanimEventHandler)) as TapCharacterController;
        hero.animator = hero.GetComponent<Animator>();
        hero.animator.controller = animatorController;
        hero.stateEventHandle = hero.GetComponent<SampleMecanimEventHandler>();
        hero.realGo = Child(hero.gameObject, "Real").gameObject;
        Label(hero.realGo, "Name", name.ToUpper());
        hero.fxAttackSpawnPos = Child(hero.realGo, "FxAttackSpawnPos").gameObject;
        hero.fxBeamSpawnPos = Child(hero.realGo, "FxBeamSpawnPos").gameObject;
        hero.fxHeadSpawnPos = Child(hero.realGo, "FxHeadSpawnPos").gameObject;
        hero.farEnemyPos = Child(hero.gameObject, "Home").gameObject;
        hero.nearEnemyPos = nearEnemyPos;
        hero.fxAttack = Prefab("FxAttack").gameObject;
        return hero.gameObject;
    }

    /// <summary>Any state goes to each skill's state on its trigger.</summary>
    static AnimatorController HeroController(params string[] skillStates)
    {
        // JumpTo and JumpBack get a time of 5.
        AnimatorController controller = new AnimatorController().AddState("Base Layer.Idle").AddState("Base Layer.JumpTo", 5).AddState("Base Layer.JumpBack", 5);
        foreach (string skillState in skillStates)
        {
            // Combo states get 0.25 and other skill states 1.5.
            controller.AddState("Base Layer." + skillState, skillState.StartsWith("Combo") ? 0.25f : 1.5f);
        }
        controller.AddTransition(null, "Base Layer.JumpTo", "isJump").AddTransition(null, "Base Layer.Idle", "isIdle");
        foreach (string skillState in skillStates)
        {
            // Attack and the Combo states get no any-state entry; the player and ally controllers
            // wire them. Others fire on "is" plus the name with "JumpTo" turned into "Jump":
            // JumpToUltraDynamite fires on isJumpUltraDynamite, ShootRay on isShootRay.
            if (!skillState.StartsWith("Combo") && skillState != "Attack")
            {
                controller.AddTransition(null, "Base Layer." + skillState, "is" + skillState.Replace("JumpTo", "Jump"));
            }
        }
        return controller;
    }

    static AnimatorController PlayerController()
    {
        // The player enters Attack only from Idle and returns to Idle; ShootRay and CatchRing
        // finish in JumpBack.
        return HeroController("Attack", "ShootRay", "CatchRing", "IdleToShootRay")
            .AddTransition("Base Layer.Idle", "Base Layer.Attack", "isAttack").AddTransition("Base Layer.Attack", "Base Layer.Idle").AddTransition("Base Layer.ShootRay", "Base Layer.JumpBack").AddTransition("Base Layer.CatchRing", "Base Layer.JumpBack");
    }

    static AnimatorController AllyController()
    {
        AnimatorController controller = HeroController("Combo1_1", "Combo1_2", "Combo1_3", "Combo1_4", "ShootRay", "EmeriumBeam", "AceSlash", "EyeSlugger",
            "IdleToShootRay", "JumpToUltraDynamite", "UltraDynamite", "UltraFrost", "UltraGuilotine");
        // The ally's attack enters the combo only from JumpTo; Combo1_1 to Combo1_4 run in order
        // and the last goes to JumpBack, as does UltraDynamite.
        controller.AddTransition("Base Layer.JumpTo", "Base Layer.Combo1_1", "isAttack").AddTransition("Base Layer.Combo1_1", "Base Layer.Combo1_2")
            .AddTransition("Base Layer.Combo1_2", "Base Layer.Combo1_3").AddTransition("Base Layer.Combo1_3", "Base Layer.Combo1_4")
            .AddTransition("Base Layer.Combo1_4", "Base Layer.JumpBack").AddTransition("Base Layer.UltraDynamite", "Base Layer.JumpBack");
        // These five skills end back in Idle.
        foreach (string skillState in new[] { "ShootRay", "EmeriumBeam", "AceSlash", "EyeSlugger", "UltraGuilotine" })
        {
            controller.AddTransition("Base Layer." + skillState, "Base Layer.Idle");
        }
        return controller;
    }
}
