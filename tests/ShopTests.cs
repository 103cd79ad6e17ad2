/*
 * Drives the shop from the main city's button. OpenShop opens the shop and picks a tab, and Buy
 * taps a card's buy button; cards sit under Grid, named by good id. A purchase then goes through
 * the message box, through the buy dialog for props bought by count, or, when money is short, to
 * the coin shop, the diamond mall or a version-specific route. Tests check the role in memory, the
 * saved UserInfo, the SDK calls, the hint label, the buy sound and the card's switch from btn to
 * btnoff.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop window and its cards, the message box and the buy dialog, from the main city.</summary>
public class ShopTests : GameHost
{
    /// <summary>
    /// A card's path is Grid, then the good id, then the node inside the card.
    /// </summary>
    const string Grid = "content/CC/content/ItemList/uiGrid/";

    /// <summary>The main city's shop button, then the tab.</summary>
    static void OpenShop(int tab)
    {
        Tap("uimaincity", "content/LC/content/items03/pic");
        Tap("shopui", "content/CC/content/tab/" + tab);
    }

    static void Buy(int id)
    {
        Tap("shopui", Grid + id + "/content/btn");
    }

    static bool Active(string view, string path)
    {
        // activeSelf reads the node's own flag, not whether its parents are shown.
        return Node(view, path).activeSelf;
    }

    internal static string ShopHint()
    {
        // The hint sits under the UI camera's parent rather than inside the shop view, so it is
        // found from the camera.
        return IHelp.GetUICamera().transform.parent.FindChild("hintui/shophint/Label").GetComponent<UILabel>().text;
    }

    static bool BuySoundPlayed()
    {
        // The purchase sound plays from an AudioSource on content/CC, and isPlaying is read right
        // after the tap.
        return Node("shopui", "content/CC").GetComponent<AudioSource>().isPlaying;
    }

    static UserInfo Saved()
    {
        // Reads the row straight from the local DB, to show that a purchase was written and not
        // only applied to the role.
        return DBUserInfoManager.GetUserInfo(SystemInfo.deviceUniqueIdentifier);
    }

    [Fact]
    public void EachTabListsItsGoodsAsTheShopsCards()
    {
        // Tab 2 lists heroes. Hero 3000017 costs 300 and shows the diamond sprite and four stars,
        // while only hero 3000016 shows the hot mark.
        OpenShop(2);
        Assert.Equal("暗影刺客", Text("shopui", Grid + "3000017/content/kuangbg/name"));
        Assert.Equal("300", Text("shopui", Grid + "3000017/content/btn/goldnum"));
        Assert.Equal("diamond", Node("shopui", Grid + "3000017/content/btn/bg2").GetComponent<UISprite>().spriteName);
        Assert.True(Active("shopui", Grid + "3000017/content/stars/star4"));
        Assert.False(Active("shopui", Grid + "3000017/content/stars/star5"));
        Assert.True(Active("shopui", Grid + "3000016/content/hot"));
        Assert.False(Active("shopui", Grid + "3000017/content/hot"));
        Tap("shopui", "content/CC/content/tab/3");
        // Switching tabs rebuilds the grid, so tab 3 no longer holds the hero card.
        Assert.Null(View("shopui").FindChild(Grid + "3000017"));
        Assert.Equal("30000", Text("shopui", Grid + "4102/content/btn/goldnum"));
        // Equipment on tab 3 is priced in coins, which the gold sprite shows.
        Assert.Equal("gold", Node("shopui", Grid + "4102/content/btn/bg2").GetComponent<UISprite>().spriteName);
        Tap("shopui", "content/CC/content/tab/4");
        // On partner cards the name sits one level deeper, under kuangbg/bg1.
        Assert.Equal("冰狼伙伴", Text("shopui", Grid + "4000008/content/kuangbg/bg1/name"));
        Tap("shopui", "content/CC/content/tab/5");
        Assert.Equal("生命宝石", Text("shopui", Grid + "6003/content/kuangbg/name"));
        Tap("shopui", "content/CC/content/tab/6");
        Assert.Equal("复活药剂", Text("shopui", Grid + "4005/content/kuangbg/name"));
        Tap("shopui", "content/CC/content/tab/1");
        Transform grid = Node("shopui", "content/CC/content/ItemList/uiGrid").transform;
        // Tab 1 mixes one hero, one equipment and one gem, in this order.
        Assert.Equal(new[] { "3000016", "4102", "6001" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
        Tap("shopui", "content/CC/content/btn/closebtn");
        Assert.Null(View("shopui"));
    }

    [Fact]
    public void BuyingAHeroThroughTheBoxTakesItsPriceGrantsAndSavesIt()
    {
        // The 350 diamonds given here, less the 300 price, leave 50.
        Role.AddGold(350);
        OpenShop(2);
        Buy(3000017);
        // The box title embeds the hero's name with a color tag, and the text carries the 300
        // price.
        Assert.Equal("购买[ffcc33]暗影刺客", Text("msgboxui", "content/CC/txt/Label"));
        Assert.Equal("确定花费300钻石购买吗？", Text("msgboxui", "content/CC/txt"));
        Tap("msgboxui", "content/CC/btncontinue");
        Assert.Null(View("msgboxui"));
        Assert.Equal(50, Role.GetGold());
        Assert.Contains(Role.GetNpcs(), n => n.npcId == 3000017);
        Assert.Equal("购买成功", ShopHint());
        Assert.True(BuySoundPlayed());
        // After the purchase the card hides btn and shows btnoff, so the hero cannot be bought a
        // second time.
        Assert.False(Active("shopui", Grid + "3000017/content/btn"));
        Assert.True(Active("shopui", Grid + "3000017/content/btnoff"));
        // Both the gold and the new npc row are already in the DB without a restart.
        Assert.Equal(50, Saved().gold);
        Assert.Contains(DBUserInfoManager.GetUserNpcs(), n => n.npcId == 3000017);
    }

    [Fact]
    public void CancellingTheBoxBuysNothing()
    {
        Role.AddCoin(50000);
        OpenShop(2);
        Buy(3000016);
        Assert.Equal("确定花费50000金币购买吗？", Text("msgboxui", "content/CC/txt"));
        // Closing with btnclose leaves the coins, the heroes and the buy button as they were.
        Tap("msgboxui", "content/CC/btnclose");
        Assert.Null(View("msgboxui"));
        Assert.Equal(50000, Role.GetCoin());
        Assert.DoesNotContain(Role.GetNpcs(), n => n.npcId == 3000016);
        Assert.True(Active("shopui", Grid + "3000016/content/btn"));
    }

    [Fact]
    public void BuyingEquipmentWithAllItsCoinsGrantsItAndMovesItsTask()
    {
        // This is exactly the price of 4101, so a purchase with equal funds goes through and
        // leaves 0.
        Role.AddCoin(20000);
        OpenShop(3);
        Buy(4101);
        Assert.Equal("确定花费20000金币购买吗？", Text("msgboxui", "content/CC/txt"));
        Tap("msgboxui", "content/CC/btncontinue");
        Assert.Equal(0, Role.GetCoin());
        Assert.Equal(0, Saved().coin);
        Assert.Contains(DBUserInfoManager.GetUserItems(), i => i.itemid == 4101 && i.itemnum == 1);
        // The SDK gets a BuyItem report for 4101 with a count of 1, and task 10 reaches progress
        // 100.
        Assert.Contains("BuyItem 4101, 1, 10", SdkStandIn.Calls);
        Assert.Contains(DBUserInfoManager.GetUserTasks(), t => t.id == 10 && t.progress == "100");
        Assert.True(Active("shopui", Grid + "4101/content/btnoff"));
    }

    [Fact]
    public void GemsStayOnSaleAndStack()
    {
        // Two gems spend all 100 diamonds. The gem's buy button stays active, and the second gem
        // stacks onto a single row of 2.
        Role.AddGold(100);
        OpenShop(5);
        Buy(6001);
        Tap("msgboxui", "content/CC/btncontinue");
        Buy(6001);
        Tap("msgboxui", "content/CC/btncontinue");
        Assert.Equal(0, Role.GetGold());
        Assert.Equal(2, Role.GetItemNum(6001));
        Assert.Contains(DBUserInfoManager.GetUserItems(), i => i.itemid == 6001 && i.itemnum == 2);
        // Buying a gem also writes task 8.
        Assert.Contains(DBUserInfoManager.GetUserTasks(), t => t.id == 8);
        Assert.Equal("购买成功", ShopHint());
    }

    [Fact]
    public void BuyingAPartnerAsksFirstAndSavesIt()
    {
        // The role holds 400 diamonds and none remain afterward, so the partner took all 400.
        Role.AddGold(400);
        OpenShop(4);
        Buy(4000009);
        Assert.Equal("确定购买该伙伴吗？", Text("msgboxui", "content/CC/txt"));
        // A partner's box hides the title label and shows only the question.
        Assert.False(Active("msgboxui", "content/CC/txt/Label"));
        Tap("msgboxui", "content/CC/btncontinue");
        Assert.Equal(0, Role.GetGold());
        Assert.True(Role.HasOcc(4000009));
        // occs is saved as a comma-separated list, so a substring check finds the new occ.
        Assert.Contains("4000009", Saved().occs);
        Assert.True(BuySoundPlayed());
        Assert.True(Active("shopui", Grid + "4000009/content/btnoff"));
    }

    [Fact]
    public void ARecommendedGoodBoughtShowsAsBoughtOnItsOwnTab()
    {
        Role.AddCoin(30000);
        // Bought from tab 1, 4102 shows as bought there and again on tab 3, so cards on every tab
        // follow the role's items.
        OpenShop(1);
        Buy(4102);
        Assert.Equal("确定花费30000金币购买吗？", Text("msgboxui", "content/CC/txt"));
        Tap("msgboxui", "content/CC/btncontinue");
        Assert.Equal(0, Role.GetCoin());
        Assert.NotNull(Role.HasItem(4102));
        Assert.True(Active("shopui", Grid + "4102/content/btnoff"));
        Tap("shopui", "content/CC/content/tab/3");
        Assert.True(Active("shopui", Grid + "4102/content/btnoff"));
    }

    [Fact]
    public void PropsAreBoughtByCountThroughTheBuyDialog()
    {
        // The 50 diamonds less the 10 left over make 40 for two, so one costs 20.
        Role.AddGold(50);
        OpenShop(6);
        Buy(4005);
        // The dialog starts at 1, and two adds and one reduce bring it to 2.
        Assert.Equal("1", Text("buyui", "content/CC/num"));
        Tap("buyui", "content/CC/add");
        Tap("buyui", "content/CC/add");
        Tap("buyui", "content/CC/reduce");
        Assert.Equal("2", Text("buyui", "content/CC/num"));
        Tap("buyui", "content/CC/btncontinue");
        Assert.Null(View("buyui"));
        Assert.Equal(10, Role.GetGold());
        Assert.Equal(2, Role.GetItemNum(4005));
        Assert.Contains(DBUserInfoManager.GetUserItems(), i => i.itemid == 4005 && i.itemnum == 2);
        Assert.True(BuySoundPlayed());
    }

    [Fact]
    public void TooManyPropsForTheDiamondsOpenTheDiamondMallAndBuyNothing()
    {
        // Three at 20 cost 60, more than the 50 held, so confirming opens the diamond mall, closes
        // the dialog and buys nothing.
        Role.AddGold(50);
        OpenShop(6);
        Buy(4005);
        Tap("buyui", "content/CC/add");
        Tap("buyui", "content/CC/add");
        Tap("buyui", "content/CC/btncontinue");
        Assert.NotNull(View("diamondshopui"));
        Assert.Null(View("buyui"));
        Assert.Equal(50, Role.GetGold());
        Assert.Null(Role.HasItem(4005));
    }

    [Fact]
    public void TooFewCoinsOpenTheCoinShopAndTooFewDiamondsTheDiamondMall()
    {
        // Being one coin short of the 50000 hero opens the coin shop straight away without a box;
        // the 300-diamond hero then opens the mall.
        Role.AddCoin(49999);
        OpenShop(2);
        Buy(3000016);
        Assert.NotNull(View("goldshopui"));
        Assert.Null(View("msgboxui"));
        Buy(3000017);
        Assert.NotNull(View("diamondshopui"));
        Assert.Equal(49999, Role.GetCoin());
        Assert.DoesNotContain(Role.GetNpcs(), n => n.npcId == 3000016 || n.npcId == 3000017);
    }

    [Fact]
    public void OtherGreenVersionsSendAShortageToTheTopUpOfferOrStraightToPayment()
    {
        // For Macao the shortage opens notdiamondshopui. For RENBENEX both shortages go straight
        // to pay calls, and neither version changes the role.
        LHelp.GreenVersionNotGoldCase(GreenVersions.Macao);
        Assert.NotNull(View("notdiamondshopui"));
        int coin = Role.GetCoin();
        int gold = Role.GetGold();
        LHelp.GreenVersionNotGoldCase(GreenVersions.RENBENEX);
        LHelp.GreenVersionNotDiamondCase(GreenVersions.RENBENEX);
        // GetRange takes the last two calls, the coin one first and then the diamond one.
        Assert.Equal(new[] { "DXIGame.Pay Coin_300000", "DXIGame.Pay Gold_300" }, SdkStandIn.Calls.GetRange(SdkStandIn.Calls.Count - 2, 2));
        Assert.Equal(coin, Role.GetCoin());
        Assert.Equal(gold, Role.GetGold());
    }

    [Fact]
    public void APartnerTooDearAsksToGoForCoins()
    {
        // With no coins, partner 4000008 asks first; continuing opens the coin shop and grants
        // nothing.
        OpenShop(4);
        Buy(4000008);
        Assert.Equal("金币不足，是否前往获取金币？", Text("msgboxui", "content/CC/txt"));
        Tap("msgboxui", "content/CC/btncontinue");
        Assert.NotNull(View("goldshopui"));
        Assert.False(Role.HasOcc(4000008));
    }

    [Fact]
    public void TheCardsIconsOpenTheirDetailPopups()
    {
        OpenShop(1);
        Tap("shopui", Grid + "3000016/content/head/icon");
        Assert.Equal("寒冰法师", Text("herodetailui", "content/CC/content/carditem/name"));
        Tap("herodetailui", "content/CC/content/btn/close");
        Tap("shopui", "content/CC/content/tab/2");
        Tap("shopui", Grid + "3000018/content/head/icon");
        Assert.Equal("圣光骑士", Text("herodetailui", "content/CC/content/carditem/name"));
        Tap("herodetailui", "content/CC/content/btn/close");
        Tap("shopui", "content/CC/content/tab/4");
        Tap("shopui", Grid + "4000009/content/head/icon");
        Assert.Equal("雷鹰伙伴", Text("parnterdetailui", "content/CC/content/carditem/name"));
        Tap("parnterdetailui", "content/CC/content/btn/close");
        Tap("shopui", "content/CC/content/tab/5");
        Tap("shopui", Grid + "6002/content/head/icon");
        Assert.Equal("防御宝石", Text("itemdetailui", "content/CC/name"));
        Tap("itemdetailui", "mask");
        Tap("shopui", "content/CC/content/tab/3");
        Tap("shopui", Grid + "4103/content/head/icon");
        // For equipment the test checks the id passed to the detail controller and that
        // equipdetailui is open.
        Assert.Equal(4103, EquitmentDetailController.getInstance().GetData());
        Assert.NotNull(View("equipdetailui"));
    }
}
