/*
 * Plays the level 6 restaurant scene from its lock through to the Map. Setup builds the menu, red
 * wine and tableware windows, then the Level6 scene with a broom that targets five litter
 * colliders, four RestaurantTools, and a desk toggle on the second-tool panel. The body unlocks
 * the level with a delivered reward and sweeps each piece of litter. It then uses Open to pop each
 * window in turn and checks the role and wine animation states, the second music clip, the Map
 * scene and progress 6.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level6Tests : GameTest
{
    ToolTips m_tips;

    [Fact]
    public void DinnerIsLaidAndTheMapLoads()
    {
        Host.AddScene("Loading", () => Build.Add<LoadingManager>("Loading"));
        Host.AddScene("Map", () => { });
        Build.Prefab<FingerTool>(Constants.GAME_ID + "/Prefab/FingerTool");
        m_tips = Build.Prefab<ToolTips>("Tips");
        Build.Window<MenuWindow>("MenuWindow", w =>
        {
            for (int i = 0; i < 3; i++)
            {
                // Three hidden food images and three toggles with FoodItem indices 1..3.
                w.food.Add(Build.Add<Image>("food", w.transform));
                w.food[i].gameObject.SetActive(false);
                Build.Add<Toggle>("item", w.transform).gameObject.AddComponent<FoodItem>().index = i + 1;
            }
        });
        Build.Window<RedWineWindow>("RedWineWindow", w =>
        {
            // The corkscrew's Animator is disabled, so the test calls CorkScrew.End by hand.
            w.corkScrew.gameObject.AddComponent<Animator>().enabled = false;
            w.corkScrew.gameObject.AddComponent<CorkScrew>();
        });
        Build.Window<TableWareWindow>("TableWareWindow", w =>
        {
            w.tool.localScale = Vector3.one * 0.01f;
            // set and col match by index: piece i's begin-drag calls col[i] and its hover calls
            // set[i]. Slots sit at x -2.5..2.5 and all pieces start at the tool origin.
            UnityAction[] set = { w.SetSpoon1, w.SetSpoon2, w.SetSpoon3, w.SetSpoon4, w.SetPlate, w.SetPaper };
            UnityAction[] col = { w.SetSpoon1Col, w.SetSpoon2Col, w.SetSpoon3Col, w.SetSpoon4Col, w.SetPlateCol, w.SetPaperCol };
            for (int i = 0; i < 6; i++)
            {
                BoxCollider2D slot = Build.Collider(w.transform, i - 2.5f, 2);
                w.tableware.Add(slot.gameObject.AddComponent<Image>());
                CollisionTriggerTool piece = Build.Tool<CollisionTriggerTool>(w.tool, 0, 0, m_tips);
                piece.cols = new Collider2D[] { slot };
                piece.onBeginDrag.AddListener(col[i]);
                piece.onHover.AddListener(set[i]);
            }
        });

        RestaurantUI ui = null;
        LockIcon lockIcon = null;
        BroomTool broom = null;
        DeskItem desk = null;
        CollisionTriggerTool[] tools = new CollisionTriggerTool[5];
        Collider2D[] litter = new Collider2D[5];
        Build.Scene("Level6", () =>
        {
            Transform canvas = Build.Canvas().transform;
            ui = Build.Filled<RestaurantUI>("RestaurantUI", canvas);
            ui.m_toolsTotalCount = 5;
            ui.bg = null;
            // This clip is checked later as playing on the AudioManager.
            ui.bgMusic2 = new AudioClip();
            ui.food_sp = new List<Sprite> { new Sprite(), new Sprite(), new Sprite() };
            ui.ok.gameObject.SetActive(false);
            ui.foodGroup.SetActive(false);
            ui.tableware.SetActive(false);
            ui.toolsPlate = Build.Add<ToolsPlate>("ToolsPlate", canvas);
            ui.secondTool = Build.Add<SecondTools>("SecondTools", canvas);
            // The desk pick has index 2 and is the only toggle on the second-tool panel.
            desk = Build.Add<Toggle>("Desk", ui.secondTool.transform).gameObject.AddComponent<DeskItem>();
            desk.index = 2;
            for (int i = 0; i < 5; i++)
            {
                litter[i] = Build.Collider(ui.gameLayer, i - 2, 0);
                // Tool 0 is the broom, filled by Build.Fill, and its targets are all five litter
                // colliders at y 0. The others take RestaurantType i - 1 (0..3) and one target
                // each at y 3.
                CollisionTriggerTool tool = i == 0 ? broom = Build.Fill(Build.Tool<BroomTool>(ui.toolsPlate.transform, i - 2, -5, m_tips)) : Build.Tool<RestaurantTool>(ui.toolsPlate.transform, i - 2, -5, m_tips);
                tool.toolName = "tool" + (i + 1);
                tool.cols = i == 0 ? litter : new Collider2D[] { Build.Collider(ui.gameLayer, i - 2, 3) };
                if (tool is RestaurantTool restaurantTool)
                {
                    restaurantTool.type = (RestaurantTool.RestaurantType)(i - 1);
                }
                tools[i] = tool;
            }
            lockIcon = Build.Filled<LockIcon>("LockIcon", canvas);
            lockIcon.gameObject.AddComponent<Image>();
            lockIcon.type = LockType.Level;
            lockIcon.id = "level6";
            lockIcon.controller = ui;
        });
        Host.Step(0.1f);
        Assert.True(Host.Click(lockIcon.imagebutton));
        Host.Run(1f);
        // The role plays nothing before the reward and "Standby" after it.
        Assert.Null(ui.role.playedState);
        PluginManager.Instance.TestDeliverReward();
        Host.Run(8f);
        Assert.Equal("Standby", ui.role.playedState);

        foreach (Collider2D piece in litter)
        {
            // Each broom pass over a piece is expected to hide that piece.
            Drag(broom.transform, piece.transform);
            Host.Run(2f);
            Assert.False(piece.gameObject.activeSelf);
        }
        Assert.True(ui.isToolFinished("tool1"));

        Drag(tools[1].transform, tools[1].cols[0].transform);
        Host.Run(1f);
        // ok stays hidden until the desk toggle is picked.
        Assert.False(ui.ok.gameObject.activeSelf);
        Assert.True(Host.Click(desk.GetComponent<Toggle>()));
        Host.Run(1f);
        Assert.True(Host.Click(ui.ok));
        Host.Run(1f);
        Assert.NotNull(ui.desk.sprite);

        // Picks quicker than the dishes' pictures load still fill a slot each.
        MenuWindow menu = Open<MenuWindow>(tools[2]);
        // Picks 3, 1 and 2 land in the same frame, yet after 0.1 seconds all three food images are
        // shown. The sprite is pick - 1 in click order, so food1 shows food_sp[2] and food3 shows
        // food_sp[1].
        foreach (int pick in new[] { 3, 1, 2 })
        {
            Assert.True(Host.Click(menu.GetComponentsInChildren<Toggle>()[pick - 1]));
        }
        Host.Step(0.1f);
        Assert.All(menu.food, f => Assert.True(f.gameObject.activeSelf));
        Host.Run(2f);
        Assert.True(ui.foodGroup.activeSelf);
        Assert.Same(ui.food_sp[2], ui.food1.sprite);
        Assert.Same(ui.food_sp[1], ui.food3.sprite);

        RedWineWindow wine = Open<RedWineWindow>(tools[3]);
        // Seven turns: a second click during a turn must fail, and each turn needs End plus 1.2
        // seconds.
        for (int i = 0; i < 7; i++)
        {
            Assert.True(Host.Click(wine.corkScrew));
            Assert.False(Host.Click(wine.corkScrew));
            // The corkscrew animation's last frame calls End as an animation event.
            wine.corkScrew.GetComponent<CorkScrew>().End();
            Host.Run(1.2f);
        }
        Host.Run(3f);
        Assert.Equal("red_wine", ui.wine.playedState);

        TableWareWindow ware = Open<TableWareWindow>(tools[4]);
        Host.Run(1f);
        for (int i = 0; i < 6; i++)
        {
            // Each piece dropped on slot i enables that slot's image.
            Drag(ware.tool.GetChild(i), ware.tableware[i].transform);
            Assert.True(ware.tableware[i].enabled);
        }
        Host.Run(2f);
        Assert.True(ui.tableware.activeSelf);
        Assert.Equal(5, ui.GetFinishTooCount);

        // Four seconds later the role plays "Kayla" and an AudioSource plays bgMusic2.
        Host.Run(4f);
        Assert.Equal("Kayla", ui.role.playedState);
        Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.clip == ui.bgMusic2 && s.isPlaying);
        Host.Run(30f);
        Assert.Equal("red_accomplish", ui.wine.playedState);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(6, GameData.Instance.MaxAvailableId);
        Assert.DoesNotContain("Error", Log);
    }

    /// <summary>
    /// No game time passes here; callers run the host themselves.
    /// </summary>
    static void Drag(Transform item, Transform target)
    {
        Build.Drag(item, target);
    }

    /// <summary>
    /// Drags the tool onto its first target, runs one second, then finds the popped window of type
    /// T.
    /// </summary>
    static T Open<T>(CollisionTriggerTool tool) where T : PopWindow
    {
        Drag(tool.transform, tool.cols[0].transform);
        Host.Run(1f);
        return Object.FindObjectOfType<T>();
    }
}
