/*
 * Checks each screen of the game by sending taps and waits through Play: incubator, pens, market,
 * food purchase, special buyer, handbook, settings, the two halves, ads and the input lock. It
 * reads the look output, saved PlayerPrefs and a few scene objects. After a paid action or an ad
 * the screen stays locked for a while, and a tap during that lock is dropped. That is why steps
 * wait about 1.6 or 3 before the next tap, and read alerts about 0.5 later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Issue 4: the screens.
public class ScreenTests
{
    /// <summary>
    /// Finds a Text under the Canvas by path and returns its colour. The pen list uses colour to
    /// show each pen's state.
    /// </summary>
    static Color TextColor(string path) => GameObject.Find("Canvas").transform.Find(path).GetComponent<Text>().color;

    [Fact]
    public void IncubatorHatchesAnEggIntoTheLowestFreeNumber()
    {
        New();
        // A new game holds one egg in slot 0, and the incubator is idle.
        var look = Do("wait 7", "tap egg", "wait 1", "look");
        Assert.Contains("egg/bts/0/Text: x1", look);
        Assert.Contains("egg/egging/Text: 孵蛋器", look);
        Assert.Contains("点击进行孵蛋", look);
        Assert.Contains("没蛋了(通过交配或购买得到)", Do("wait 4", "tap egg1", "wait 0.5", "look"));
        // Starting a hatch uses up the egg and shows a 30-minute timer and a $1000 price to finish
        // at once. A second start is refused while one runs.
        look = Do("wait 3", "tap egg0", "wait 0.6", "look");
        foreach (var s in new[] { "egg/bts/0/Text: x0", "egg/time: 30分", "egg/egging/Text: 孵蛋中。。", "egg/finish_egg/Text: $1000" })
            Assert.Contains(s, look);
        Assert.Contains("每次只能孵化一只蛋", Do("wait 0.1", "tap egg0", "wait 0.5", "look"));
        Assert.Contains("egg/time: 29分", Do("wait 3", "tap egg/back", "tap egg", "look"));

        // A hatch time in the past with grade 2 hatches on the next screen change. The new pet
        // takes number 4, the lowest free one, and is appended to pen 0 with grade 2. Its grade,
        // sex and head-type key is set to 1.
        PlayerPrefs.SetString("hatch_time", DateTime.Now.AddMinutes(-1).ToString());
        PlayerPrefs.SetInt("hatch_grade", 2);
        look = Do("tap egg/back", "wait 0.5", "look");
        Assert.Contains("蛋已孵化", look);
        Assert.Contains("pet 4 at", look);
        Assert.Equal(",0,1,2,3,4,", PlayerPrefs.GetString("farm0"));
        Assert.Equal(2, PlayerPrefs.GetInt("grade4"));
        Assert.Equal(1, PlayerPrefs.GetInt("2_" + PlayerPrefs.GetInt("sex4") + "_" + PlayerPrefs.GetInt("head_type4")));
    }

    [Fact]
    public void FinishingAHatchPaysAndHatchesAtOnce()
    {
        New(set: () => PlayerPrefs.SetInt("egg1", 2));
        Do("wait 4.5");
        // Sixteen ids fill the pen, so starting a hatch is refused.
        PlayerPrefs.SetString("farm0", ",0,1,2,3,5,6,7,8,9,10,11,12,13,14,15,16,");
        Assert.Contains("当前饲养圈满了", Do("tap egg", "wait 5", "tap egg1", "wait 0.5", "look"));
        PlayerPrefs.SetString("farm0", ",0,1,2,3,");
        Do("wait 3", "tap egg1", "wait 1");
        PlayerPrefs.SetInt("money", 1000);
        // Finishing this slot-1 hatch costs $2000: $1000 is refused, and $2500 leaves $500. The
        // pet joins pen 0 and hatch_time is reset to -.
        Assert.Contains("玩家大大,没钱了!", Do("tap finish_egg", "wait 0.5", "look"));
        PlayerPrefs.SetInt("money", 2500);
        Do("wait 3", "tap finish_egg", "wait 1.6");
        Assert.Equal(500, PlayerPrefs.GetInt("money"));
        Assert.Equal(",0,1,2,3,4,", PlayerPrefs.GetString("farm0"));
        Assert.Equal("-", PlayerPrefs.GetString("hatch_time"));

        Do("wait 3", "tap egg", "wait 3", "tap egg1", "wait 1");
        // A hatch_time of - means nothing is hatching, so finishing is refused.
        PlayerPrefs.SetString("hatch_time", "-");
        Assert.Contains("没有蛋在孵化", Do("tap finish_egg", "wait 0.5", "look"));
    }

    // A pen has room below 16 ids; ids are added at the end and removed where they stand.
    [Fact]
    public void PensListOwnedOnesAndLoadTheirPets()
    {
        // Three pens are owned, and pen index 2 is filled with 16 ids.
        New(set: () => { PlayerPrefs.SetInt("farm_count", 3); PlayerPrefs.SetString("farm2", ",4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,"); });
        Do("wait 4.5", "tap farm");
        // Owned pens with room show green, the full pen red, and the unowned fourth fades to alpha
        // 0.2. Tapping the fourth leaves the list open, while tapping an owned pen loads it and
        // closes the list.
        Assert.Equal(Tool.getColor(55, 169, 55), TextColor("farm/items/0/Text"));
        Assert.Equal(Tool.getColor(55, 169, 55), TextColor("farm/items/1/Text"));
        Assert.Equal(Color.red, TextColor("farm/items/2/Text"));
        Assert.Equal(0.2f, TextColor("farm/items/3/Text").a);
        Assert.Contains("[farm/back]", Do("tap 3", "look"));
        var look = Do("tap 1", "look");
        // The second pen is loaded, and none of the starting pets appear in it.
        Assert.Contains("gameScence/up/farm/Text: 饲养圈2", look);
        Assert.DoesNotContain("pet ", look);
        Assert.DoesNotContain("[farm/back]", look);
        Assert.Contains("pet 3 at", Do("tap farm", "tap 0", "look"));
    }

    [Fact]
    public void MarketSellsEggsAndPens()
    {
        New();
        var look = Do("wait 7", "tap sell", "look");
        Assert.Contains("sell/up/0/Image/Text: x1", look);
        Assert.Contains("sell/up/3/Image/Text: x1", look);
        Assert.Contains("sell/buy_farm/Text: $1200", look);
        // Money falls from $5000 to $3300. With the $1200 pen, that leaves $500 for the egg, and
        // both counters go from x1 to x2.
        look = Do("tap sell0", "wait 1.6", "tap buy_farm", "wait 1.6", "look");
        Assert.Contains("sell/up/0/Image/Text: x2", look);
        Assert.Contains("sell/up/3/Image/Text: x2", look);
        Assert.Contains("gameScence/up/money: $3300", look);
        // $2999 is not enough for item 2, and the in-app button only reports that it is not open
        // yet.
        PlayerPrefs.SetInt("money", 2999);
        Assert.Contains("玩家大大,没钱了!", Do("tap sell2", "wait 0.5", "look"));
        Assert.Contains("还没开通,敬请期待", Do("wait 3", "tap iap", "wait 0.5", "look"));
    }

    // A full bar costs $3000; less money buys the share it pays for.
    [Fact]
    public void BuyingFoodPaysForTheMissingShare()
    {
        New();
        // A full bar is $3000, so filling from 0.60 costs 0.4 × 3000 = 1200 and leaves $3800.
        // Buying again with a full bar is refused.
        Do("wait 7", "tap buy_food", "wait 1.6");
        Assert.Equal(1f, PlayerPrefs.GetFloat("food"));
        Assert.Equal(3800, PlayerPrefs.GetInt("money"));
        Assert.Contains("饲料已满", Do("tap buy_food", "wait 0.5", "look"));
        PlayerPrefs.SetFloat("food", 0.5f);
        // $600 buys 600 / 3000 = 0.2 of a bar, so food goes from 0.5 to 0.7 and money to 0.
        PlayerPrefs.SetInt("money", 600);
        Do("wait 3", "tap buy_food", "wait 1.6");
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("food"), 3);
        Assert.Equal(0, PlayerPrefs.GetInt("money"));
        Assert.Contains("玩家大大,没钱了!", Do("tap buy_food", "wait 0.5", "look"));
    }

    // The request's grade, sex and minimum weight pick the pets; the bonus is 30% + 10% a grade.
    [Fact]
    public void SpecialBuyerTakesTheMatchingPets()
    {
        New(set: () =>
        {
            PlayerPrefs.SetInt("sellSpe_day", DateTime.Now.Day);
            // The request fields are grade 0, sex 0, minimum 0.4 kg and a count of 2. The day is
            // set to today so the request is shown.
            PlayerPrefs.SetString("sellSpe_info", "0,0,0.4,2");
            PlayerPrefs.SetInt("sellSpe", 2);
        });
        var look = Do("wait 7", "tap sell_spe", "look");
        Assert.Contains("某人重金求购骚脑2只: 普通, 雄性, 0.4kg以上", look);
        look = Do("tap sell_", "look");
        // Rows are named price,pet. Pets 0 and 2 match and pet 1 does not. The grade-0 bonus is
        // 30%, so $75 on $250 gives $325, and selling pet 0 raises $5000 to $5325.
        Assert.Contains("[sell_spe/snView/Viewport/Content/325,0]", look);
        Assert.Contains("[sell_spe/snView/Viewport/Content/325,2]", look);
        Assert.DoesNotContain(",1]", look);
        Assert.Contains("+$75", look);
        look = Do("tap 325,0", "wait 1.6", "look");
        Assert.Contains("gameScence/up/money: $5325", look);
        Assert.Contains("某人重金求购骚脑1只", look);
        Assert.DoesNotContain("pet 0 ", look);
        // Selling the second pet completes the request and sets sellSpe_info to -.
        Assert.Contains("交易完成", Do("tap 325,2", "wait 2", "look"));
        Assert.Equal("-", Do("wait 3") + PlayerPrefs.GetString("sellSpe_info"));

        // A 40 kg minimum matches no pet, and a request of - shows that there is none today.
        PlayerPrefs.SetString("sellSpe_info", "0,1,40,1");
        Assert.Contains("没有符合条件的骚脑", Do("tap sell_spe", "tap sell_", "wait 0.5", "look"));
        PlayerPrefs.SetString("sellSpe_info", "-");
        Assert.Contains("今天没求购信息", Do("wait 3", "tap backSell_spe", "tap sell_spe", "look"));
    }

    [Fact]
    public void HandbookShowsEachKindHad()
    {
        New();
        var look = Do("wait 7", "tap handBook", "look");
        // One head is shown for each kind already owned, four at a new game. Closing the handbook
        // empties its container.
        Assert.Equal(4, look.Split("[handBook/hb0/head]").Length - 1);
        Assert.DoesNotContain("handBook/hb", Do("tap backHB", "wait 0.1", "look"));
        Assert.Equal(0, GameObject.Find("Canvas").transform.Find("handBook/hb0").childCount);
    }

    [Fact]
    public void SettingsTurnSoundOffAndClearTheSave()
    {
        New();
        Do("wait 7", "tap set", "tap sound");
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        // auSources[0].plays counts sounds played, so an unchanged count after a tap shows the
        // mute held.
        var speaker = Game.instance.auSources[0];
        int plays = speaker.plays;
        Do("tap set/back", "tap sell");
        Assert.Equal(plays, speaker.plays);
        // Sound off is saved and shown as off after a restart. Turning it back on makes the next
        // tap play.
        Restart();
        Assert.Contains("set/sound: off", Do("wait 4.5", "tap set", "look"));
        speaker = Game.instance.auSources[0];
        plays = speaker.plays;
        Do("tap sound", "tap sell");
        Assert.True(speaker.plays > plays);

        PlayerPrefs.SetInt("money", 7);
        PlayerPrefs.SetString("farm0", ",1,");
        // Clear resets the save to a new game even though money and pen 0 were just changed:
        // $5000, the four starting pets, one egg and no intro.
        var look = Do("tap set", "tap clear", "wait 1", "look");
        Assert.Contains("gameScence/up/money: $5000", look);
        for (int i = 0; i < 4; i++) Assert.Contains("pet " + i + " at", look);
        Assert.DoesNotContain("flash", look);
        Assert.Equal(1, PlayerPrefs.GetInt("egg0", 1));
    }

    [Fact]
    public void HalvesSlideToTheSecondHalfAndBack()
    {
        New();
        var acts = GameObject.Find("Canvas").transform.Find("gameScence/mid/acts");
        Do("wait 7", "tap into1", "wait 0.5");
        // The second half slides the acts container 1280 to the left and sets currentAct_index to
        // 1.
        Assert.Equal(-1280, acts.localPosition.x);
        Assert.Equal(1, Game.instance.currentAct_index);
        Do("tap into0", "wait 0.5");
        Assert.Equal(0, acts.localPosition.x);
    }

    [Fact]
    public void RewardedAdPaysAndInterstitialReloads()
    {
        New();
        // A rewarded ad adds $800 to the starting $5000.
        Assert.Contains("money_str: +$800", Do("wait 7", "tap showAd", "wait 0.1", "look"));
        Assert.Contains("gameScence/up/money: $5800", Do("look"));
        var ad = admob.Admob.Instance();
        // Showing an interstitial uses it up, and another is ready after about five seconds.
        Game.instance.showInster();
        Assert.False(ad.isInterstitialReady());
        Do("wait 5.1");
        Assert.True(ad.isInterstitialReady());
    }

    [Fact]
    public void ButtonsWaitForTheScreenLock()
    {
        New();
        // showAd locks the screen, so the sell tap right after it is dropped. After 1.6 the same
        // tap opens the market.
        Do("wait 7", "tap showAd", "tap sell");
        Assert.DoesNotContain("sell/up", Do("look"));
        Assert.Contains("sell/up", Do("wait 1.6", "tap sell", "look"));
    }
}
