/*
 * Drives the VIP, gift shop, suit bag and holiday gift windows through taps from the main city and
 * the notice, and checks what each window shows and what a purchase changes on the role. Each test
 * starts from a fresh save in the main city through the GameHost constructor. A pay id marked with
 * SdkStandIn.MarkPaid before the tap takes the granted path. Without that mark, the tests expect
 * the pay call to be recorded and the role left unchanged. Bought and GetAstrictshops read the
 * role's purchase list, and LastSdkCall reads the newest recorded call.
 */
using System.Collections.Generic;
using LSharpDLL;
using UnityEngine;
using Xunit;

/// <summary>The VIP, gift pack, holiday gift and suit bag screens, opened from the main city and the notice, and tapped.</summary>
public class GiftTests : GameHost
{
    /// <summary>
    /// Prefix of the VIP window's pages; the next segment is the VIP level, so Page +
    /// "3/tcom/btn/btn" is level 3's pay button.
    /// </summary>
    const string Page = "content/CC/content/scrollview/uigrid/";
    /// <summary>
    /// Prefix of the gift shop's pack panels, each child named by its gift id such as 1025; the
    /// type1 or type3 segment after it differs per pack.
    /// </summary>
    const string Info = "content/CC/content/info/itemlist/uigrid/";
    /// <summary>
    /// Prefix of the gift shop's tabs, one per gift id, each with an on and an off child; tapping
    /// off selects that pack and shows its panel.
    /// </summary>
    const string Tab = "content/CC/content/tab/itemlist/uigrid/gifttab/";
    /// <summary>
    /// Prefix of the suit bag carousel; children 0, 1 and 2 are the bags, and a bag's 2/effect
    /// child is active while that bag is the selected one.
    /// </summary>
    const string Bags = "content/CC/content/scrollview/uigrid1/";

    /// <summary>
    /// Reads the newest entry of SdkStandIn.Calls; with no recorded call the index is -1 and the
    /// list throws.
    /// </summary>
    static string LastSdkCall()
    {
        return SdkStandIn.Calls[SdkStandIn.Calls.Count - 1];
    }


    /// <summary>
    /// Counts every occurrence of giftId in the purchase list, which keeps one entry per purchase,
    /// so a pack bought twice gives 2.
    /// </summary>
    static int Bought(string giftId)
    {
        return Role.GetAstrictshops().FindAll(id => id == giftId).Count;
    }

    [Fact]
    public void TheVipWindowShowsEachLevelsRewardsAndTheLevelReachedAndAnUnpaidLevelChangesNothing()
    {
        // VIP 2 is set first, so page 2 shows as reached and page 3 is the next level to pay for.
        Role.SetVip(2);
        Tap("uimaincity", "content/LC/content/items01/pic");
        Assert.Equal("5000", Text("vipui", Page + "1/info/d/1/num"));
        Assert.Equal("force/icons/item/gold", Node("vipui", Page + "1/info/d/2/icon").GetComponent<AsynTexture>().path);
        // the partner card of level 4 is framed by the partner's quality
        Assert.Equal(LHelp.GetFrameSpriteNameByQuality(5), Node("vipui", Page + "4/info/d/7/kuang").GetComponent<UISprite>().spriteName);
        Assert.True(Node("vipui", Page + "2/become").activeSelf);
        Assert.False(Node("vipui", Page + "2/tcom").activeSelf);
        // Page 3's text states the charge still missing from VIP 2.
        Assert.Equal("再充值60元即可成为", Text("vipui", Page + "3/tcom/table"));
        // Unpaid tap on level 3: the Vip_3 pay call is recorded and the level stays at 2.
        Tap("vipui", Page + "3/tcom/btn/btn");
        Assert.Contains("RENBENEXGame.Pay Vip_3", SdkStandIn.Calls);
        Assert.Equal(2, Role.GetVip());
        Tap("vipui", "top/close");
        Assert.Null(View("vipui"));
    }

