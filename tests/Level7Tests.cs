/*
 * Builds the Level 7 scene by hand and plays it to the end: unlock by reward, each plate tool
 * dragged onto its target, the phone call, the preview and the return to the Map scene. The scene
 * builder fills the locals and the m_canvas field that the Col and Tool helpers parent to, so both
 * helpers only work inside it. Tool also looks up "ToolsPlate" under the canvas, so the plate must
 * be added before any tool. Each tool is wired to its drop target through a collider made by Col.
 * The steps after the build read those locals to drive and check the level.
 */
using Bones2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Level7Tests : GameTest
{
    /// <summary>
    /// Tip prefab made before the scene is built; Tool gives it to every tool.
    /// </summary>
    ToolTips m_tips;
    /// <summary>
    /// Set inside the scene builder; Col and Tool throw before that assignment has run.
    /// </summary>
    Transform m_canvas;

    [Fact]
    public void SpaIsPlayedThroughThePhoneCallToTheMap()
    {
        // Finishing the level goes through Loading to Map, so both scenes must be registered for
        // the last assertion to hold.
        Host.AddScene("Loading", () => Build.Add<LoadingManager>("Loading"));
        Host.AddScene("Map", () => { });
        Build.Prefab<FingerTool>(Constants.GAME_ID + "/Prefab/FingerTool");
        m_tips = Build.Prefab<ToolTips>("Tips");
        // The picks level 4 left behind.
        GameManager.Instance.hairColorIndex = 3;
        GameManager.Instance.lipColorIndex = 5;
        GameManager.Instance.CanDress = true;

        RemoverUI ui = null;
        LockIcon lockIcon = null;
        GirlPhoneMakeUp phoneGirl = null;
        // Declared outside the builder lambda so the lambda can fill them and the play steps below
        // can read them.
        Transform necklace = null, box = null, foams = null, hair = null, body = null, head = null;
        Build.Scene("Level7", () =>
        {
            m_canvas = Build.Canvas().transform;
            ui = Build.Filled<RemoverUI>("RemoverUI", m_canvas);
            ui.m_toolsTotalCount = 5;
            ui.bg = null;
            ui.role = Build.Filled<Level4MakeUp>("role", m_canvas);
            ui.role.gameObject.AddComponent<Armature>();
            ui.role.gameObject.AddComponent<Animator>();
            ui.role.hsv = new Material();
            phoneGirl = Build.Filled<GirlPhoneMakeUp>("girlPhone", m_canvas);
            phoneGirl.gameObject.AddComponent<Armature>();
            ui.girlPhone = phoneGirl.gameObject.AddComponent<Animator>();
            phoneGirl.hsv = new Material();
            // The phone starts at scale zero and the preview starts hidden, so the later checks on
            // scale one and on an active preview show that tool 5 and the call changed them.
            ui.boyPhone.gameObject.SetActive(false);
            ui.phone.localScale = Vector3.zero;
            ui.preview.SetActive(false);
            ui.preview.AddComponent<PreViewManager>().text = Build.Add<Text>("text", ui.preview.transform);
            Build.Object("icon", ui.call.transform);
            // Local positions keep the targets apart, hair at (-2,3), head at (0,3), body at
            // (0,-2), box at (2.5,0) and necklace at (0,0.5), so each drop lands on one collider
            // only.
            hair = Col("hair", -2, 3);
            head = Col("head", 0, 3);
            body = Col("body", 0, -2);
            box = Col("box", 2.5f, 0);
            necklace = Col("necklace", 0, 0.5f);
            necklace.gameObject.AddComponent<SpriteRenderer>();
            necklace.gameObject.AddComponent<SpriteDrag>();

            ui.toolsPlate = Build.Add<ToolsPlate>("ToolsPlate", m_canvas);
            // The plate's resting position and its pop position are both (0,-5).
            ui.toolsPlate.transform.localPosition = ui.toolsPlate.popPosition = new Vector3(0, -5);
            CollisionTriggerTool tool1 = Tool<CollisionTriggerTool>(1, body);
            // The comb has no class of its own: the scene wires its hover to finishing it.
            CollisionTriggerTool comb = Tool<CollisionTriggerTool>(2, hair);
            comb.onHover.AddListener(comb.finishTool);
            FacialCleanserTool tool3 = Tool<FacialCleanserTool>(3);
            // Foam is spawned from foamPrefab into this container, so its child count shows foam
            // being added and cleared.
            foams = tool3.foamAddContainer = Build.Object("foams", m_canvas).transform;
            foams.localPosition = new Vector3(0, 1);
            tool3.foamPrefab = Build.Object("foam").transform;
            tool3.addFoamSoundPath = "BHUG4008/Sound/Level7/bathflower_use";
            // The check zone covers x from -1 to 1 and y from -0.5 to 0.5.
            tool3.checkData.zone = new Rect(-1, -0.5f, 2, 1);
            tool3.checkData.gridSize = new Vector2(100, 100);
            tool3.slider = Build.Add<Image>("slider", Build.Object("bar", m_canvas).transform);
            Tool<CapDrag>(4, head);
            CollisionTriggerTool tool5 = Tool<CollisionTriggerTool>(5, body);
            // Hovering tool 5 over the body calls ShowPhone, which the test sees as the phone's
            // scale reaching one.
            tool5.onHover.AddListener(ui.ShowPhone);
            ui.tool5_image = tool5.GetComponent<Image>();
            ShowerTool tool6 = Tool<ShowerTool>(6);
            // The shower clears foam left by tool 3 within a radius of 1.
            tool6.foamTools = new FoamToolNoHand[] { tool3 };
            tool6.clearRadius = 1;
            // Starts inactive and is reached by the test through ui.tool6, not through getTool.
            tool6.gameObject.SetActive(false);
            ui.tool6 = tool6;

            BoxManager boxManager = Build.Filled<BoxManager>("Box", m_canvas);
            boxManager.tool1 = tool1.gameObject;
            boxManager.necklaceTrans = necklace;
            // Tool 1's hover over the body both shows the box and pops it out.
            tool1.onHover.AddListener(boxManager.ShowBox);
            tool1.onHover.AddListener(boxManager.PopBox);
            NecklaceDrag drag = necklace.gameObject.AddComponent<NecklaceDrag>();
            drag.box = boxManager;
            // The necklace counts as dropped only over the box collider.
            drag.cols = new Collider2D[] { box.GetComponent<Collider2D>() };

            lockIcon = Build.Filled<LockIcon>("LockIcon", m_canvas);
            lockIcon.gameObject.AddComponent<Image>();
            lockIcon.type = LockType.Level;
            lockIcon.id = "level7";
            // A Level-type lock with id "level7" whose unlock goes to the remover UI.
            lockIcon.controller = ui;
        });
        // One step lets every component's start-up run before the lock is clicked.
        Host.Step(0.1f);
        // The click asks for a rewarded ad; the back-to-map button stays hidden until the reward
        // is delivered and the following 20 s have run.
        Assert.True(Host.Click(lockIcon.imagebutton));
        Host.Run(2f);
        Assert.False(ui.backMap.gameObject.activeSelf);
        PluginManager.Instance.TestDeliverReward();
        Host.Run(20f);
        Assert.True(ui.backMap.gameObject.activeSelf);
        Assert.False(phoneGirl.hairMesh.enabled);
        // The role's hue starts at 255; after the foam step it reads 0.
        Assert.Equal(255f, ui.role.hsv.GetFloat("_Hue"));

        // The box comes out, the necklace is dropped into it, and the box goes away shut.
        Drag(ui.getTool("tool1").transform, body);
        // The necklace is dragged with real mouse events in screen coordinates, with a step
        // between events so each frame sees the move.
        Host.MouseDown(Screen(necklace));
        Host.Step(0.1f);
        Host.MouseMove(Screen(box));
        Host.Step(0.1f);
        Host.MouseUp(Screen(box));
        Host.Run(3f);
        Assert.True(ui.tooth.enabled);

        Drag(ui.getTool("tool2").transform, hair);
        Drag(ui.getTool("tool3").transform, foams);
        // One drag of the cleanser leaves two foam children.
        Assert.Equal(2, foams.childCount);
        Assert.Equal(0f, ui.role.hsv.GetFloat("_Hue"));
        Drag(ui.tool6.transform, foams);
        Assert.Equal(0, foams.childCount);

        Drag(ui.getTool("tool4").transform, head);
        Host.Run(2f);
        // Four tools are finished at this point, and tool 5's image has turned white.
        Assert.Equal(4, ui.GetFinishTooCount);
        Assert.Equal(Color.white, ui.tool5_image.color);

        Drag(ui.getTool("tool5").transform, body);
        Assert.Equal(Vector3.one, ui.phone.localScale);
        Assert.True(Host.Click(ui.call));
        // The call's sequence takes over 23 s to show the preview, 5.5 s more for the last line of
        // text, and 6 s more to reach Map; by then the highest level saved is 7.
        Host.Run(23f);
        Assert.True(ui.preview.activeSelf);
        Host.Run(5.5f);
        Assert.EndsWith("in the future?", ui.preview.GetComponent<PreViewManager>().text.text);
        Assert.Equal(7, GameData.Instance.MaxAvailableId);
        Host.Run(6f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        // No message containing "Error" may have been logged anywhere in the run.
        Assert.DoesNotContain("Error", Log);
    }

    static Vector2 Screen(Transform t)
    {
        // Mouse input takes screen points, so the world position is projected through the main
        // camera.
        return Camera.main.WorldToScreenPoint(t.position);
    }

    static void Drag(Transform item, Transform target)
    {
        Build.Drag(item, target);
        // One second lets the hover handlers and animations triggered by the drop finish before
        // the caller asserts.
        Host.Run(1f);
    }

    Transform Col(string name, float x, float y)
    {
        BoxCollider2D col = Build.Add<BoxCollider2D>(name, m_canvas);
        col.transform.localPosition = new Vector3(x, y);
        return col.transform;
    }

    T Tool<T>(int i, Transform target = null) where T : BaseTool
    {
        // Tools sit on the plate at x = i - 3, so tool 1 is at -2 and tool 6 at 3.
        GameObject go = Build.Object("tool" + i, m_canvas.Find("ToolsPlate"));
        go.transform.localPosition = new Vector3(i - 3, 0);
        go.AddComponent<Image>();
        go.AddComponent<UGUIDrag>();
        T tool = Build.Fill(go.AddComponent<T>());
        tool.toolName = go.name;
        tool.toolTipsPrefab = m_tips;
        // Target is read only for collision-trigger tools, and it must then carry a Collider2D.
        if (tool is CollisionTriggerTool trigger)
        {
            trigger.cols = new Collider2D[] { target.GetComponent<Collider2D>() };
        }
        return tool;
    }
}
