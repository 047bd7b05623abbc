/*
 * Checks that Escape, read by GameKey, opens the exit confirmation and hides the more-games button
 * until no is pressed, after which the button returns and the game does not quit.
 */
using UnityEngine;
using Xunit;

public class GameKeyTests : GameTest
{
    [Fact]
    public void EscapeAsksToExitAndHidesMoreGamesUntilTheAnswer()
    {
        Build.Window<BackWindow>("BackWindow");
        Build.Canvas();
        MoreGameButton more = Build.Add<MoreGameButton>("MoreGames");
        Build.Add<GameKey>("GameKey");
        Host.Step(0.1f);

        Host.KeyDown(KeyCode.Escape);
        Host.Step(0.1f);
        BackWindow back = Object.FindObjectOfType<BackWindow>();
        Assert.True(back);
        Assert.False(more.gameObject.activeSelf);

        Host.Click(back.no);
        Host.Run(1f);
        Assert.False(back);
        Assert.True(more.gameObject.activeSelf);
        Assert.DoesNotContain("Application.Quit", Log);
    }
}
