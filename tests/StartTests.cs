/*
 * Starts a new game with the intro, whose text shows at 2. Afterwards come pen 1 with $5000, food
 * 0.60, four pets and a help hint. On restart there is no intro and pet 3 is back at (225, 75).
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameShowsIntroThenPenAndComesBackOnRestart()
    {
        Play.New(intro: true);
        Assert.Contains("flash/bc1/text: 在遥远的骚星上", Play.Do("wait 2", "look"));
        var look = Play.Do("wait 13", "look");
        Assert.Contains("gameScence/up/farm/Text: 饲养圈1", look);
        Assert.Contains("gameScence/up/money: $5000", look);
        Assert.Contains("gameScence/up/food: 0.60", look);
        for (int i = 0; i < 4; i++) Assert.Contains("pet " + i + " at", look);
        Assert.Contains("[start_info]", look);
        Assert.Contains("help_info(Clone)/text: 点击我,显示信息", Play.Do("tap start_info", "wait 1", "look"));

        Play.Restart();
        look = Play.Do("wait 5", "look");
        Assert.DoesNotContain("flash", look);
        Assert.Contains("pet 3 at (225, 75)", look);
    }
}
