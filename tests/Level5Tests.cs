using System.Collections.Generic;
using Bones2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level5Tests : GameTest
{
    ToolTips m_tips;

    [Fact]
    public void CinemaIsReadiedAndTheMapLoads()
    {
        Host.AddScene("Loading", () => Build.Add<LoadingManager>("Loading"));
        Host.AddScene("Map", () => { });
        Build.Prefab<FingerTool>(Constants.GAME_ID + "/Prefab/FingerTool");
        m_tips = Build.Prefab<ToolTips>("Tips");
        Build.Window<RemoteControlWindow>("RemoteControlWindow", w =>
        {
            // Both buttons start hidden, and the test clicks them only after switchBtn.
            w.plugBtn.gameObject.SetActive(false);
            w.subtractBtn.gameObject.SetActive(false);
        });
        Build.Window<PopcornWindow>("PopcornWindow", w =>
        {
            // The bowl tool at (-2, -2) targets a collider on popAnim at (1, 2), and hovering
            // opens the machine; Col moves the transform it is given.
            Tool<CollisionTriggerTool>(w.corn_bowl, -2, -2, Col(w.popAnim.transform, 1, 2)).onHover.AddListener(w.OpenMachine);
            Build.Object("corn", w.corn_bowl).SetActive(false);
            // The shovel's target is shovel_col, placed at (-1, 2) and then hidden.
            Tool<CollisionTriggerTool>(w.shovel, 2, -2, Col(w.shovel_col.transform, -1, 2)).onHover.AddListener(w.ScoopPopCorn);
            w.shovel_col.SetActive(false);
            w.shovel.gameObject.AddComponent<Animator>().enabled = false;
            // Four hidden corn pieces on the shovel and four hidden boxes; the test checks that
            // boxes 0..2 turn active one per scoop.
            for (int i = 0; i < 4; i++)
            {
                Build.Object("corn", w.shovel).SetActive(false);
                Build.Object("box", w.corn_box).SetActive(false);
            }
        });
        Build.Window<CandyWindow>("CandyWindow", w =>
        {
            // A single slot at (0, 2); the three coins are separate objects at x -1, 0 and 1, y
            // -2, and all of them target this slot.
            BoxCollider2D slot = Col(w.col, 0, 2);
            for (int i = 0; i < 3; i++)
            {
                w.coinPos.Add(Tool<CoinDrag>(Build.Object("coin", w.transform).transform, i - 1, -2, slot).transform);
            }
            w.coin1 = w.coinPos[0].GetComponent<UGUIDrag>();
            w.coin2 = w.coinPos[1].GetComponent<UGUIDrag>();
            w.coin3 = w.coinPos[2].GetComponent<UGUIDrag>();
            // Nine null entries in the candy colour list.
            w.candy_color = new List<Sprite>(new Sprite[9]);
            w.candy_drop.AddComponent<Image>();
            w.candy_drop.SetActive(false);
            w.candy.gameObject.SetActive(false);
        });

        CinemaUI ui = null;
        LockIcon lockIcon = null;
        CinemaTool[] tools = new CinemaTool[5];
        // Six targets for five tools, because the last tool gets two targets (girl and boy
        // glasses).
        Transform[] targets = new Transform[6];
        Build.Scene("Level5", () =>
        {
            Transform canvas = Build.Canvas().transform;
            ui = Build.Filled<CinemaUI>("CinemaUI", canvas);
            ui.m_toolsTotalCount = 5;
            ui.path = "ELVOTEC4008/Bg/lv5_bg.png";
            ui.toolsPlate = Build.Add<ToolsPlate>("ToolsPlate", canvas);
            ui.toolsPlate.transform.localPosition = new Vector3(0, -8);
            ui.toolsPlate.popPosition = new Vector3(0, -5);
            ui.openGirl = Girl(canvas);
            ui.endGril = Girl(canvas);
            ui.girlhalf = Girl(canvas);
            ui.girlhalf.gameObject.SetActive(false);
            ui.boyHalf.gameObject.SetActive(false);
            ui.endGril.gameObject.SetActive(false);
            ui.endboy.gameObject.SetActive(false);
            ui.mask.gameObject.SetActive(false);
            ui.popCorn.SetActive(false);
            // The drink starts on display index 1; after tool 3 the test expects 0.
            ui.drink.displayIndex = 1;
            ui.girl_glass.enabled = ui.boy_glass.enabled = false;
            for (int i = 0; i < 6; i++)
            {
                // Targets sit at x -2..3 along y 4.
                targets[i] = Col(Build.Object("col", canvas).transform, i - 2, 4).transform;
            }
            targets[4].name = "girlglass";
            targets[5].name = "boyglass";
            for (int i = 0; i < 5; i++)
            {
                // Tool i sits at x i - 2 on the plate, aims at targets[i], and takes CinemaType i.
                tools[i] = Tool<CinemaTool>(Build.Object("tool" + (i + 1), ui.toolsPlate.transform).transform, i - 2, 0, targets[i].GetComponent<Collider2D>());
                tools[i].toolName = "tool" + (i + 1);
                tools[i].type = (CinemaTool.CinemaType)i;
                Build.Add<Image>("icon", tools[i].transform);
            }
            // The fifth tool replaces its single target with both glasses targets.
            tools[4].cols = new Collider2D[] { targets[4].GetComponent<Collider2D>(), targets[5].GetComponent<Collider2D>() };
            lockIcon = Build.Filled<LockIcon>("LockIcon", canvas);
            lockIcon.gameObject.AddComponent<Image>();
            lockIcon.type = LockType.Level;
            lockIcon.id = "level5";
            lockIcon.controller = ui;
        });
        Host.Step(0.1f);
        Assert.True(Host.Click(lockIcon.imagebutton));
        Host.Run(2f);
        Assert.False(ui.text.gameObject.activeSelf);
        PluginManager.Instance.TestDeliverReward();
        Host.Run(15f);
        Assert.True(ui.girlhalf.gameObject.activeSelf);
        // The second tool's icon is grey before the remote step and white after it.
        Assert.Equal(Color.gray, tools[1].transform.GetChild(0).GetComponent<Image>().color);

        Drag(tools[0].transform, targets[0]);
        RemoteControlWindow remote = Object.FindObjectOfType<RemoteControlWindow>();
        Assert.True(Host.Click(remote.switchBtn));
        // Six presses in this order leave the slider at 0.48.
        foreach (Button press in new[] { remote.plugBtn, remote.plugBtn, remote.subtractBtn, remote.subtractBtn, remote.plugBtn, remote.subtractBtn })
        {
            Assert.True(Host.Click(press));
        }
        Assert.Equal(0.48f, remote.slider.value);
        Host.Run(2f);
        Assert.Equal(Color.white, tools[1].transform.GetChild(0).GetComponent<Image>().color);

        Drag(tools[1].transform, targets[1]);
        PopcornWindow popcorn = Object.FindObjectOfType<PopcornWindow>();
        // The bowl is dropped on the machine, then three scoops follow, each given 5 seconds.
        Drag(popcorn.corn_bowl, popcorn.popAnim.transform);
        Host.Run(10f);
        for (int i = 0; i < 3; i++)
        {
            Drag(popcorn.shovel, popcorn.shovel_col.transform);
            Host.Run(5f);
            Assert.True(popcorn.corn_box.GetChild(i).gameObject.activeSelf);
        }
        Host.Run(2f);
        Assert.True(ui.popCorn.activeSelf);

        Drag(tools[2].transform, targets[2]);
        Assert.Equal(0, ui.drink.displayIndex);

        Drag(tools[3].transform, targets[3]);
        CandyWindow candy = CandyWindow._instance;
        // Each coin goes into the slot with 3.5 extra seconds after the drag.
        foreach (UGUIDrag coin in new[] { candy.coin1, candy.coin2, candy.coin3 })
        {
            Drag(coin.transform, candy.col);
            Host.Run(3.5f);
        }
        Host.Run(2f);

        // The same glasses tool is dragged onto the girl target and then the boy target.
        Drag(tools[4].transform, targets[4]);
        Drag(tools[4].transform, targets[5]);
        Assert.True(ui.girl_glass.enabled && ui.boy_glass.enabled);
        Assert.Equal(5, ui.GetFinishTooCount);

        // The mask is shown after 4 seconds and gone 5 seconds later, when the end girl shows; the
        // Map loads within 25 more seconds.
        Host.Run(4f);
        Assert.True(ui.mask.gameObject.activeSelf);
        Host.Run(5f);
        Assert.False(ui.mask.gameObject.activeSelf);
        Assert.True(ui.endGril.gameObject.activeSelf);
        Host.Run(25f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(5, GameData.Instance.MaxAvailableId);
        Assert.DoesNotContain("Error", Log);
    }

    /// <summary>
    /// Each drag already advances 1.5 seconds of play.
    /// </summary>
    static void Drag(Transform item, Transform target)
    {
        Build.Drag(item, target);
        Host.Run(1.5f);
    }

    /// <summary>
    /// Moves the given transform to (x, y) and adds a BoxCollider2D to that same object.
    /// </summary>
    static BoxCollider2D Col(Transform at, float x, float y)
    {
        at.localPosition = new Vector3(x, y);
        return at.gameObject.AddComponent<BoxCollider2D>();
    }

    static Level4MakeUp Girl(Transform canvas)
    {
        Level4MakeUp girl = Build.Filled<Level4MakeUp>("girl", canvas);
        girl.gameObject.AddComponent<Armature>();
        girl.gameObject.AddComponent<Animator>();
        girl.hsv = new Material();
        return girl;
    }

    /// <summary>
    /// Turns the transform into a drag tool at (x, y) with an Image, a UGUIDrag, the tips prefab
    /// and the given targets.
    /// </summary>
    T Tool<T>(Transform at, float x, float y, params Collider2D[] cols) where T : CollisionTriggerTool
    {
        at.localPosition = new Vector3(x, y);
        at.gameObject.AddComponent<Image>();
        at.gameObject.AddComponent<UGUIDrag>();
        T tool = at.gameObject.AddComponent<T>();
        tool.toolTipsPrefab = m_tips;
        tool.cols = cols;
        return tool;
    }
}
