/*
 * Exercises the pets in a running game through the Play helpers. Each test resets the save with
 * New and may seed PlayerPrefs keys such as eat_time, begin_time, begin_weight or heat, using Ago
 * timestamps given in hours. It then sends wait, tap and drag lines. It checks the printed look
 * text, pet positions read by At, and the keys the game writes back. Pet numbers 0 to 3 are the
 * four pets of a new game in pen 0.
 */
using UnityEngine;
using Xunit;
using static Play;

// Issue 3: the pets.
public class PetTests
{
    [Fact]
    public void TapOpensInfoPanelAndDragDoesNot()
    {
        New();
        // Waiting 7 lets the starting scene settle before input. The panel must list grade,
        // weight, heat, hunger slider, time, sex and number for pet 0, and at 0.50 kg it has no
        // sell button.
        var look = Do("wait 7", "tap pet 0", "look");
        foreach (var s in new[] { "等级：普通", "重量：0.50kg", "发情：否", "sn/info/hunger/Slider: 1.00", "时长：0分", "雄", "编号：0" })
            Assert.Contains(s, look);
        Assert.DoesNotContain("[sn/sell_sn]", look);
        Assert.DoesNotContain("sn/info", Do("tap back", "look"));
        // A drag, unlike a tap, must not open the panel.
        Assert.DoesNotContain("sn/info", Do("drag 1 0 -100", "look"));
    }

    [Fact]
    public void FeedingAtTheEdgeEatsAndWalksBackLater()
    {
        // A meal 4.8 hours ago leaves pet 0 hungry, which look shows as tinted legs.
        New(set: () => PlayerPrefs.SetString("eat_time0", Ago(4.8)));
        Assert.Contains("legs (0.78,1,0.8,1)", Do("wait 11", "look"));
        var home = At(0);
        // Dragging to x = -600 reaches the feeding edge of the first half. Food drops from 0.60 to
        // 0.50, hunger0 is reset to 1 and the legs turn white again.
        var look = Do("drag 0 -600 0", "look");
        Assert.Contains("gameScence/up/food: 0.50", look);
        Assert.Contains("pet 0 at (-600, 0) head (1,1,1,1) legs (1,1,1,1)", look);
        Assert.Equal(1, PlayerPrefs.GetFloat("hunger0"));
        // While the pet is eating, a drag back to the centre is ignored, so it stays at x = -600.
        // Only later does it walk back to its home spot.
        Do("wait 20", "drag 0 0 0");
        Assert.Equal(-600, At(0).x);
        Do("wait 11");
        Assert.Equal(home, At(0));

        // With 0.1 in the bar there is too little food for a meal, so the drop shows the shortage
        // alert and the pet goes home.
        PlayerPrefs.SetFloat("food", 0.1f);
        look = Do("drag 0 -600 0", "wait 0.6", "look");
        Assert.Contains("alert/Text: 饲料不足,请点击饲料条购买！", look);
        Assert.Equal(home, At(0));
    }

    // Weight from the saved times (grade 0: +0.6 kg an hour for 5 h after a meal, then -0.6),
    // starvation, overweight, and an unmated heat.
    [Fact]
    public void LifeOverTimeFollowsTheWeightCurve()
    {
        New(set: () =>
        {
            // Each tuple is pet number, hours since the meal, hours since the weight baseline, and
            // baseline weight.
            foreach (var (n, fed, baseline, weight) in new[] { (0, 6.0, 6.0, 0.5f), (1, 11.0, 11.0, 0.5f), (2, 0, 0, 50f), (3, 7.0, 1.0, 3f) })
            {
                PlayerPrefs.SetString("eat_time" + n, Ago(fed));
                PlayerPrefs.SetString("begin_time" + n, Ago(baseline));
                PlayerPrefs.SetFloat("begin_weight" + n, weight);
            }
            PlayerPrefs.SetString("heat3", Ago(25));
            PlayerPrefs.SetInt("hunger0_info", 1);
        });
        Do("wait 4.5");
        // Pet 0 traced: 0.5 kg plus 5 h at +0.6 gives 3.5, then 1 h at -0.6 gives 2.9.
        Assert.Equal(2.9f, PlayerPrefs.GetFloat("weight0"), 2);
        Assert.Contains("pet 0 at (-225, 75) head (1,1,1,1) legs (0.78,1,0.8,1)", Do("look"));
        Assert.Equal(1.4f, PlayerPrefs.GetFloat("weight3"), 2);
        // Pet 3's heat from 25 hours ago passed without a mate, and combin3 is set to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("combin3"));
        // Pet 1 traced the same way: 0.5 + 5 × 0.6 - 6 × 0.6 = -0.1 kg, under the 0.5 kg floor, so
        // it starves.
        Assert.Contains("我体重低于0.5kg，我饿死了", Do("wait 1", "look"));
        // Once the messages are over, starved pet 1 and 50 kg pet 2 are gone. The pen list keeps
        // only 0 and 3, and pet 1's weight key is deleted.
        var look = Do("wait 12", "look");
        Assert.DoesNotContain("pet 1 ", look);
        Assert.DoesNotContain("pet 2 ", look);
        Assert.Equal(",0,3,", PlayerPrefs.GetString("farm0"));
        Assert.False(PlayerPrefs.HasKey("weight1"));
    }