    [Fact]
    public void APaidVipLevelRaisesOnlyThatPagesLevelShowsItsHeroAndPaysTheMissedVipSignInRewards()
    {
        // The sign-in mark "2-0" is set before paying; after VIP 1 is paid the missed days are
        // paid out and "2-1" is recorded.
        Role.MarkSign("2-0");
        int coin = Role.GetCoin();
        int gold = Role.GetGold();
        Tap("uimaincity", "content/LC/content/items01/pic");
        // Marking Vip_1 as paid before the tap makes the pay button grant the level.
        SdkStandIn.MarkPaid("Vip_1");
        Tap("vipui", Page + "1/tcom/btn/btn");
        Assert.Equal(1, Role.GetVip());
        Assert.Equal("寒冰法师", Text("vipui", "content/CC/content/getcomposepanel/card/name"));
        // 4.6 s, about 138 frames of 1/30 s, lets the hero card close and the reward hints appear.
        Run(4.6f);
        // days 1 and 2 of VIP 1: 5000 coins and 20 diamonds
        Assert.Equal(new List<string> { "获得金币", "获得钻石" }, Hints());
        Assert.Equal(coin + 5000, Role.GetCoin());
        Assert.Equal(gold + 20, Role.GetGold());
        Assert.Contains("2-1", Role.GetSign());
        Assert.False(Node("vipui", "content/CC/content/getcomposepanel").activeSelf);
        Assert.True(Node("vipui", Page + "1/become").activeSelf);
    }

    [Fact]
    public void EachHeroOfAPaidVipLevelShowsItsFullTimeEvenWhenTheOneBeforeIsTappedAway()
    {
        Tap("uimaincity", "content/LC/content/items01/pic");
        SdkStandIn.MarkPaid("Vip_2");
        Tap("vipui", Page + "2/tcom/btn/btn");
        Assert.Equal("寒冰法师", Text("vipui", "content/CC/content/getcomposepanel/card/name"));
        Run(1.5f);
        // The first hero is tapped away after 1.5 s; the second must still get its own full time:
        // still shown 3 s later, gone 0.6 s after that.
        Tap("vipui", "content/CC/content/getcomposepanel/hint");
        Assert.Equal("暗影刺客", Text("vipui", "content/CC/content/getcomposepanel/card/name"));
        Run(3f);
        Assert.True(Node("vipui", "content/CC/content/getcomposepanel").activeSelf);
        Run(0.6f);
        Assert.False(Node("vipui", "content/CC/content/getcomposepanel").activeSelf);
    }

    [Fact]
    public void TheGiftShopShowsThePacksTabsPricesAndLimitsAndAnUnpaidPackChangesNothing()
    {
        // LB items08 in the city opens the gift shop with pack 1025's tab selected and its panel
        // shown.
        Tap("uimaincity", "content/LB/content/items08/pic");
        Assert.Equal("超值豪华礼包", Text("giftshopping", Tab + "1025/on/Label"));
        Assert.True(Node("giftshopping", Tab + "1025/on").activeSelf);
        Assert.True(Node("giftshopping", Info + "1025").activeSelf);
        Assert.Equal("现价：10元", Text("giftshopping", Info + "1025/type1/xiangouxia/sprite/now"));
        Assert.Equal("h1", Node("giftshopping", Info + "1025/type1/xiangouxia/astrict/num").GetComponent<UISprite>().spriteName);
        // Switching to pack 1028's tab hides 1025's panel.
        Tap("giftshopping", Tab + "1028/off");
        Assert.False(Node("giftshopping", Info + "1025").activeSelf);
        Assert.Equal("复活药剂x5", Text("giftshopping", Info + "1028/type3/0/num"));
        int items = Role.GetItemNum(4005);
        // Unpaid tap: the Gift_1028 pay call is expected, with no items granted and nothing added
        // to the purchase list.
        Tap("giftshopping", Info + "1028/type3/btn");
        Assert.Equal("DXIGame.Pay Gift_1028", LastSdkCall());
        Assert.Equal(items, Role.GetItemNum(4005));
        Assert.Empty(Role.GetAstrictshops());
        Tap("giftshopping", "content/CC/content/bg/btn/closebtn");
        Assert.Null(View("giftshopping"));
    }

