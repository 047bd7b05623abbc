/*
 * Tests two pop-up windows opened through PopWindowMgr on the canvas built in the constructor: the
 * alert keeps full scale for about 1.2 seconds, then shrinks and destroys itself; the task window
 * looks sprites up by name and shows an icon and a done mark for each of five tasks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AlertAndTaskTests : GameTest
{
    public AlertAndTaskTests()
    {
        Build.Canvas();
    }

    [Fact]
    public void AlertClosesItselfAfterOnePointTwoSeconds()
    {
        Build.Window<AlertWindow>(GameConfigs.Alter_Window);
        AlertWindow alert = PopWindowMgr.Instance.Open<AlertWindow>(GameConfigs.Alter_Window);
        alert.SetText("Saved");
        // At 1.15 s the content is at full scale, by 1.3 s it has started shrinking, and by 1.9 s
        // the window is destroyed.
        Host.Run(1.15f);
        Assert.Equal(1f, alert.m_WindowContent.localScale.x);
        Host.Run(0.15f);
        Assert.True(alert.m_WindowContent.localScale.x < 1f);
        Host.Run(0.6f);
        Assert.False(alert);
        Assert.Equal("Saved", alert.msgText.text);
    }

    [Fact]
    public void TaskWindowShowsFiveIconsAndTheirDoneMarks()
    {
        List<string> names = new List<string> { "bed", "lamp", "rug", "book", "plant" };
        Sprite[] sprites = new Sprite[5];
        for (int i = 0; i < 5; i++)
        {
            sprites[i] = Sprite.Create(null, new Rect(), Vector2.zero);
            // Names are stored reversed, so sprite 0 is plant; the expected order below shows
            // icons are matched by name, not by position.
            sprites[i].name = names[4 - i];
        }
        Build.Prefab<SpriteHolderScript>(Constants.GAME_ID + "/Prefab/SpriteMananger", h => h.Sprites = sprites);
        Build.Window<TaskWindow>(GameConfigs.Task_Window);
        TaskWindow task = PopWindowMgr.Instance.Open<TaskWindow>(GameConfigs.Task_Window);
        task.SetIcon(names, new List<bool> { true, false, false, true, true });

        Assert.Equal(new[] { sprites[4], sprites[3], sprites[2], sprites[1], sprites[0] },
            new[] { task.tool1.sprite, task.tool2.sprite, task.tool3.sprite, task.tool4.sprite, task.tool5.sprite });
        Assert.Equal(new[] { true, false, false, true, true },
            new[] { task.done1.activeSelf, task.done2.activeSelf, task.done3.activeSelf, task.done4.activeSelf, task.done5.activeSelf });
    }
}