    [Fact]
    public void PetsInHeatOfOtherSexMateAndLayAnEgg()
    {
        // Pets 0, 1 and 2 went into heat an hour ago; pet 3 did not.
        New(set: () => { foreach (var n in new[] { 0, 1, 2 }) PlayerPrefs.SetString("heat" + n, Ago(1)); });
        Do("wait 4.5");
        // Pets 2 and 0 share a sex, and pet 3 is not in heat, so both drops are refused with their
        // own message. The alert is read 0.3 later.
        Assert.Contains("骚脑不提供同性恋～～", DragOnto(2, 0) + Do("wait 0.3", "look"));
        Assert.Contains("要双方发情才能交配", DragOnto(3, 1) + Do("wait 0.3", "look"));
        // Pets 0 and 1 are both in heat and of opposite sex, so they mate and both combin flags
        // are set.
        DragOnto(0, 1);
        Assert.Equal(1, PlayerPrefs.GetInt("combin0"));
        Assert.Equal(1, PlayerPrefs.GetInt("combin1"));
        Do("wait 12");
        // egg0 defaults to 1, as at a new game, so a sum of 2 means exactly one egg was laid, of
        // whichever grade.
        Assert.Equal(2, PlayerPrefs.GetInt("egg0", 1) + PlayerPrefs.GetInt("egg1") + PlayerPrefs.GetInt("egg2"));
        var home = At(0);
        Do("drag 0 0 -150", "wait 0.6");
        // After mating, pet 0 does not move on this drag and stays at home.
        Assert.Equal(home, At(0));
    }

    [Fact]
    public void DroppingsGiveSomethingWhenTapped()
    {
        // All four pets start at 2 kg. After 70, droppings appear in the first half.
        New(set: () => { for (int n = 0; n < 4; n++) PlayerPrefs.SetFloat("begin_weight" + n, 2); });
        var look = Do("wait 70", "look");
        Assert.Contains("[gameScence/mid/acts/0/bian0]", look);
        look = Do("tap bian0", "wait 0.3", "look");
        // The find is random, so any of the four outcomes passes.
        Assert.Matches("alert/Text: (没消化的饲料|不知哪吃的金钱|一条小广告|什么也没有)", look);
    }

    [Fact]
    public void SellingAndBuyingAHeatFromThePanel()
    {
        // At 12 kg, pet 0 is offered for sale at $60.
        New(set: () => { PlayerPrefs.SetFloat("begin_weight0", 12); PlayerPrefs.SetInt("heat_info", 1); });
        var look = Do("wait 7", "tap pet 0", "look");
        Assert.Contains("sn/sell_sn/Text: $60", look);
        Do("tap sell_sn", "wait 1.6");
        // The money after the sale is checked as a range, not an exact sum.
        Assert.InRange(PlayerPrefs.GetInt("money"), 11000, 11100);
        Assert.Contains("欧耶!", Do("wait 0.5", "look"));
        Do("wait 4");
        Assert.DoesNotContain("pet 0 ", Do("look"));
        Assert.Equal(",1,2,3,", PlayerPrefs.GetString("farm0"));

        var money = PlayerPrefs.GetInt("money");
        PlayerPrefs.SetInt("money", 100);
        // With $100, buying heat for pet 2 is refused. With the saved money restored it succeeds,
        // costs exactly $500 and writes a heat2 time.
        Assert.Contains("玩家大大,没钱了!", Do("tap pet 2", "tap heat_cont", "wait 0.5", "look"));
        PlayerPrefs.SetInt("money", money);
        Do("wait 3", "tap heat_cont", "wait 1.6");
        Assert.NotEqual("-", PlayerPrefs.GetString("heat2", "-"));
        Assert.Equal(money - 500, PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void SleepSendsPetsHomeSlowsGrowthAndIsSaved()
    {
        New();
        Do("wait 7", "tap sleep", "wait 3");
        // Sleep shows as the sleep button's first child at half alpha. Pets stay at home and
        // cannot be fed, so food stays at 0.60.
        Assert.Equal(0.5f, GameObject.Find("sleep").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color.a, 2);
        var before = At(0);
        Do("drag 0 -600 0");
        Assert.Equal(before, At(0));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("food"), 2);

        PlayerPrefs.SetString("begin_time0", Ago(1));
        // Sleep survives the restart. One hour asleep from 0.5 kg adds only 0.12 kg, against +0.6
        // kg an hour in the growth window after a meal.
        Restart();
        Do("wait 4.5");
        Assert.Equal(0.5f, GameObject.Find("sleep").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color.a, 2);
        Assert.Equal(0.62f, PlayerPrefs.GetFloat("weight0"), 2);
        Do("wait 3", "tap sleep", "wait 1");
        // Tapping sleep again sets the saved sleep flag to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("sleep"));
    }

    [Fact]
    public void EggOddsOfEachPairSumToAHundred()
    {
        // Each vector holds three egg percentages for a pair of parent grades and adds up to 100,
        // e.g. 48 + 38 + 14.
        Assert.Equal(new Vector3(48, 38, 14), Tool.getCombinRate(0, 1));
        Assert.Equal(new Vector3(76, 16, 8), Tool.getCombinRate(0, 0));
        Assert.Equal(new Vector3(12, 20, 68), Tool.getCombinRate(2, 2));
    }

    // The feeding edge is on the left in the first half and on the right in the second.
    [Fact]
    public void FeedingEdgeDependsOnTheHalfShown()
    {
        New();
        // With the second half shown, the feeding edge is on the right. A left drag leaves food at
        // 0.60, and a right drag eats and leaves 0.50.
        Do("wait 7", "tap into1", "wait 1", "drag 0 -600 0");
        Assert.Equal(0.6f, PlayerPrefs.GetFloat("food"), 2);
        Do("wait 1", "drag 0 600 0");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("food"), 2);
        // Back in the first half, the right edge does not feed.
        Do("tap into0", "wait 1", "drag 1 600 0");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("food"), 2);
    }
}
