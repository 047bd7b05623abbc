/*
 * Plays level 3 from its lock through to the Map scene inside the test host. It registers stub
 * Loading and Map scenes, builds the four repair windows and the Level3 scene by hand, then drives
 * the lock, the rewarded ad, five car tools and each window's drag steps in turn. The window setup
 * callbacks wire child colliders, tool items and listeners. The scene callback fills the locals
 * ui, lockIcon, tools and targets, so the body can read them only after Build.Scene has run.
 * Host.Run advances game time between steps, and the test ends by checking the active scene, the
 * saved progress and the log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level3Tests : GameTest
{
    /// <summary>
    /// Tooltip prefab handed to every tool the windows and the scene build; it must be set before
    /// the window callbacks run.
    /// </summary>
    ToolTips m_tips;

    [Fact]
    public void CarIsRepairedAndTheMapLoads()
    {
        Host.AddScene("Loading", () => Build.Add<LoadingManager>("Loading"));
        Host.AddScene("Map", () => { });
        Build.Prefab<FingerTool>(Constants.GAME_ID + "/Prefab/FingerTool");
        m_tips = Build.Prefab<ToolTips>("Tips");
        Build.Window<ElectricBoxWindow>("ElectricBoxWindow", w =>
        {
            // Four box slots but only three electric items: the test later drops items 0..2 onto
            // slots 1..3, so slot 0 stays empty.
            for (int i = 0; i < 4; i++)
            {
                Build.Collider(w.box, i, 2).gameObject.AddComponent<Image>().enabled = false;
            }
            for (int i = 0; i < 3; i++)
            {
                // The index tells the items apart; tool child i carries index i.
                Build.Tool<ElectricItem>(w.tool, i, -2, m_tips).index = i;
            }
        });
        Build.Window<GlassWindow>("GlassWindow", w =>
        {
            // One sprite entry for each of the three glass slots built below, all left null.
            w.glass_Sp = new List<Sprite> { null, null, null };
            for (int i = 0; i < 3; i++)
            {
                Build.Collider(w.glass, i, 2).gameObject.AddComponent<Image>();
                Build.Tool<GlassItem>(w.tool, i, -2, m_tips).index = i;
            }
        });
        Build.Window<LightWindow>("LightWindow", w =>
        {
            w.light_.gameObject.AddComponent<BoxCollider2D>();
            w.centerCol = Build.Collider(w.transform, 0, 3).gameObject;
            w.centerCol.AddComponent<Image>();
            w.chip.gameObject.AddComponent<Image>();
            w.chipTool.gameObject.SetActive(false);
            for (int i = 0; i < 4; i++)
            {
                // Four child lights under light_, with only the first one active at the start.
                Build.Object("light", w.light_).SetActive(i == 0);
            }
            for (int i = 0; i < 3; i++)
            {
                Build.Tool<LightItem>(w.tool, i, -2, m_tips).index = i;
                // A second row of three items at y -3 under chipTool, typed Chip, each with its
                // own slot under chip; chipTool itself starts inactive.
                LightItem chip = Build.Tool<LightItem>(w.chipTool, i, -3, m_tips);
                chip.type = LightItem.LightType.Chip;
                chip.index = i;
                Build.Collider(w.chip, i, 2).gameObject.AddComponent<Image>();
            }
            // The debris tool's only target is the BoxCollider2D that Build.Collider put on
            // centerCol, and hovering over it calls SetLightOn; it starts hidden as debri4.
            CollisionTriggerTool debris = Build.Tool<CollisionTriggerTool>(w.transform, 0, 0, m_tips);
            debris.cols = new Collider2D[] { w.centerCol.GetComponent<BoxCollider2D>() };
            debris.onHover.AddListener(w.SetLightOn);
            w.debri4 = debris.gameObject;
            w.debri4.SetActive(false);
        });
        Build.Window<GasWindow>("GasWindow", w =>
        {
            w.bgCol.transform.localPosition = new Vector3(0, 2);
            w.oilCol.transform.localPosition = new Vector3(0, -2);
            // The can's UGUIDrag is disabled, and oil is created under the can, so the test drags
            // oil's parent, which is the can.
            CollisionTriggerTool can = Build.Tool<CollisionTriggerTool>(w.transform, 2, 0, m_tips);
            can.cols = new Collider2D[] { w.oilCol };
            can.onHover.AddListener(w.AddOil);
            can.GetComponent<UGUIDrag>().enabled = false;
            w.oil = Build.Add<Animator>("oil", can.transform);
        });

        CarUI ui = null;
        LockIcon lockIcon = null;
        BaseTool[] tools = new BaseTool[5];
        Transform[] targets = new Transform[5];
        Build.Scene("Level3", () =>
        {
            Transform canvas = Build.Canvas().transform;
            ui = Build.Filled<CarUI>("CarUI", canvas);
            ui.m_toolsTotalCount = 5;
            ui.bg = null;
            ui.toolsPlate = Build.Add<ToolsPlate>("ToolsPlate", canvas);
            CarManager car = ui.carManager = Build.Filled<CarManager>("Car", canvas);
            car.gameObject.AddComponent<Animator>();
            Build.Object("shine", car.car_electric.transform);
            Build.Object("shine", car.glassObj.transform);
            car.glass2.displayIndex = car.lampshadeRight.displayIndex = 1;
            car.lampshadeLeft.enabled = car.lampshadeLight.enabled = false;
            car.gameObject.SetActive(false);
            for (int i = 0; i < 5; i++)
            {
                // Index 1 is a plain CollisionTriggerTool and the rest are CarTools; their targets
                // are colliders on the car at x = i - 2 (-2..2) and y 4.
                CollisionTriggerTool tool = i == 1 ? Build.Tool<CollisionTriggerTool>(ui.toolsPlate.transform, i, -5, m_tips) : Build.Tool<CarTool>(ui.toolsPlate.transform, i, -5, m_tips);
                tool.toolName = "tool" + (i + 1);
                tool.cols = new Collider2D[] { Build.Collider(car.transform, i - 2, 4) };
                targets[i] = tool.cols[0].transform;
                if (tool is CarTool carTool)
                {
                    // Type mapping: i=0 gives 0, i=2 gives 1, i=3 gives 2, i=4 gives 3; i=1 never
                    // reaches this line.
                    carTool.type = (CarTool.CarType)System.Math.Max(0, i - 1);
                }
                tools[i] = tool;
            }
            // The jack has no class of its own: the scene wires its hover to finishing it.
            ((CollisionTriggerTool)tools[1]).onHover.AddListener(tools[1].finishTool);
            lockIcon = Build.Filled<LockIcon>("LockIcon", canvas);
            lockIcon.gameObject.AddComponent<Image>();
            lockIcon.type = LockType.Level;
            lockIcon.id = "level3";
            lockIcon.controller = ui;
        });
        Host.Step(0.1f);
        // Clicking the lock alone does not show the car even after 21 seconds; the car appears
        // only after the reward is delivered.
        Assert.True(Host.Click(lockIcon.imagebutton));
        Host.Run(21f);
        Assert.False(ui.carManager.gameObject.activeSelf);
        PluginManager.Instance.TestDeliverReward();
        Host.Run(21f);
        Assert.True(ui.carManager.gameObject.activeSelf);

        Drag(tools[0].transform, targets[0]);
        Host.Run(2f);
        ElectricBoxWindow box = ElectricBoxWindow._instance;
        for (int i = 0; i < 3; i++)
        {
            // Electric items 0..2 go to box slots 1..3.
            Drag(box.tool.GetChild(i), box.box.GetChild(i + 1));
        }
        Host.Run(2f);
        Assert.False(ui.carManager.car_electric.gameObject.activeSelf);

        Drag(tools[1].transform, targets[1]);
        Drag(tools[2].transform, targets[2]);
        // A first piece placed before the hint finger comes does not stop the window.
        Host.Run(0.6f);
        GlassWindow glass = GlassWindow._instance;
        Drag(glass.tool.GetChild(0), glass.glass.GetChild(0));
        Host.Run(2f);
        for (int i = 1; i < 3; i++)
        {
            Drag(glass.tool.GetChild(i), glass.glass.GetChild(i));
        }
        Host.Run(2f);
        Assert.True(ui.isToolFinished("tool3"));

        Drag(tools[3].transform, targets[3]);
        Host.Run(1.1f);
        LightWindow light = LightWindow._instance;
        Drag(light.tool.GetChild(0), light.light_);
        Host.Run(2f);
        for (int i = 1; i < 3; i++)
        {
            Drag(light.tool.GetChild(i), light.light_);
        }
        Host.Run(1.5f);
        Drag(light.debri4.transform, light.centerCol.transform);
        Host.Run(3.5f);
        for (int i = 0; i < 3; i++)
        {
            Drag(light.chipTool.GetChild(i), light.chip.GetChild(i));
        }
        Host.Run(2f);

        Drag(tools[4].transform, targets[4]);
        Host.Run(1.5f);
        GasWindow gas = Object.FindObjectOfType<GasWindow>();
        // A swipe on bgCol: press at its screen point, release 100 pixels to the left, one short
        // step after each event.
        Host.MouseDown(Screen(gas.bgCol.transform));
        Host.Step(0.1f);
        Host.MouseUp(Screen(gas.bgCol.transform) - new Vector2(100, 0));
        Host.Step(0.1f);
        // oil was added under the can tool, so its parent is the can.
        Drag(gas.oil.transform.parent, gas.oilCol.transform);
        Host.Run(10f);
        // The scene set glass2 and lampshadeRight to display index 1 and disabled lampshadeLight;
        // these asserts check that the finished steps changed all three.
        Assert.False(ui.carManager.glass1.gameObject.activeSelf);
        Assert.Equal(0, ui.carManager.glass2.displayIndex);
        Assert.Equal(0, ui.carManager.lampshadeRight.displayIndex);
        Assert.True(ui.carManager.lampshadeLight.enabled);
        Assert.Equal(5, ui.GetFinishTooCount);

        // After another 11 seconds the Map scene is active and the saved progress is 3.
        Host.Run(11f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(3, GameData.Instance.MaxAvailableId);
        Assert.DoesNotContain("Error", Log);
    }

    /// <summary>
    /// Converts a world position to screen pixels through the main camera, for raw mouse events.
    /// </summary>
    static Vector2 Screen(Transform t)
    {
        return Camera.main.WorldToScreenPoint(t.position);
    }

    /// <summary>
    /// Drags with no game time afterwards; callers add their own Host.Run.
    /// </summary>
    static void Drag(Transform item, Transform target)
    {
        Build.Drag(item, target);
    }
}
