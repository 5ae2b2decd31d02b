/*
 * Builds every scene in code and registers each builder under its scene name in Engine.scenes.
 * Register must run before a scene loads by name, as Program.Main does before loading "Menu". Add,
 * Label and AddButton make objects, and the Build methods wire the menu, the loader and a playable
 * level into MenuController, TowerMenuController, EnemySpawner and Tutorial through their public
 * fields. Levels differ only in the tutorial flag and the wave sizes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dordevel;
using Dordevel.Purchasing;

/// <summary>
/// The host's part: the scenes that the Unity editor would hold, built in code.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Each entry is a delegate, so nothing is built until the scene is loaded; the tutorial
        // gets no waves, Level1 sends 3 then 5 enemies, and Level2 sends 5, 8 and 12.
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["GameLoader"] = BuildLoader;
        Engine.scenes["Tutorial"] = () => BuildLevel(true, new int[0]);
        Engine.scenes["Level1"] = () => BuildLevel(false, new[] { 3, 5 });
        Engine.scenes["Level2"] = () => BuildLevel(false, new[] { 5, 8, 12 });
    }

    /// <summary>
    /// Makes a named GameObject, optionally parents it under the given component's object, and
    /// returns the new component of type T.
    /// </summary>
    static T Add<T>(string name, Component parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// With a key, a LocalizeText holding that key is added; without one the caller sets the text
    /// itself.
    /// </summary>
    static Text Label(string name, Component parent, string key = null)
    {
        var text = Add<Text>(name, parent);
        if (key != null)
            text.gameObject.AddComponent<LocalizeText>().text = key;
        return text;
    }

    /// <summary>
    /// Each button gets an Image and a TouchButton beside the Button, and the given action is added
    /// as a click listener.
    /// </summary>
    static Button AddButton(string name, Component parent, Action onClick)
    {
        var button = Add<Button>(name, parent);
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<TouchButton>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static void BuildMenu()
    {
        var menu = Add<MenuController>("Menu");
        var title = Add<Canvas>("Title");
        var levels = Add<Canvas>("Levels");
        menu.screens = new[] { title.gameObject, levels.gameObject };
        // The Play button switches the menu to screen 1, the level list.
        Label("Text", AddButton("Play", title, () => menu.Show(1)), "PLAY");
        for (int i = 0; i < 3; i++)
        {
            // The copy gives each lambda its own value; capturing i itself would hand every button
            // the loop's final value, 3.
            int level = i;
            // The buttons are named Level0 to Level2, the names Program.Press looks up; the
            // default level 1 presses Level1, which calls Play(1).
            Label("Text", AddButton("Level" + i, levels, () => menu.Play(level))).text = "" + i;
        }
    }

    static void BuildLoader()
    {
        var bar = Add<Image>("LoadingBar");
        bar.fillAmount = 0;
        Add<SceneLoading>("Loader").loadingBar = bar;
    }

    static void BuildLevel(bool tutorial, int[] waves)
    {
        var cam = Add<Camera>("Camera");
        // Places the camera above the field's middle: x runs from 0 to 12 and z from 0 to 4, so
        // the centre is (6, 2).
        cam.transform.position = new Vector3(6, 20, 2);
        var move = cam.gameObject.AddComponent<MoveCamera>();
        move.cam = cam;
        move.target = cam.transform;
        cam.gameObject.AddComponent<PinchZoom>().cam = cam;
        var canvas = Add<Canvas>("Canvas");
        Add<GameController>("GameController").isTutorial = tutorial;
        Add<Purchaser>("Purchaser");
        Add<DordevelAds>("DordevelAds");

        var ui = Add<UIController>("UI", canvas);
        ui.silverText = Label("Silver", ui);
        ui.healthText = Label("Health", ui);
        ui.crystalsText = Label("Crystals", ui);
        var top = Add<TopPanel>("TopPanel", canvas);
        top.coins = Label("Coins", top);
        top.crystals = Label("Crystals", top);
        top.energy = Label("Energy", top);

        var menus = Add<TowerMenuController>("TowerMenu", canvas);
        menus.cam = cam;
        menus.canvas = canvas;
        var build = menus.buildMenu = Add<BuildMenuFollower>("BuildMenu", menus);
        build.prices = new Text[2];
        for (int i = 0; i < 2; i++)
        {
            int type = i;
            // The enum's name is part of the button name, giving BuildArrow and BuildCannon, and
            // type is copied for the lambda just as level is in BuildMenu.
            build.prices[i] = Label("Price", AddButton("Build" + (Constants.TowerType)i, build, () => build.Build(type)));
        }
        build.gameObject.SetActive(false);
        var update = menus.updateMenu = Add<UpdateMenuFollower>("UpdateMenu", menus);
        update.upgradeButton = AddButton("Upgrade", update, update.Upgrade);
        // Child 1 shows when the upgrade can't be bought in game, child 2 holds the price.
        Add<Image>("Icon", update.upgradeButton).sprite = ResourceLoader.Get(ResourceLoader.Icon.Silver);
        Label("Lock", update.upgradeButton).text = "MAX";
        update.upgradePrice = Label("Price", update.upgradeButton);
        update.sellButton = AddButton("Sell", update, update.Sell);
        update.sellPrice = Label("Price", update.sellButton);
        update.gameObject.SetActive(false);

        // Field cubes in rows z = 0 and z = 4 beside the road along z = 2, from x = 0 to x = 12.
        var route = Add<RouteGizmos>("Route");
        // Adds four waypoints, at x = 0, 4, 8 and 12, as children of the route.
        for (int x = 0; x <= 12; x += 4)
        {
            var point = new GameObject("Point").transform;
            point.SetParent(route.transform);
            point.position = new Vector3(x, 0, 2);
        }
        for (int x = 0; x <= 12; x++)
        {
            // z takes the values 0 and 4 only, since the next step, 8, fails z < 5.
            for (int z = 0; z < 5; z += 4)
            {
                var cube = Add<CubeController>("Cube");
                // Field cubes and tower places go on layer 9; road cubes keep the default layer.
                cube.gameObject.layer = 9;
                cube.transform.position = new Vector3(x, 0, z);
            }
            Add<CubeController>("Road").transform.position = new Vector3(x, 0, 2);
        }
        // Places sit at y = 1, one unit above the field cubes, and the first one is kept for the
        // tutorial or for auto-building.
        var first = AddPlace("PlaceA", new Vector3(4, 1, 0));
        AddPlace("PlaceB", new Vector3(8, 1, 4));
        AddPlace("PlaceLocked", new Vector3(10, 1, 0)).isLocked = true;
        Add<WaterController>("Water").transform.position = new Vector3(6, -1, 6);

        var spawner = Add<EnemySpawner>("Spawner");
        // There is a single route, so every enemy takes it.
        spawner.routes = new[] { route.transform };
        spawner.enemyPrefab = Resources.Load("Enemies/Bot") as GameObject;
        spawner.waves = waves;
        spawner.interval = 2f;

        if (tutorial)
        {
            var tutor = Add<Tutorial>("Tutorial", canvas);
            tutor.label = Label("Label", tutor);
            tutor.enemyPrefab = spawner.enemyPrefab;
            tutor.spawner = spawner;
            tutor.cam = cam;
            tutor.canvas = canvas;
            tutor.arrow = Add<ArrowTowerLabel>("Arrow", canvas);
            tutor.arrow.gameObject.SetActive(false);
            tutor.tower = first;
        }
        else
        {
            // Outside the tutorial the first place builds a cannon by itself.
            first.autoBuild = true;
            first.autoBuildTower = Constants.TowerType.Cannon;
        }
    }

    /// <summary>
    /// Makes a tower place on layer 9 with two empty child objects, one for its unlocked and one
    /// for its locked look.
    /// </summary>
    static TowerPlace AddPlace(string name, Vector3 position)
    {
        var place = Add<TowerPlace>(name);
        place.gameObject.layer = 9;
        place.transform.position = position;
        place.unlockedStaff = new GameObject("Unlocked");
        place.lockedStaff = new GameObject("Locked");
        place.unlockedStaff.transform.SetParent(place.transform);
        place.lockedStaff.transform.SetParent(place.transform);
        return place;
    }
}