    [Fact]
    public void APaidPackGrantsItsGoodsOnceRecordsThePurchaseAndIsThenBoughtOut()
    {
        Tap("uimaincity", "content/LB/content/items08/pic");
        int heroes = Role.GetNpcs().Count;
        int items = Role.GetItemNum(4005);
        // With Gift_1025 marked paid, the tap grants one hero and 5 of item 4005 and records
        // exactly one purchase.
        SdkStandIn.MarkPaid("Gift_1025");
        Tap("giftshopping", Info + "1025/type1/btn");
        Assert.Equal(heroes + 1, Role.GetNpcs().Count);
        Assert.Equal(items + 5, Role.GetItemNum(4005));
        Assert.Equal(1, Bought("1025"));
        // A bought-out pack's button loses its collider, so it can't be tapped again, and its
        // limit marker hides.
        Assert.False(Node("giftshopping", Info + "1025/type1/btn").GetComponent<BoxCollider>().enabled);
        Assert.False(Node("giftshopping", Info + "1025/type1/xiangouxia/astrict").activeSelf);
        Assert.True(Role.CheckSuitLimit());
    }

    [Fact]
    public void APaidAnswerReachesOnlyThePackWhosePayIdItNames()
    {
        Tap("uimaincity", "content/LB/content/items08/pic");
        int items = Role.GetItemNum(4005);
        int gold = Role.GetGold();
        // PlayCallBack delivers a pay answer directly. Gift_102 is a prefix of the pack ids but
        // names none of them, so it must grant nothing. Gift_1028 grants 5 of item 4005 and 100
        // diamonds.
        LSharpInterface.PlayCallBack("Gift_102");
        LSharpInterface.PlayCallBack("Gift_1028");
        Assert.Equal(new List<string> { "1028" }, Role.GetAstrictshops());
        Assert.Equal(items + 5, Role.GetItemNum(4005));
        Assert.Equal(gold + 100, Role.GetGold());
    }

    [Fact]
    public void APackBoughtUpToItsLimitOpensBoughtOutAndAnUnlimitedOneStaysBuyable()
    {
        // 1024 is recorded once and 1028 twice before the shop opens: one purchase buys out 1024,
        // while 1028 stays buyable after two.
        Role.SetAstrictshop("1024");
        Role.SetAstrictshop("1028");
        Role.SetAstrictshop("1028");
        Tap("uimaincity", "content/LB/content/items08/pic");
        Tap("giftshopping", Tab + "1024/off");
        Assert.False(Node("giftshopping", Info + "1024/type1/btn").GetComponent<BoxCollider>().enabled);
        Assert.True(Node("giftshopping", Info + "1028/type3/btn").GetComponent<BoxCollider>().enabled);
        // 1025 was never bought, so its limit sprite shows the same h1 as in a fresh shop.
        Assert.Equal("h1", Node("giftshopping", Info + "1025/type1/xiangouxia/astrict/num").GetComponent<UISprite>().spriteName);
        Assert.False(Role.CheckGiftShopOverCount("1024", 1));
    }

    [Fact]
    public void TheSuitBagCarouselTurnsCountsDownToTheNextBagAndAsksPaymentToBuy()
    {
        // RC items03 opens the suit bag window with bag 0 selected.
        Tap("uimaincity", "content/RC/content/items03/pic");
        Assert.Equal("烈焰之剑x1", Text("suitgiftbagui", Bags + "0/0/num"));
        Assert.True(Node("suitgiftbagui", Bags + "0/2/effect").activeSelf);
        Assert.False(Node("suitgiftbagui", Bags + "1/2/effect").activeSelf);
        // One step right: after 1 s the grid sits at x = -500, one bag width, and bag 1 is
        // selected.
        Tap("suitgiftbagui", "content/CC/content/btn/Rbtn");
        Run(1f);
        Assert.Equal(-500f, Node("suitgiftbagui", "content/CC/content/scrollview/uigrid1").transform.localPosition.x);
        Assert.True(Node("suitgiftbagui", Bags + "1/2/effect").activeSelf);
        // Selecting a bag starts a 299 s countdown; after 299 s the selection has moved on to bag
        // 2 by itself and the countdown restarted, read as 298 to 300 to allow for frame rounding.
        Assert.Equal(299, SuitgiftbagController.getInstance().GetTime());
        Run(299f);
        Assert.True(Node("suitgiftbagui", Bags + "2/2/effect").activeSelf);
        Assert.False(Node("suitgiftbagui", Bags + "1/2/effect").activeSelf);
        Assert.InRange(SuitgiftbagController.getInstance().GetTime(), 298, 300);
        // Unpaid buy: the Suit_Charge pay call is recorded and no purchase.
        Tap("suitgiftbagui", "content/CC/content/btn/btn");
        Assert.Equal("DXIGame.Pay Suit_Charge", LastSdkCall());
        Assert.Empty(Role.GetAstrictshops());
        Tap("suitgiftbagui", "content/CC/content/bg/btn/closebtn");
        Tap("uimaincity", "content/RC/content/items03/pic");
        // After reopening, a step left puts the grid at x = 500 and moves bag 2 to x = -500; 500 +
        // (-500) = 0 centres bag 2, so the carousel wraps instead of stopping at an end.
        Tap("suitgiftbagui", "content/CC/content/btn/Lbtn");
        Run(1f);
        Assert.Equal(500f, Node("suitgiftbagui", "content/CC/content/scrollview/uigrid1").transform.localPosition.x);
        Assert.Equal(-500f, Node("suitgiftbagui", Bags + "2").transform.localPosition.x);
        Assert.True(Node("suitgiftbagui", Bags + "2/2/effect").activeSelf);
        // back to the right: the first bag again, alone in the centre, and the one bought
        Tap("suitgiftbagui", "content/CC/content/btn/Rbtn");
        Run(1f);
        Assert.Equal(0f, Node("suitgiftbagui", Bags + "0").transform.localPosition.x);
        Assert.Equal(-500f, Node("suitgiftbagui", Bags + "2").transform.localPosition.x);
        Assert.True(Node("suitgiftbagui", Bags + "0/2/effect").activeSelf);
        // Once Suit_Charge is marked paid, buying the centred first bag records pack 1021.
        SdkStandIn.MarkPaid("Suit_Charge");
        Tap("suitgiftbagui", "content/CC/content/btn/btn");
        Assert.Equal(new List<string> { "1021" }, Role.GetAstrictshops());
    }

