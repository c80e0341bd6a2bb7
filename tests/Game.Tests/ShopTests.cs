using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

// Jobs 6 (shop upgrades), 7 (shop currency and boxes) and 8 (chapter select), pressed through the
// shop's own buttons as NGUI's camera would.
public class ShopTests
{
    const string Upgrade = "List_Upgrade/Scroll/UIGrid/NorListBox(Clone)/frame2";
    const string Weapons = "List_Item/Scroll/UIGrid/NorListBox(Clone)/frame2";
    const string Slot = "List_Shop/Scroll/UIGrid/ShopBox(Clone)/frame2";

    [Fact]
    public void UpgradesRiseForCoinsAndShortCoinsWarnChangingNothing() { Isolated.Run(Upgrades); }

    [Fact]
    public void BoxesCannonCoinsAndDiaPacksSpendTheirCurrency() { Isolated.Run(Purchases); }

    [Fact]
    public void RewardedAdsGiveFreeDiaRandomBoxesAndUnlockWeapons() { Isolated.Run(RewardedAds); }

    [Fact]
    public void ChapterSelectMovesOnlyThroughReachedChaptersAndStartsTheCheckpoint() { Isolated.Run(ChapterSelect); }

    // A returning player's title tap lands in the shop; frames run until its intro has finished.
    static UI_Shop ToShop(Action before = null)
    {
        Isolated.Boot();
        gameData.userData.PlayingCount = 1;
        if (before != null) before();
        Program.Run("click BTN_Start");
        UI_Shop shop = null;
        Isolated.RunUntil(() => (shop = Object.FindObjectOfType<UI_Shop>()) != null && shop.m_BtnReStart.activeSelf, 10);
        return shop;
    }

    static void Press(string name, int n = 1)
    {
        Assert.True(Program.Click(name, n));
        Program.Frames(Program.ReactFrames);
    }

    // The text of a label under the n-th box (1-based) of a shop list.
    static string Text(GameObject list, int n, string path)
    {
        Transform t = list.transform.Find("Scroll").Find("UIGrid").GetChild(n - 1);
        foreach (string name in path.Split('/')) t = t.Find(name);
        return t.GetComponent<UILabel>().text;
    }

    static ulong N(string s) { return ulong.Parse(s); }

