/*
 * Checks the home page's rate prompt: "no" closes it without calling the SDK, "why" swaps to the
 * second page, and "rate" opens the SDK's rating page.
 */
using UnityEngine;
using Xunit;

public class RateUsTests : GameTest
{
    [Fact]
    public void NoClosesWhyOpensTheSecondPageAndRateCallsTheSdk()
    {
        Build.Window<RateUS>("RateUs");
        Build.Window<RateUS>("RateUs2");
        Build.Canvas();
        HomePage home = Build.Filled<HomePage>("HomePage");
        // Gives the home page time to set up before its rate button is pressed.
        Host.Run(2.5f);

        Host.Click(home.rateUs);
        Host.Step(0.1f);
        RateUS rate = Object.FindObjectOfType<RateUS>();
        Host.Click(rate.no);
        Host.Run(1f);
        Assert.False(rate);
        Assert.DoesNotContain("[SDK] rate us", Log);

        Host.Click(home.rateUs);
        Host.Step(0.1f);
        rate = Object.FindObjectOfType<RateUS>();
        Host.Click(rate.why);
        Host.Run(1f);
        Assert.False(rate);
        rate = Object.FindObjectOfType<RateUS>();
        // The second page is told apart from the first by its window name.
        Assert.Equal("RateUs2(Clone)", rate.name);
        Host.Click(rate.rateUs);
        Host.Run(1f);
        Assert.False(rate);
        Assert.Contains("[SDK] rate us page opened", Log);
    }
}
