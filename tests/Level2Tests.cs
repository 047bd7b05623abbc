/*
 * Plays the boy-dress level from a locked start to Map. Clicking the LockIcon and delivering a
 * rewarded ad unlocks it, shows the back button and brings the tools to full scale. Tools 1, 2 and
 * 5 finish on hover, tool 3 leads to lace swipes, and tool 4 to the flower window, whose six
 * flowers are dragged to its centre; the path string then shows Loading before Map, and level 2 is
 * saved.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level2Tests : GameTest
{
    /// <summary>
    /// Read by Tool, so tools built inside the window and scene builders get the tips prefab; set
    /// at the start of the test.
    /// </summary>
    static ToolTips s_tips;

    /// <summary>
    /// A drag tool whose hover on target calls hover, as the level's scene wires it.
    /// </summary>
    static CollisionTriggerTool Tool(string name, Transform parent, Collider2D target, UnityAction hover)
    {
        CollisionTriggerTool tool = Build.Add<CollisionTriggerTool>(name, parent);
        tool.gameObject.AddComponent<UGUIDrag>();
        tool.toolName = name;
        tool.toolTipsPrefab = s_tips;
        tool.sendHoverOnce = true;
        tool.cols = new[] { target };
        if (hover != null)
        {
            tool.onHover.AddListener(hover);
        }
        return tool;
    }

    static void DragTo(Component item, Component target)
    {
        Build.Drag(item, target, 2);
    }

    static void Swipe(Vector2 from, Vector2 to)
    {
        Host.MouseDown(from);
        // Press and release 0.1 s apart with no move between, so the release point alone sets the
        // swipe.
        Host.Step(0.1f);
        Host.MouseUp(to);
        Host.Step(0.1f);
    }

    [Fact]
    public void UnlockedLevelPlayedThroughItsToolsAndWindowsOpensMapWithLevel2Saved()
    {
        s_tips = Build.Prefab<ToolTips>("tips");
        Build.Prefab<FingerTool>(Constants.GAME_ID + "/Prefab/FingerTool");
        Build.Window<ShoesWindow>("ShoesWindow");
        Build.Window<FlowerWindow>("FlowerWindow", w =>
        {
            BoxCollider2D center = w.center.gameObject.AddComponent<BoxCollider2D>();
            for (int i = 0; i < 6; i++)
            {
                // Each of the six flowers calls the window's SetNum on reaching the centre
                // collider.
                Tool("flower" + i, w.tool, center, w.SetNum);
            }
        });
        string path = "";
        Host.AddScene("Loading", () => { path += "Loading,"; Build.Add<LoadingManager>("Loading"); });
        Host.AddScene("Map", () => path += "Map");
        BoyDressUI ui = null;
        LockIcon icon = null;
        CollisionTriggerTool[] tools = new CollisionTriggerTool[5];
        Build.Scene(GameConfigs.LEVEL2_SCENE, () =>
        {
            Transform canvas = Build.Canvas().transform;
            ui = Build.Filled<BoyDressUI>("BoyDressUI", canvas);
            ui.bg = null;
            ui.m_toolsTotalCount = 5;
            ui.toolsPlate = Build.Add<ToolsPlate>("plate", canvas);
            for (int i = 0; i < 5; i++)
            {
                // k copies the loop index, since a for loop shares one variable and each lambda
                // must call its own tool.
                int k = i;
                BoxCollider2D target = Build.Add<BoxCollider2D>("target" + i, canvas);
                target.transform.position = new Vector3(i - 2, 4, 0);
                // Tools 3 and 4 open their windows through BoyDressUI; the scene finishes the others.
                tools[i] = Tool("tool" + (i + 1), ui.toolsPlate.transform, target, i == 2 || i == 3 ? (UnityAction)null : () => tools[k].finishTool());
                // Tools start at zero scale; the unlock later brings them to full scale, checked
                // on tool5.
                tools[i].transform.localScale = Vector3.zero;
            }
            icon = Build.Filled<LockIcon>("lock", canvas);
            icon.gameObject.AddComponent<Image>();
            icon.type = LockType.Level;
            icon.id = "level2";
            icon.controller = ui;
        });
        Host.Run(1f);
        // Clicking the lock hides the back button until the reward comes in.
        Assert.True(Host.Click(icon.GetComponentInChildren<Button>()));
        Host.Run(1f);
        Assert.False(ui.backMap.gameObject.activeSelf);

        PluginManager.Instance.TestDeliverReward();
        Host.Run(2.5f);
        Assert.True(ui.backMap.gameObject.activeSelf);
        Assert.Equal(Vector3.one, tools[4].transform.localScale);
        // Index 2 is tool3, whose lace swipes follow; index 3, tool4, is held back for the flower
        // window.
        foreach (int i in new[] { 0, 1, 4, 2 })
        {
            DragTo(tools[i], tools[i].cols[0]);
        }
        Host.Run(1.2f);
        // Between the two swipes across the laces, a press beside them is no swipe.
        Swipe(new Vector2(360, 640), new Vector2(160, 640));
        Swipe(new Vector2(360, 100), new Vector2(350, 100));
        Host.Run(2f);
        Assert.False(ui.isToolFinished("tool3"));
        Swipe(new Vector2(360, 640), new Vector2(160, 640));
        Host.Run(2f);
        Assert.True(ui.isToolFinished("tool3"));

        DragTo(tools[3], tools[3].cols[0]);
        // 3.5 s lets the flower window open before its flowers are dragged.
        Host.Run(3.5f);
        FlowerWindow flowers = Object.FindObjectOfType<FlowerWindow>();
        foreach (Transform flower in flowers.tool)
        {
            DragTo(flower, flowers.center);
        }
        Host.Run(10f);
        // Loading was built once, then Map, in that order.
        Assert.Equal("Loading,Map", path);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameData.Instance.MaxAvailableId);
    }
}
