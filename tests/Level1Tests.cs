/*
 * Plays the bedroom level to its end against a scene built in code: a BedDecorationUI with a plate
 * of bag, paint, hammer, dust and sheet tools plus an inactive frame tool, disabled colliders as
 * drag targets, a toy box, a sticker and a sheet choice. Steps run in the order the level unlocks
 * them, with Drag moving a plate tool by UGUI drag and MouseDrag moving a world sprite by raw
 * mouse input. It ends by checking the screenshot file, the switch to Map and the saved level
 * count.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level1Tests : GameTest
{
    /// <summary>
    /// Set inside the scene builder and read by Target and Tool, so those helpers only work while
    /// Level1 is being built.
    /// </summary>
    Transform m_canvas;
    ToolsPlate m_plate;
    ToolTips m_tips;

    static Vector2 ScreenAt(Vector3 world)
    {
        // Converts through the main camera so pointer input lands where the camera shows the world
        // point.
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>
    /// Drags a plate tool from where it is onto a world point.
    /// </summary>
    static void Drag(Component tool, Vector3 to, int steps = 1)
    {
        Host.Drag(tool.gameObject, ScreenAt(tool.transform.position), ScreenAt(to), steps);
    }

    /// <summary>
    /// Drags a world sprite with the mouse onto a world point.
    /// </summary>
    static void MouseDrag(Component sprite, Vector3 to)
    {
        Host.MouseDown(ScreenAt(sprite.transform.position));
        Host.Step(Host.FrameSeconds);
        Host.MouseMove(ScreenAt(to));
        Host.Step(Host.FrameSeconds);
        Host.MouseUp(ScreenAt(to));
        Host.Step(Host.FrameSeconds);
    }

    /// <summary>
    /// A drag target, off until a tool's drag turns it on; nails and dust get a sprite.
    /// </summary>
    BoxCollider2D Target(string name, float x, float y, bool sprite = false)
    {
        BoxCollider2D col = Build.Add<BoxCollider2D>(name, m_canvas);
        col.transform.position = new Vector3(x, y, 0f);
        col.enabled = false;
        if (sprite)
        {
            // The renderer is shown only for names starting with dust; nail renderers start
            // hidden, and the test later reads the sprite the hammer puts on them.
            col.gameObject.AddComponent<SpriteRenderer>().enabled = name.StartsWith("dust");
        }
        return col;
    }

    T Tool<T>(string name, float x, params Collider2D[] cols) where T : CollisionTriggerTool
    {
        // Each tool is a plate child x units along it, with a UGUIDrag beside it so Host.Drag can
        // move it.
        GameObject go = Build.Object(name, m_plate.transform);
        go.transform.localPosition = new Vector3(x, 0f, 0f);
        go.AddComponent<UGUIDrag>();
        T tool = go.AddComponent<T>();
        tool.toolName = name;
        tool.toolTipsPrefab = m_tips;
        tool.cols = cols;
        return tool;
    }

    BedTool Bed(string name, BedTool.BedToolType type, float x, params Collider2D[] cols)
    {
        BedTool tool = Tool<BedTool>(name, x, cols);
        tool.type = type;
        return tool;
    }

    [Fact]
    public void BedroomIsDecoratedToTheEnd()
    {
        bool mapBuilt = false;
        // Map only records that it was built, since reaching it is the level's last step.
        Host.AddScene("Map", () => mapBuilt = true);
        Host.AddScene("Loading", () => Build.Add<LoadingManager>("Loading"));
        m_tips = Build.Prefab<ToolTips>("ToolTips");
        // Supplies sprites named nail2 and nail3; each nail is expected to end with nail3.
        Build.Prefab<SpriteHolderScript>("BHUG4008/Prefab/SpriteMananger", h => h.Sprites = new[] { new Sprite { name = "nail2" }, new Sprite { name = "nail3" } });
        BedDecorationUI ui = null;
        BoxCollider2D bag = null, wall = null, frame = null, bed = null;
        BoxCollider2D[] nails = new BoxCollider2D[3], dust = new BoxCollider2D[5];
        BagItemDrag[] toys = new BagItemDrag[3];
        SpriteDrag sticker = null;
        Toggle sheet2 = null;
        Build.Scene("Level1", () =>
        {
            m_canvas = Build.Canvas().transform;
            Build.Add<ScreenShoot>("ScreenShoot", m_canvas);
            ui = Build.Filled<BedDecorationUI>("BedDecorationUI", m_canvas);
            // The number of finished tools the level waits for; GetFinishTooCount is checked
            // against it after the sheets.
            ui.m_toolsTotalCount = 5;
            m_plate = ui.toolsPlate = Build.Add<ToolsPlate>("ToolsPlate", m_canvas);
            // The plate starts at y -8, with popPosition at y -5.
            m_plate.transform.localPosition = new Vector3(0f, -8f, 0f);
            m_plate.popPosition = new Vector3(0f, -5f, 0f);
            ui.secondTool = Build.Add<SecondTools>("SecondTools", m_canvas);
            Transform wallGroup = Build.Object("WallDecoration", ui.secondTool.transform).transform;
            Transform sheetGroup = Build.Object("BedSheet", ui.secondTool.transform).transform;
            // Both choice groups start hidden, wall OK sits inside the wall group and sheet OK is
            // off, so neither can be pressed before its tool opens it.
            wallGroup.gameObject.SetActive(false);
            sheetGroup.gameObject.SetActive(false);
            ui.tool2Ok.transform.SetParent(wallGroup, false);
            ui.tool5Ok.gameObject.SetActive(false);
            sheet2 = Build.Add<Toggle>("bed_2", sheetGroup);
            sheet2.gameObject.AddComponent<BedItem>().index = 2;

            bag = Target("Bag", -0.3f, -3f);
            bag.gameObject.AddComponent<SpriteRenderer>().enabled = false;
            wall = Target("Wall", -2f, 4f);
            frame = Target("Frame", 2f, 4f);
            bed = Target("BedSheet", -2f, -1f);
            for (int i = 0; i < 3; i++)
            {
                // Nails sit along y 5.5 at x 0.5, 2 and 3.5.
                nails[i] = Target("nail" + (i + 1), 0.5f + 1.5f * i, 5.5f, true);
            }
            for (int i = 0; i < 5; i++)
            {
                // Dust runs down x 1 from y -4 to y 0, across the path of the sweep below.
                dust[i] = Target("dust" + i, 1f, i - 4f, true);
            }

            BagItemManager toyBox = Build.Add<BagItemManager>("Toys", m_canvas);
            toyBox.bagDown = Build.Object("bagDown", bag.transform).transform;
            toyBox.toolTipsPrefab = m_tips;
            toyBox.bed_sheet = bed;
            // The toys' colliders are held by the toy box; each toy's only drag target is the bag.
            toyBox.colliders = new Collider2D[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject toy = Build.Object("toy" + i, toyBox.transform);
                toy.transform.position = new Vector3(2f * i - 2f, 2f, 0f);
                toy.AddComponent<SpriteRenderer>();
                toyBox.colliders[i] = toy.AddComponent<BoxCollider2D>();
                toy.AddComponent<SpriteDrag>();
                toys[i] = toy.AddComponent<BagItemDrag>();
                toys[i].index = i;
                toys[i].cols = new Collider2D[] { bag };
            }
            sticker = Build.Add<SpriteDrag>("sticker", ui.StickerMask);
            sticker.transform.position = new Vector3(3f, 3f, 0f);
            sticker.gameObject.AddComponent<BoxCollider2D>();
            // The sticker stays where dropped and starts disabled; it is dragged only after the
            // paint step and must be disabled again after OK.
            sticker.releaseAutoBack = false;
            sticker.enabled = false;

            Bed("tool1", BedTool.BedToolType.Bag, -2f, bag);
            Bed("tool2", BedTool.BedToolType.Paint, -1f).wallCol = wall;
            // The hammer takes all three nails as targets; the dust tool needs three rubs per dust
            // sprite.
            Bed("tool3", BedTool.BedToolType.Hammer, 0f, nails).gameObject.AddComponent<Animator>();
            Tool<CleanTool>("tool4", 1f, dust).rubCount = 3;
            Bed("tool5", BedTool.BedToolType.Sheets, 2f, bed);
            CollisionTriggerTool frameTool = Tool<CollisionTriggerTool>("tool6", 0f, frame);
            frameTool.sendHoverOnce = true;
            // The frame tool finishes on its first hover of the frame; it starts inactive and is
            // dragged only after the nails.
            frameTool.onHover.AddListener(frameTool.finishTool);
            frameTool.gameObject.SetActive(false);
            ui.tool6 = frameTool;
        });
        Host.Run(3f);

        // Bag: the toys come out and go into the bag one by one; tools 2 and 3 unlock.
        Drag(ui.getTool("tool1"), bag.transform.position);
        foreach (BagItemDrag toy in toys)
        {
            MouseDrag(toy, bag.transform.position);
        }
        Host.Run(3f);
        // Once all toys are in, the bag's collider is off again.
        Assert.False(bag.enabled);

        // Paint: brushing the wall opens the wall decoration; a sticker goes onto the wall.
        Drag(ui.getTool("tool2"), wall.transform.position);
        Host.Run(2f);
        MouseDrag(sticker, wall.transform.position);
        Assert.True(Host.Click(ui.tool2Ok));
        Assert.False(sticker.enabled);
        Assert.Equal(wall.transform.position, sticker.transform.position);
        Host.Run(1f);

        // Hammer: three nails, then the frame.
        foreach (BoxCollider2D nail in nails)
        {
            Drag(ui.getTool("tool3"), nail.transform.position);
            // 4.6 s lets each nail reach its final sprite before the next drag of the same tool.
            Host.Run(4.6f);
            Assert.Equal("nail3", nail.GetComponent<SpriteRenderer>().sprite.name);
        }
        // No wait follows, since this tool finishes on its first hover.
        Drag(ui.tool6, frame.transform.position);

        // Dust catcher: one sweep rubs the five dust sprites away.
        Drag(ui.getTool("tool4"), new Vector3(1f, 0.4f, 0f), 27);
        Assert.All(dust, d => Assert.Equal(0f, d.GetComponent<SpriteRenderer>().color.a));
        Host.Run(1f);

        // Sheets: a sheet picked from the choices, then OK.
        Drag(ui.getTool("tool5"), bed.transform.position);
        Host.Run(1f);
        Assert.True(Host.Click(sheet2));
        Assert.True(Host.Click(ui.tool5Ok));
        Assert.Equal(5, ui.GetFinishTooCount);

        // Within 8 s of the sheets the screenshot is written, and within 5 s more Map is built
        // with level 1 saved.
        Host.Run(8f);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ScreenShoot.png")));
        Host.Run(5f);
        Assert.True(mapBuilt);
        Assert.Equal(1, GameData.Instance.MaxAvailableId);
    }
}
