/*
 * Drives the Iap shop and purchase popups on the level map and in the game scene. Billing is
 * unpaid after each Boot, so a buy fails until a test sets UnityPlayer.paid. A paid grant comes
 * back as UnityPlayer's answer to _data and is applied on a following frame. Game-scene tests call
 * Iap.m_instance.loadShop directly with a shopId and check the game's pause flag and torch counts.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The shop, purchases, torches and platform calls (iap.cs), through the booted game.</summary>
public class ShopTests
{
    /// <summary>
    /// The shop builds item0 to item7: item0 sells 5 stamina for ¥2.00 with only its first reward
    /// slot shown, and item6 has a second reward of 20.
    /// </summary>
    [Fact]
    public void TheShopListsEightItemsFromTheTables()
    {
        BootSeen();
        Do("press btn_shop");
        Assert.NotNull(At("shop(Clone)/data/item7"));
        Assert.Null(At("shop(Clone)/data/item8"));
        Assert.Equal("¥2.00元", Text("item0/btn_buy/price/bar/text"));
        Assert.Equal("5点体力", Text("item0/title/mess/bar/text"));
        Assert.Equal("x5", Text("item0/reward1/data"));
        Assert.False(At("item0").transform.FindChild("reward2").gameObject.activeSelf);
        Assert.False(At("item0").transform.FindChild("reward3").gameObject.activeSelf);
        Assert.Equal(1, At<tk2dSprite>("item2/reward1/icon").spriteId);
        Assert.Equal("x20", Text("item6/reward2/data"));
    }

    /// <summary>
    /// The new-user gift shows its price as a label, on the muzhiwan channel the button sprite 17
    /// instead, and once bought the buy button gives way to the buytip note.
    /// </summary>
    [Fact]
    public void TheNewUserGiftShowsItsPriceOrThatItWasBought()
    {
        BootSeen();
        Do("press btn_buyreward");
        Assert.Equal("x10", Text("item/reward1/data"));
        Assert.Equal("0.6", Text("item/btn_buy/price"));
        Do("press btn_shop_exit");
        U.m_channelid = channelID.muzhiwan;
        Do("press btn_buyreward");
        Assert.Null(At("item/btn_buy/price"));
        Assert.Equal(17, At<tk2dSprite>("item/btn_buy/back").spriteId);
        Do("press btn_shop_exit");
        U.m_save_buyNewUserReward = true;
        Do("press btn_buyreward");
        Assert.Null(At("item/btn_buy"));
        Assert.NotNull(At("item/buytip"));
    }

    /// <summary>
    /// An unpaid buy prints buyResult_fail 0 and grants nothing. Press fires the button without
    /// running a frame, so the paid stamina arrives only after Engine.Frame, 5 to 10, and is saved,
    /// as the restart shows.
    /// </summary>
    [Fact]
    public void UnpaidBuysGrantNothingAndPaidOnesGrantOnTheNextFrame()
    {
        BootSeen();
        Do("press btn_shop");
        Assert.Contains("buyResult_fail 0", Said(() => Do("press item0/btn_buy")));
        Assert.Equal(5, U.m_save_hpData);
        com.unity3d.player.UnityPlayer.paid = true;
        At<tk2dButton>("item0/btn_buy").Press();
        Assert.Equal(5, U.m_save_hpData);
        Engine.Frame();
        Assert.Equal(10, U.m_save_hpData);
        Assert.Equal("x10", Text("BC/data/hp"));
        Restart();
        Assert.Equal(10, U.m_save_hpData);
    }

    /// <summary>
    /// item6 unlocks every level up to data.MAXLevel, so debug47 is enabled, and adds 20 stamina, 5
    /// to 25; the gift sets m_save_buyNewUserReward, and the tip purchase opens the tip list.
    /// </summary>
    [Fact]
    public void EachItemGrantsWhatItsCaseSays()
    {
        BootSeen();
        com.unity3d.player.UnityPlayer.paid = true;
        Do("press btn_shop", "press item6/btn_buy", "wait 0.1");
        Assert.Equal(data.MAXLevel, U.m_saveMaxLevel);
        Assert.Equal(25, U.m_save_hpData);
        Assert.True(At<tk2dButton>("debug47").enabled);
        Do("press btn_buyreward", "press item/btn_buy");
        Assert.True(U.m_save_buyNewUserReward);
        Assert.NotNull(At("item/buytip"));
        Do("press btn_shop_exit", "press btn_buyTip", "press btn_shop_buyTip");
        Assert.True(U.m_save_buyTip);
        Assert.NotNull(At("tip(Clone)"));
    }

    /// <summary>
    /// Opening the shop pauses the game. With toContinueGame set, leaving it unlocks the next
    /// level, m_saveMaxLevel 3 to 4, and returns to the map; with toBuyLevel set it also returns to
    /// the map.
    /// </summary>
    [Fact]
    public void LeavingTheShopInTheGameGoesWhereThePlayerWasHeading()
    {
        BootSeen();
        Load("game");
        Iap.m_instance.toContinueGame = true;
        U.m_cruPlayLevel = 3;
        U.m_saveMaxLevel = 3;
        Iap.m_instance.loadShop(shopId.shop);
        Assert.True(game.m_instance.m_pause);
        Do("press btn_shop_exit");
        Assert.Equal(4, U.m_saveMaxLevel);
        Assert.True(level.m_instance);
        Load("game");
        Iap.m_instance.toBuyLevel = true;
        Iap.m_instance.loadShop(shopId.buyLevel);
        Do("press btn_shop_exit");
        Assert.True(level.m_instance);
    }

    /// <summary>
    /// One prop lights the chosen torch and unpauses the game; lighting the rest then costs the 2
    /// named in the prompt, matching m_hjCount, so 4 − 1 − 2 leaves 1.
    /// </summary>
    [Fact]
    public void PropsLightOneTorchOrAllTheOthers()
    {
        BootSeen();
        Load("game");
        U.m_save_torchPropData = 4;
        Iap.m_instance.m_singleTorch = At("game/hj0");
        Iap.m_instance.loadShop(shopId.buyLitSingleTorch);
        Do("press btn_shop_buyLit");
        Assert.True(At<hjlogic>("hj0").islit);
        Assert.Equal(2, game.m_instance.m_hjCount);
        Assert.False(game.m_instance.m_pause);
        Iap.m_instance.loadShop(shopId.buyLitAllTorchs);
        Assert.Equal("是否消耗 2 个道具点燃剩下的火炬。", Text("item/title/mess/bar/text"));
        Do("press btn_shop_buyLit");
        Assert.True(At<hjlogic>("hj2").islit);
        Assert.Equal(1, U.m_save_torchPropData);
        Assert.Equal("x1", Text("ui/torch"));
    }

    /// <summary>
    /// With too few props the buy shows a tip and lights nothing; leaving the shop returns to the
    /// buylit popup with the game still paused, and a paid item2 adds 5 props, closes the shop and
    /// keeps buylit open.
    /// </summary>
    [Fact]
    public void TooFewPropsOfferTheShopThenTheTorchesAgain()
    {
        BootSeen();
        Load("game");
        Iap.m_instance.loadShop(shopId.buyLitAllTorchs);
        Assert.Contains("tip 道具不足", Said(() => Do("press btn_shop_buyLit")));
        Assert.False(At<hjlogic>("hj0").islit);
        Do("press btn_shop_exit");
        Assert.NotNull(At("buylit(Clone)"));
        Assert.True(game.m_instance.m_pause);
        com.unity3d.player.UnityPlayer.paid = true;
        Do("press btn_shop_buyLit", "press item2/btn_buy");
        Assert.Equal(5, U.m_save_torchPropData);
        Assert.NotNull(At("buylit(Clone)"));
        Assert.Null(At("shop(Clone)"));
    }

    /// <summary>
    /// Spending 9 from 5 stamina stops at 0, while the log names the 9 that was asked for.
    /// </summary>
    [Fact]
    public void SpendingNeverGoesBelowZeroAndIsLogged()
    {
        BootSeen();
        Assert.Contains("use useVit x9", Said(() => Iap.m_instance.updateData("hp", -9)));
        Assert.Equal(0, U.m_save_hpData);
        Assert.Equal("x0", Text("BC/data/hp"));
    }

    /// <summary>
    /// getAppid passes through UnityPlayer's appid. login answers loginGame, which shows
    /// btn_continue once a frame has started the menu; a video ad reloads the game on the next
    /// frame as a new instance, and toExit sets Engine.quit.
    /// </summary>
    [Fact]
    public void PlatformCallsReachThePhone()
    {
        BootSeen();
        string said = Said(() => { Iap.m_instance.toMoreGame(); Iap.m_instance.showAds(); Iap.m_instance.showTextTip("hello"); });
        Assert.Contains("[phone] more games", said);
        Assert.Contains("[phone] ad", said);
        Assert.Contains("[phone] tip hello", said);
        Assert.Equal("test", Iap.m_instance.getAppid());
        GameObject menu = new GameObject("main");
        menu.AddComponent<main>();
        menu.transform.FindChild("btn_continue").gameObject.SetActive(false);
        Engine.Frame();
        Iap.m_instance.login();
        Assert.True(menu.transform.FindChild("btn_continue").gameObject.activeSelf);
        Load("game");
        game played = game.m_instance;
        Iap.m_instance.showVideoAds();
        Engine.Frame();
        Assert.NotSame(played, game.m_instance);
        Assert.True(game.m_instance);
        Iap.m_instance.toExit();
        Assert.True(Engine.quit);
    }
}
