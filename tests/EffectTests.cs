/*
 * Checks UIEffect and ViewEffect motion. A UIEffect starts appearOffset away on its appear side
 * and slides back to its place after its delay; a ViewEffect keeps its target off screen until
 * show() brings it in and fades the mask to half alpha; Effect.DisAppearUI sends enabled effects
 * that show a disappear effect away, raising their OnDisAppearEnd events.
 */
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
    [Fact]
    public void EffectsComeInAndGoAwayOnDisAppearUI()
    {
        UIEffect title = null;
        ViewEffect view = null;
        Build.Scene("Effects", () =>
        {
            Transform canvas = Build.Canvas().transform;
            title = Build.Add<UIEffect>("title", canvas);
            title.transform.position = new Vector3(1, 2, 0);
            title.appearDirection = UIEffect.AppearDirection.Left;
            title.appearOffset = 3;
            title.delay = 0.5f;
            Transform panel = Build.Object("panel", canvas).transform;
            panel.position = new Vector3(2, 0, 0);
            view = Build.Filled<ViewEffect>("view", panel);
            view.effectTarget.position = new Vector3(2, 1, 0);
        });
        int ends = 0;
        view.OnShowEnd += () => ends++;
        view.OnDisAppearEnd += () => ends++;
        title.OnDisAppearEnd += () => ends++;
        Host.Step(0.1f);
        // Left with offset 3 puts the title at x -2 instead of 1; the view target waits at y 10
        // until show() is called.
        Assert.Equal(new Vector3(-2, 2, 0), title.transform.position);
        Assert.Equal(new Vector3(2, 10, 0), view.effectTarget.position);
        Assert.Equal(0f, view.mask.color.a);
        Host.Run(1f);
        Assert.Equal(new Vector3(1, 2, 0), title.transform.position);
        Assert.Equal(new Vector3(2, 10, 0), view.effectTarget.position);

        view.show();
        Host.Run(1f);
        Assert.Equal(new Vector3(2, 1, 0), view.effectTarget.position);
        Assert.Equal(0.5f, view.mask.color.a, 3);
        // Only OnShowEnd has fired; DisAppearUI then adds the view's and the title's disappear
        // ends, making three.
        Assert.Equal(1, ends);

        Effect.DisAppearUI();
        Host.Run(0.7f);
        Assert.Equal(new Vector3(-2, 2, 0), title.transform.position);
        Assert.False(title.gameObject.activeSelf);
        Assert.Equal(3, ends);
        Assert.True(view == null);
    }

    [Fact]
    public void DisAppearUIMovesOnlyEnabledEffectsThatShowIt()
    {
        UIEffect[] effects = new UIEffect[3];
        Build.Scene("Effects", () =>
        {
            for (int i = 0; i < 3; i++)
            {
                effects[i] = Build.Add<UIEffect>("effect" + i);
                effects[i].appearDirection = UIEffect.AppearDirection.Right;
                effects[i].disAppearType = UIEffect.DisAppearType.OppositeAppearPoint;
            }
            effects[1].showDisAppearEffect = false;
        });
        Host.Run(1f);
        effects[2].enabled = false;
        Effect.DisAppearUI();
        Host.Run(1f);
        // All start at the origin; with Right appear and OppositeAppearPoint the first ends at x
        // -1, while the one without a disappear effect and the disabled one stay put.
        Assert.Equal(new Vector3(-1, 0, 0), effects[0].transform.position);
        Assert.Equal(Vector3.zero, effects[1].transform.position);
        Assert.Equal(Vector3.zero, effects[2].transform.position);
    }
}
