// The host's scene builders: each scene's objects made from the game's classes, their public
// fields wired as the inspector would. Sprites are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder makes one scene's objects from the game's components, and Wire fills the fields
/// that the builder doesn't set itself.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Register must run before the first LoadScene, as Main does; indexing by name replaces
        // any earlier builder, so a second call is harmless.
        SceneManager.builders["Entry"] = BuildEntry;
        SceneManager.builders["Garage"] = BuildGarage;
        SceneManager.builders["Level"] = BuildLevel;
    }

    /// <summary>An object with a component of type T, its fields wired; under parent if given.</summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        // Without a parent the object stays a scene root; a new object is added to
        // PlayerLoop.roots, which Prefab undoes.
        if (parent != null) go.transform.SetParent(parent);
        return (T)Wire(go.AddComponent(typeof(T)));
    }

    /// <summary>
    /// Fills each empty public field with a new child object named after it: a GameObject, a
    /// component (itself wired), three of them for an array, a placeholder sprite or four. An
    /// AnimationTools field takes one on the component's own object.
    /// </summary>
    public static Component Wire(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Fields already set are kept, so a value assigned before Wire survives; a field typed
            // exactly Component is also skipped, since IsSubclassOf is false for the type itself.
            if (f.GetValue(c) != null || (t != typeof(Sprite) && t != typeof(GameObject) && !t.IsSubclassOf(typeof(Component))))
                continue;
            if (f.FieldType.IsArray)
            {
                // Sprite arrays get four entries, enough for ShowCountDown's indices 0 to 3; other
                // arrays get three, so a field attrBars yields children attrBars0 to attrBars2.
                Array items = Array.CreateInstance(t, t == typeof(Sprite) ? 4 : 3);
                for (int i = 0; i < items.Length; i++) items.SetValue(Make(c, f.Name + i, t), i);
                f.SetValue(c, items);
            }
            else
            {
                // AnimationTools.Trigger reads its own object's Animator and hides its own object,
                // so it must sit on the panel itself rather than on a child.
                f.SetValue(c, t == typeof(AnimationTools) ? c.gameObject.AddComponent(t) : Make(c, f.Name, t));
            }
        }
        return c;
    }

    static object Make(Component owner, string name, Type t)
    {
        // Sprites are plain objects with no place in the hierarchy.
        if (t == typeof(Sprite)) return new Sprite { name = name };
        GameObject go = new GameObject(name);
        go.transform.SetParent(owner.transform);
        if (t == typeof(GameObject)) return go;
        // An object already has a Transform, so Transform fields take the child's; other
        // components are wired in turn, filling nested fields depth first.
        return typeof(Transform).IsAssignableFrom(t) ? go.transform : Wire(go.AddComponent(t));
    }

    /// <summary>An object outside the scene, for Instantiate and the pools to copy.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // Kept out of the roots, the copy source takes no frames, and tap and show don't find it;
        // its components are not wired.
        PlayerLoop.roots.Remove(go);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static void Hide(params Component[] cs) { foreach (Component c in cs) c.gameObject.SetActive(false); }
    static void Hide(params GameObject[] gos) { foreach (GameObject go in gos) go.SetActive(false); }

    static UIManager BuildUIManager()
    {
        // Not wired: only the two windows are made here, and both start hidden.
        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.freeGoldsWnd = Add<UICommonWnd>("freeGoldsWnd", ui.transform);
        ui.commonWnd = Add<UICommonWnd>("commonWnd", ui.transform);
        Hide(ui.freeGoldsWnd, ui.commonWnd);
        return ui;
    }

    static void BuildEntry()
    {
        UIManager ui = BuildUIManager();
        UISetting setting = Add<UISetting>("settingWindow", ui.transform);
        setting.gravity.isOn = false;
        Hide(setting.oprationPage);
        // UIManager keeps this window as a GameObject, not as its component.
        ui.settingWindow = setting.gameObject;
        Hide(setting);
        Add<MusicManager>("MusicManager").music.length = float.PositiveInfinity;

        GameObject panel = new GameObject("MainPanel");
        // Maps the triggers ShowLevel and HideLevel to clips on the panel's own Animator, where
        // the AnimationTools added below finds it.
        panel.AddComponent<Animator>().controller.Add("ShowLevel", "MainPanel-LevelIn");
        panel.GetComponent<Animator>().controller.Add("HideLevel", "MainPanel-LevelOut");
        MainPanel main = panel.AddComponent<MainPanel>();
        // Set before Wire, which then leaves it alone.
        main.animtionTools = panel.AddComponent<AnimationTools>();
        Wire(main);
        main.giftBtn.AddComponent<Image>();
        Add<Text>("txtGift", main.giftBtn.transform);
        // AddComponent is not wired, so itemsPanel is made by hand.
        UIDailyPanel daily = main.dailyPanel.AddComponent<UIDailyPanel>();
        daily.itemsPanel = new GameObject("itemsPanel");
        daily.itemsPanel.transform.SetParent(daily.transform);
        // One item per prize table row, named by id, such as day1; reading
        // DailyPrizeManager.instance loads the table if nothing has yet.
        foreach (DailyPrizeItem item in DailyPrizeManager.instance.dailyPrizeList)
            Add<UIDailyItem>("day" + item.id, daily.itemsPanel.transform).btnTake.AddComponent<Button>();
        Hide(main.dailyPanel, main.newBieLevel);

        Add<UISelectGarage>("UISelectGarage");
        Add<UIADButton>("UIADButton");
        Add<AdCallback>("AdCallback");
    }

    static void BuildGarage()
    {
        BuildUIManager();
        GaragePanel garage = Add<GaragePanel>("GaragePanel");
        // Wire gave three bars, each with a barTrans child, and each bar gets ten cells.
        foreach (UIEnergyBar bar in garage.attrBars)
            for (int i = 0; i < 10; i++) Add<Image>("cell" + i, bar.barTrans);
    }

    static void BuildLevel()
    {
        BuildUIManager();
        HUD hud = Add<HUD>("HUD");
        hud.progressFlag.gameObject.AddComponent<Image>();
        // Wire puts AnimationTools only on fields of that type, so these panels get theirs here.
        foreach (Transform panel in new[] { hud.pausePanel, hud.gameOverPanel, hud.questTipGo.transform })
            panel.gameObject.AddComponent<AnimationTools>();
        // The pooled effect stays out of the scene as a Prefab.
        hud.spawnPool.prefabs.Add(Prefab("GoldEffect", typeof(Image)).transform);
        for (int i = 0; i < 3; i++) new GameObject("wind" + i).transform.SetParent(hud.windGo.transform);
        Hide(hud.pausePanel, hud.gameOverPanel, hud.settlement, hud.uiNewBiew, hud.effect, hud.countDown, hud.txtFloat);
        Hide(hud.questTipGo, hud.infoProgressGo, hud.windGo, hud.rateGO);
        Hide(hud.uiNewBiew.rightGO, hud.uiNewBiew.leftGO, hud.uiNewBiew.rightRound, hud.uiNewBiew.leftRound);

        UIAdapater adapter = new GameObject("UIAdapater").AddComponent<UIAdapater>();
        adapter.hud = hud;
        adapter.settlement = hud.settlement;
        new GameObject("LevelManager").AddComponent<LevelManager>();
        Add<SoundManger>("SoundManger");
        Add<BikeControlEx>("Bike");

        TreeSpawner trees = new GameObject("TreeSpawner").AddComponent<TreeSpawner>();
        trees.treePrefab = Prefab("Tree").transform;
        trees.stonePrefab = Prefab("Stone").transform;
        trees.housePrefab = Prefab("House").transform;
    }
}