    [Fact]
    public void TheNoticesCashTierGivesItsRewardOnceAndOpensTheHolidayGiftWhichIsRecordedOnceWhenPaid()
    {
        // Three purchases of 1023 stand as past payments, so after Return the notice opens with
        // its cash bar 108 wide and its first tier claimable.
        for (int i = 0; i < 3; i++)
        {
            Role.SetAstrictshop("1023");
        }
        Return();
        int coin = Role.GetCoin();
        Assert.Equal(108, Node("noticeui", "content/CC/btns/treasurebox/line/lineon").GetComponent<UISprite>().width);
        Tap("noticeui", "content/CC/btns/treasurebox/getBtn");
        Assert.Equal(coin + 10000, Role.GetCoin());
        Assert.Equal(50, Role.GetUserCashIndex());
        // The claim gives 10000 coins, sets the cash index to 50, closes the notice and opens the
        // holiday gift window.
        Assert.Null(View("noticeui"));

        Assert.Equal("暗影刺客", Text("holidaygiftsui", "content/CC/content/itemList/0/num"));
        // Star 3 of the hero entry is lit and star 4 is not.
        Assert.True(Node("holidaygiftsui", "content/CC/content/itemList/0/star/3").activeSelf);
        Assert.False(Node("holidaygiftsui", "content/CC/content/itemList/0/star/4").activeSelf);
        Assert.Equal("复活药剂x5", Text("holidaygiftsui", "content/CC/content/itemList/2/num"));
        Assert.Equal("原价：20元", Text("holidaygiftsui", "content/CC/content/xiangouxia/sprite/before"));
        int items = Role.GetItemNum(4005);
        // First buy tap is unpaid: the Gift_1025 pay call and no purchase; the second, marked
        // paid, records one purchase, grants 5 of item 4005 and closes the window.
        Tap("holidaygiftsui", "content/CC/content/buybtn");
        Assert.Equal("RENBENEXGame.Pay Gift_1025", LastSdkCall());
        Assert.Equal(0, Bought("1025"));
        SdkStandIn.MarkPaid("Gift_1025");
        Tap("holidaygiftsui", "content/CC/content/buybtn");
        Assert.Equal(1, Bought("1025"));
        Assert.Equal(items + 5, Role.GetItemNum(4005));
        Assert.Null(View("holidaygiftsui"));

        // After a restart the tier stays claimed: the button's collider is off and the label shows
        // the claimed text, so the reward is given once.
        Restart();
        Assert.False(Node("noticeui", "content/CC/btns/treasurebox/getBtn").GetComponent<BoxCollider>().enabled);
        Assert.Equal("已领取", Text("noticeui", "content/CC/btns/treasurebox/box1Label"));
    }
}