    static void Upgrades()
    {
        UI_Shop shop = ToShop();
        gameData.coinDt.holdingCoin = "123456789";
        gameData.userData.itemUnLock = gameData.UserData.ItemUnLock.Machine | gameData.UserData.ItemUnLock.Rocket | gameData.UserData.ItemUnLock.Lazer;
        gameData.PlayerLevelData lv = gameData.playerLeveldt;
        gameData.CoinData c = gameData.coinDt;
        Press("BTN_Upgrade");
        string[] costs = { c.ballReinforceCost, c.ballCountReinforceCost, c.BarReinforceCost, c.miniGunReinforceCost };
        for (int i = 1; i <= 4; i++) Press(Upgrade, i);
        Press("BTN_Item");
        costs = costs.Concat(new[] { c.machineReinforceCost, c.rocketReinforceCost, c.lazerReinforceCost }).ToArray();
        for (int i = 1; i <= 3; i++) Press(Weapons, i);

        Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 2 }, new[] { lv.ballDmgLevel, lv.ballCountLevel, lv.barScaleLevel, lv.miniGunLevel, lv.machineGunLevel, lv.rocketLevel, lv.lazerLevel });
        string[] next = { c.ballReinforceCost, c.ballCountReinforceCost, c.BarReinforceCost, c.miniGunReinforceCost, c.machineReinforceCost, c.rocketReinforceCost, c.lazerReinforceCost };
        Assert.All(Enumerable.Range(0, 7), i => Assert.True(N(next[i]) > N(costs[i]), "cost " + i + " rises"));
        Assert.Equal((123456789UL - costs.Aggregate(0UL, (s, x) => s + N(x))).ToString(), c.holdingCoin);
        Assert.Equal("123.45b", shop.m_LabalCoinInfo.text);
        Assert.Equal("MachineGun_name LV.2", Text(shop.m_ListBoxs[0], 3, "frame1/title"));
        Assert.Equal(c.machineReinforceCost, Text(shop.m_ListBoxs[0], 3, "frame2/text"));

        // Too few coins: the coin warning opens and nothing changes; a large price shows in notation.
        c.holdingCoin = "1";
        c.ballReinforceCost = "98765432";
        Press("BTN_Upgrade");
        Assert.Equal("98.76b", Text(shop.m_ListBoxs[1], 1, "frame2/text"));
        Press(Upgrade, 1);
        Assert.True(PopUpManager.PopUpPurchaseFail.activeSelf);
        Assert.Equal("PurchaseFailCoin", PopUpManager.PopUpPurchaseFail.GetComponentInChildren<UILocalize>().key);
        Assert.Equal(2, lv.ballDmgLevel);
        Assert.Equal("1", c.holdingCoin);
        Assert.Equal("98765432", c.ballReinforceCost);

        // Sub-balls at their limit: no sale and no warning, the title reads MAX.
        PopUpManager.PopUpPurchaseFail.SetActive(false);
        c.holdingCoin = "99999";
        lv.ballCountLevel = gameConfig.level.subBallLevelLimit;
        Press(Upgrade, 2);
        Assert.Equal("99999", c.holdingCoin);
        Assert.Equal(gameConfig.level.subBallLevelLimit, lv.ballCountLevel);
        Assert.False(PopUpManager.PopUpPurchaseFail.activeSelf);
        Assert.Equal("SubBall_name LV.MAX", Text(shop.m_ListBoxs[1], 2, "frame1/title"));
    }

    static void Purchases()
    {
        UI_Shop shop = ToShop();
        gameData.CoinData c = gameData.coinDt;
        gameData.DiaData d = gameData.diaDt;

        // A random box for coins; its price grows with each box, up to ranItemDivideNum boxes.
        ulong coins = N(c.holdingCoin), price = N(c.randomBoxCost);
        int boxes = gameData.invenDt.ranItemNum;
        Press("SpecialBox1(Clone)/frame2");
        Assert.Equal(boxes + 1, gameData.invenDt.ranItemNum);
        Assert.Equal((coins - price).ToString(), c.holdingCoin);
        Assert.True(N(c.randomBoxCost) > price);
        Assert.Equal(c.randomBoxCost, Text(shop.m_ListBoxs[0], 1, "frame2/text"));
        Assert.True(PopUpManager.PopUpConfirmItemCount.activeSelf);
        c.randomBoxAccumNum = (int)gameConfig.cost.ranItemDivideNum - 1;
        string last = c.randomBoxCost;
        Press("SpecialBox1(Clone)/frame2");
        Assert.Equal(last, c.randomBoxCost);

        // The ultimate cannon for 2 dia; without them the dia warning opens and nothing changes.
        Press("SpecialBox2(Clone)/frame2");
        Assert.True(PopUpManager.PopUpPurchaseFail.activeSelf);
        Assert.Equal("PurchaseFailDia", PopUpManager.PopUpPurchaseFail.GetComponentInChildren<UILocalize>().key);
        Assert.Equal(0, gameData.invenDt.canonItemNum);
        d.freeDia = 1;
        d.chargeDia = 11;
        Press("SpecialBox2(Clone)/frame2");
        Assert.Equal(1, gameData.invenDt.canonItemNum);
        Assert.Equal(0UL, d.freeDia);
        Assert.Equal(10UL, d.chargeDia);
        Assert.Equal("10", shop.m_LabalDiaInfo.text);

        // Coins for 10 dia, once.
        Press("BTN_Shop");
        coins = N(c.holdingCoin);
        Press(Slot, 2);
        Assert.Equal(0UL, d.chargeDia);
        Assert.Equal((coins + N(c.shopGetCoinValueByDia)).ToString(), c.holdingCoin);
        Press(Slot, 2);
        Assert.Equal((coins + N(c.shopGetCoinValueByDia)).ToString(), c.holdingCoin);

        // In-app packs: the store answers unpaid; once it pays, the pack's dia and bonus are added and saved.
        Press(Slot, 3);
        Assert.Equal(0UL, d.chargeDia);
        StandardPurchasingModule.TestOnly_SetPaying(true);
        Press(Slot, 6);
        Assert.Equal(650UL, d.chargeDia);
        Assert.Equal("650", shop.m_LabalDiaInfo.text);
        Assert.Contains("\"chargeDia\":650", File.ReadAllText(Path.Combine(Application.persistentDataPath, "gameData")));
    }

    static void RewardedAds()
    {
        // The last play was yesterday: entering the shop refills the day's free dia and box ads.
        UI_Shop shop = ToShop(() =>
        {
            gameData.diaDt.freeDiaCount = 0;
            gameData.shopDt.ranItemAdverCount = 0;
            gameData.userData.playTimeLatest = DateTime.Now.AddDays(-1).Ticks;
        });
        Assert.Equal(gameConfig.shopDt.freeDiaCount_Day, gameData.diaDt.freeDiaCount);
        Assert.Equal(10, gameData.shopDt.ranItemAdverCount);

        // A random box from an ad, also after a box the coins could not pay for.
        gameData.coinDt.holdingCoin = "0";
        Press("SpecialBox1(Clone)/frame2");
        int boxes = gameData.invenDt.ranItemNum;
        Press("SpecialBox1(Clone)/frame3");
        Isolated.RunUntil(() => gameData.invenDt.ranItemNum == boxes + 1, 5);
        Assert.Equal("9/10", Text(shop.m_ListBoxs[0], 1, "frame3/text"));
        Assert.True(PopUpManager.PopUpConfirmItemCount.activeSelf);

        // Free dia: one per watched ad while the day's count lasts.
        Press("BTN_Shop");
        Press(Slot, 1);
        Isolated.RunUntil(() => gameData.diaDt.freeDia == 1, 5);
        Assert.Equal(gameConfig.shopDt.freeDiaCount_Day - 1, gameData.diaDt.freeDiaCount);
        Assert.Equal("4/5", Text(shop.m_ListBoxs[2], 1, "frame2/text"));
        Assert.Equal("1", shop.m_LabalDiaInfo.text);
        Assert.True(PopUpManager.PopUpAdver.activeSelf);
        gameData.diaDt.freeDiaCount = 0;
        Press(Slot, 1);
        Program.Frames(60);
        Assert.Equal(1UL, gameData.diaDt.freeDia);

        // The machine gun unlocks after its 5 watched ads.
        Press("BTN_Item");
        GameObject overlay = shop.GItemMachineBox.unLock;
        for (int ads = 1; ads <= gameConfig.ShopData.macineUnlockAdverCount; ads++)
        {
            Assert.True(overlay.activeSelf);
            Assert.Equal(gameData.UserData.ItemUnLock.AllLock, gameData.userData.itemUnLock);
            Press(Weapons, 1);
            Isolated.RunUntil(() => gameData.shopDt.machineItemUnlockAdverCount == 5 - ads, 5);
            if (ads == 1) Assert.Equal("4/5", Text(shop.m_ListBoxs[0], 3, "frame2/text"));
        }
        Assert.Equal(gameData.UserData.ItemUnLock.Machine, gameData.userData.itemUnLock);
        Assert.True(PopUpManager.PopUpUnlock.activeSelf);
        Assert.False(overlay.activeSelf);
        Assert.Equal(gameData.coinDt.machineReinforceCost, Text(shop.m_ListBoxs[0], 3, "frame2/text"));
        Assert.Equal(1, gameData.playerLeveldt.machineGunLevel);
    }

    static void ChapterSelect()
    {
        // Reached stage 60: chapters 1 to 3 (25 stages each), a planet every 5th stage.
        UI_Shop shop = ToShop(() =>
        {
            gameData.userData.reachStage = 60;
            gameData.userData.curChapter = 3;
        });
        PlanetGalleryView_NGUI gallery = shop.planetGallery;
        Isolated.RunUntil(() => gallery.IsPlanetLoaded && gallery.getCurrentCenterPlanetStage() == 60, 10);
        PlanetControl[] planets = gallery.GetComponentsInChildren<PlanetControl>();
        Assert.Equal(gameConfig.stage.FinalStage / 5, planets.Length);
        Assert.All(planets, p => Assert.Equal(int.Parse(p.name.Substring(7)) > 60, p.hiddenMark[0].gameObject.activeSelf));

        Func<string> at = () => gameData.userData.curChapter + "/" + gameGlobal.stageManager.StageCheckPoint + "/" + gallery.getCurrentCenterPlanetStage();
        Func<string, string> arrow = name => { Press(name); Program.Frames(90); return at(); };
        // Left goes to the chapter's start, then to earlier chapters; right stops at the last reached one.
        Assert.Equal("3/51/55", arrow("BTN_PrevChap"));
        Assert.Equal("2/26/30", arrow("BTN_PrevChap"));
        Assert.Equal("1/1/5", arrow("BTN_PrevChap"));
        Assert.Equal("1/1/5", arrow("BTN_PrevChap"));
        Assert.Equal("2/26/30", arrow("BTN_NextChap"));
        Assert.Equal("3/51/55", arrow("BTN_NextChap"));
        Assert.Equal("3/51/55", arrow("BTN_NextChap"));

        // A drag moves the chapter with the planet passing the centre; restart takes that chapter's checkpoint.
        Func<int, string> drag = dx => { Assert.True(Program.Drag("PlanetWidget_55/planet_55", dx, 0f)); Program.Frames(90); return at(); };
        Assert.Equal("2/51/30", drag(1000));
        Assert.Equal("2/26/30", arrow("BTN_ReStart"));
        Assert.Equal("26", GameObject.Find("Label_stage").GetComponent<UILabel>().text);

        // An unreached planet dragged to the centre: restart falls back to the last reached chapter.
        Assert.Equal("4/26/100", drag(-2800));
        Assert.Equal("3/51/55", arrow("BTN_ReStart"));
        Assert.Equal("51", GameObject.Find("Label_stage").GetComponent<UILabel>().text);

        // A boss stage reached, not beaten (50): the arrows and restart stay in chapters 1-2; 51 opens chapter 3.
        gameData.userData.reachStage = 50;
        Assert.Equal("2/26/30", arrow("BTN_PrevChap"));
        Assert.Equal("2/26/30", arrow("BTN_NextChap"));
        Assert.Equal("3/26/55", drag(-1000));
        Assert.Equal("2/26/30", arrow("BTN_ReStart"));
        Assert.Equal("26", GameObject.Find("Label_stage").GetComponent<UILabel>().text);
        gameData.userData.reachStage = 51;
        Assert.Equal("3/51/55", arrow("BTN_NextChap"));
        Assert.Equal("3/51/55", arrow("BTN_ReStart"));
        Press("PopUpCheckScroll(Clone)/frame1/BTN_Start");
        Assert.Equal(51, gameData.userData.curStage);
    }

    [Fact]
    public void ALabelWithAutoFontSizeFollowsItsWidthFrameByFrame() { Isolated.Run(LabelSize); }

    static void LabelSize()
    {
        UILabel coin = ToShop().m_LabalCoinInfo;
        coin.width = 200;
        coin.fontSize = 40;
        UI_LabelSize size = coin.gameObject.AddComponent<UI_LabelSize>();
        size.UseAutoFontSize = true;
        size.power = 1f;
        Program.Frames(1);
        // Narrowed by 2 a frame to 150, a quarter less, then widened back to 190 and at once to 200.
        for (int i = 0; i < 25; i++) { coin.width -= 2; Program.Frames(1); }
        Assert.Equal(30, coin.fontSize);
        for (int i = 0; i < 20; i++) { coin.width += 2; Program.Frames(1); }
        Assert.Equal(38, coin.fontSize);
        coin.width = 200;
        Program.Frames(1);
        Assert.Equal(40, coin.fontSize);
    }
}
