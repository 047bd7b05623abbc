/*
 * Plays the level 4 make-up scene from its lock through the Loading scene to the Map. Setup builds
 * the tooltips and finger prefabs, a BackWindow, and an EyeWindow whose four tab buttons are bound
 * to its select methods and each own a group of EyeItem toggles. It then builds the Level4 scene
 * with two girls, disabled hit spots, a tool plate and a dress panel. The Tool and Paint helpers
 * parent new tools under m_plate, which the scene callback switches from the tools plate to the
 * DressPanel partway through, so only the dress tool lands on the panel. The body then runs
 * curler, puff, eyes, mouth, necklace and dress in order, and checks the saved picks and the final
 * progress.
 */
using Bones2D;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level4Tests : GameTest
{
    /// <summary>
    /// One host frame, stepped after each click and mouse event.
    /// </summary>
    const float Frame = Host.FrameSeconds;
    ToolTips m_tips;
    /// <summary>
    /// Parent for tools made by Tool; the scene callback reassigns it, so the build order decides
    /// which panel each tool sits on.
    /// </summary>
    Transform m_plate;

    [Fact]
    public void MakeUpIsPlayedToTheMapThroughLoading()
    {
        m_tips = Build.Prefab<ToolTips>("ToolTips");
        Build.Prefab<FingerTool>(Constants.GAME_ID + "/Prefab/FingerTool");
        Build.Window<BackWindow>("BackWindow");
        Build.Window<EyeWindow>("EyeWindow", w =>
        {
            // tabs[i], tab button i and group i share an index, and group i holds an item with
            // index i; the body picks tabs 1..3, which are later asserted as eyeLash 1, eyeLine 2
            // and blusher 3.
            UnityAction[] tabs = { w.SelectEyeShadow, w.SelectEyeLash, w.SelectEyeLine, w.SelectBlusher };
            for (int i = 0; i < 4; i++)
            {
                Item<EyeItem>(Build.Object("group" + i, w.content).transform, i);
                Build.Add<Button>("tab" + i, w.transform).onClick.AddListener(tabs[i]);
            }
        });
        bool loading = false;
        // UnityEngine.Object converts to bool as true while the object exists, so the flag turns
        // true once the Loading scene builds its LoadingManager.
        Host.AddScene("Loading", () => loading = Build.Add<LoadingManager>("Loading"));
        Host.AddScene("Map", () => { });
        MakeUpUI ui = null;
        LockIcon lockIcon = null;
        Collider2D hair = null, face = null, eye = null, mouth = null, neck = null, body = null;
        Build.Scene("Level4", () =>
        {
            Transform canvas = Build.Canvas().transform;
            Build.Add<ScreenShoot>("ScreenShoot", canvas);
            ui = Build.Filled<MakeUpUI>("MakeUpUI", canvas);
            ui.m_toolsTotalCount = 5;
            // role sits at x 0 and role_standby at x -3, both at y 1.
            ui.role = Girl("role", canvas, 0);
            ui.role_standby = Girl("standby", canvas, -3);
            // Spots on the role: hair at y 3, face 0, eye 1, mouth -1, neck -2.5; body is on the
            // standby girl at y 0.
            hair = Spot("hair", ui.role, 3, 1);
            face = Spot("face", ui.role, 0, 3);
            face.gameObject.AddComponent<SpriteRenderer>();
            eye = Spot("eye", ui.role, 1, 1);
            mouth = Spot("mouth", ui.role, -1, 1);
            neck = Spot("neck", ui.role, -2.5f, 1);
            body = Spot("body", ui.role_standby, 0, 2);
            ui.toolsPlate = Build.Add<ToolsPlate>("ToolsPlate", canvas);
            ui.toolsPlate.popPosition = new Vector3(0, -4, 0);
            m_plate = ui.toolsPlate.transform;
            // The plate starts at y -6 with a pop position of y -4.
            m_plate.localPosition = new Vector3(0, -6, 0);
            Tool<HairCurlerTool>("tool1", hair);
            // Three rubs are needed; the test drags the puff in 10 steps.
            Tool<PuffTool>("tool2", face).rubCount = 3;
            Paint("tool3", eye, FacePaintTool.FaceType.Eye);
            Paint("tool4", mouth, FacePaintTool.FaceType.Mouth);
            Paint("tool5", neck, FacePaintTool.FaceType.Necklace);
            // Hair colouring uses the same hair spot as the curler and starts hidden.
            ui.tool6 = Paint("tool6", hair, FacePaintTool.FaceType.HairColoring);
            ui.tool6.gameObject.SetActive(false);
            ui.secondTool = Build.Add<SecondTools>("SecondTools", canvas);
            // HairItem index 3 and MouthItem index 5 are later asserted as hairColorIndex and
            // lipColorIndex.
            Item<HairItem>(Build.Object("HairColor", ui.secondTool.transform).transform, 3);
            Item<MouthItem>(Build.Object("Mouth", ui.secondTool.transform).transform, 5);
            foreach (Button b in new[] { ui.Ok1, ui.Ok2, ui.next })
            {
                b.gameObject.SetActive(false);
            }
            // From here on Tool builds under DressPanel, which is hidden after the dress tool is
            // made.
            m_plate = Build.Object("DressPanel", canvas).transform;
            CollisionTriggerTool dress = Tool<CollisionTriggerTool>("dress", body);
            dress.onHover.AddListener(ui.DressGirl);
            ui.dress = dress.gameObject;
            m_plate.gameObject.SetActive(false);
            lockIcon = Build.Filled<LockIcon>("LockIcon", canvas);
            lockIcon.gameObject.AddComponent<Image>();
            lockIcon.type = LockType.Level;
            lockIcon.id = "level4";
            lockIcon.controller = ui;
        });
        Host.Step(Frame);
        // Capture starts now; the dress step later shows a screen-wide girl_bg sprite.
        ScreenShoot._instance.StartCapture();

        // The level starts behind its lock: the rewarded ad the lock asks for is delivered by the test.
        Assert.True(Host.Click(lockIcon.GetComponentInChildren<Button>()));
        Host.Run(1);
        // Clicking the lock alone leaves the lock image shown; the reward is delivered next.
        Assert.True(lockIcon.lockImage.activeSelf);
        PluginManager.Instance.TestDeliverReward();
        Host.Run(8.5f);
        Level4MakeUp role = ui.role;

        // Curler: four curls, then tool6 colours the hair and Ok1 ends the step.
        for (int i = 0; i < 4; i++)
        {
            // Four curl drags, each followed by 2.6 seconds of play, leave the hair slot on
            // display index 1.
            Drag(ui.getTool("tool1"), hair, 2.6f);
        }
        Assert.Equal(1, role.hairSlot.displayIndex);
        // A curl shown after the fourth brings back the curl sprite over the slot's first look.
        role.SetHairCurly(2);
        Assert.True(role.hair.enabled);
        Assert.Equal(0, role.hairSlot.displayIndex);
        Drag(ui.tool6, hair, 2);
        Click(ui.secondTool.GetComponentInChildren<Toggle>());
        Click(ui.Ok1);
        Host.Run(1);

        // After ten drag steps over the face, the face sprite's alpha is checked at 0.
        Drag(ui.getTool("tool2"), face, 1, 10);
        Assert.Equal(0f, face.GetComponent<SpriteRenderer>().color.a);

        // Eyes: a stroke, cleared through the confirmation, a new stroke and three picks; closing copies them.
        Drag(ui.getTool("tool3"), eye, 2.5f);
        EyeWindow eyes = EyeWindow.Instance;
        // One stroke is drawn, then deleted through the BackWindow confirmation, which empties the
        // canvas.
        Stroke();
        Assert.Single(eyes.paintCanvas.strokes);
        Click(eyes.delete);
        Click(Object.FindObjectOfType<BackWindow>().yes);
        Assert.Empty(eyes.paintCanvas.strokes);
        Host.Run(1);
        Stroke();
        // Tab 0 keeps its default; tabs 1..3 are opened and the toggle in each matching group is
        // clicked.
        for (int tab = 1; tab < 4; tab++)
        {
            Click(eyes.transform.Find("tab" + tab).GetComponent<Button>());
            Click(eyes.content.GetChild(tab).GetComponentInChildren<Toggle>());
        }
        // The render texture is saved before closing so the test can check that the girl's eye
        // shadow takes that same texture.
        Texture painted = eyes.paintCanvas.renderTexture;
        Click(eyes.closeBtn);
        Host.Run(1);
        Assert.Same(painted, role.eyeShadowLeft.texture);

        Drag(ui.getTool("tool4"), mouth, 2);
        Click(ui.secondTool.GetComponentInChildren<Toggle>());
        Click(ui.Ok2);
        Host.Run(1);

        Drag(ui.getTool("tool5"), neck, 3);
        Assert.True(role.necklace.enabled);

        // Next: the dress step over the level-1 screenshot, the dress onto the standby girl, the ending.
        Click(ui.next);
        Host.Run(1.2f);
        Assert.Equal(Screen.width, ui.girl_bg.sprite.rect.width);
        // Zero run time: the standby girl's dress and copied looks are checked right after the
        // drop.
        Drag(ui.dress.transform, body, 0);
        Level4MakeUp standby = ui.role_standby;
        Assert.Equal(1, standby.dress.displayIndex);
        Assert.Same(painted, standby.eyeShadowLeft.texture);
        Assert.False(standby.hairColorMesh.enabled);
        GameManager gm = GameManager.Instance;
        // The order is eyeLash, eyeLine, blusher, hairColor, lipColor, matching the items picked
        // above.
        Assert.Equal(new[] { 1, 2, 3, 3, 5 }, new[] { gm.eyeLashIndex, gm.eyeLineIndex, gm.blusherIndex, gm.hairColorIndex, gm.lipColorIndex });
        // Waits 31 seconds for the ending; the flag then shows the Loading scene was built on the
        // way to the Map.
        Host.Run(31);
        Assert.True(loading);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(4, GameData.Instance.MaxAvailableId);
    }

    static Level4MakeUp Girl(string name, Transform parent, float x)
    {
        Level4MakeUp girl = Build.Filled<Level4MakeUp>(name, parent);
        girl.gameObject.AddComponent<Armature>();
        girl.gameObject.AddComponent<Animator>();
        girl.hsv = new Material();
        girl.transform.localPosition = new Vector3(x, 1, 0);
        return girl;
    }

    /// <summary>
    /// A target area on a girl; tools turn it on while they are dragged.
    /// </summary>
    static Collider2D Spot(string name, Component girl, float y, float size)
    {
        BoxCollider2D col = Build.Add<BoxCollider2D>(name, girl.transform);
        col.transform.localPosition = new Vector3(0, y, 0);
        col.size = new Vector2(size, size);
        col.enabled = false;
        return col;
    }

    /// <summary>
    /// Adds a UGUIDrag tool under m_plate, fills its references with Build.Fill, and gives it the
    /// name, the single target and the tips prefab.
    /// </summary>
    T Tool<T>(string name, Collider2D target) where T : CollisionTriggerTool
    {
        GameObject go = Build.Object(name, m_plate);
        go.AddComponent<UGUIDrag>();
        T tool = Build.Fill(go.AddComponent<T>());
        tool.toolName = name;
        tool.cols = new[] { target };
        tool.toolTipsPrefab = m_tips;
        return tool;
    }

    /// <summary>
    /// A paint tool whose four trans entries all point at the target spot.
    /// </summary>
    FacePaintTool Paint(string name, Collider2D target, FacePaintTool.FaceType type)
    {
        FacePaintTool tool = Tool<FacePaintTool>(name, target);
        tool.type = type;
        tool.trans = new[] { target.transform, target.transform, target.transform, target.transform };
        return tool;
    }

    /// <summary>
    /// Adds a ToggleItem with its own Toggle under the group and sets its index.
    /// </summary>
    static T Item<T>(Transform group, int index) where T : ToggleItem
    {
        T item = Build.Add<T>("item" + index, group);
        item.gameObject.AddComponent<Toggle>();
        item.index = index;
        return item;
    }

    /// <summary>
    /// Fails the test if the click does not land, then steps one frame.
    /// </summary>
    static void Click(Selectable control)
    {
        Assert.True(Host.Click(control));
        Host.Step(Frame);
    }

    /// <summary>
    /// Drags the tool from where it is onto the target, then lets the game run for seconds.
    /// </summary>
    static void Drag(Component tool, Component target, float seconds, int steps = 1)
    {
        Host.Drag(tool.gameObject, Camera.main.WorldToScreenPoint(tool.transform.position), Camera.main.WorldToScreenPoint(target.transform.position), steps);
        Host.Run(seconds);
    }

    /// <summary>
    /// A 100-pixel horizontal stroke at y 800 from x 300 to x 400, with one frame after press and
    /// after release.
    /// </summary>
    static void Stroke()
    {
        Host.MouseDown(new Vector2(300, 800));
        Host.Step(Frame);
        Host.MouseUp(new Vector2(400, 800));
        Host.Step(Frame);
    }
}
