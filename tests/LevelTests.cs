/*
 * Plays the level-select map of the booted game through Play's commands and checks what a player
 * would see. Each test starts from new saved data with Boot, or with BootSeen when the first-visit
 * teaching should already be over. It then writes Utils fields through U and calls Load("level")
 * so the scene is built again from them. Buttons are reached by GameObject paths: debugN is the
 * map button of level N counted from zero, and MapX is the map's x position, which moves 19.2 per
 * page. Checks read sprite ids, label texts, enabled flags and what Said captures from the
 * console.
 */
using Xunit;
using static Play;

/// <summary>The level-select screen (level.cs), played through the booted game.</summary>
public class LevelTests
{
    /// <summary>
    /// A first visit shows the teaching popup 33(Clone) and a restart on the same save does not;
    /// the play-time popup appears only after saveData has written 600 seconds of play time and the
    /// game restarts.
    /// </summary>
    [Fact]
    public void OpeningTheMapShowsProgressAndTeachesOnlyOnce()
    {
        Boot();
        // Sprite 20 marks the current level, here level one, debug1 is still locked, and a new
        // player starts with 5 stamina.
        Assert.Equal(20, At<tk2dSprite>("debug0/back").spriteId);
        Assert.Equal("1", Text("debug0/data1"));
        Assert.NotNull(At("layer_map/data/tag2"));
        Assert.False(At<tk2dButton>("debug1").enabled);
        Assert.Equal("x5", Text("BC/data/hp"));
        Assert.NotNull(At("33(Clone)"));
        Restart();
        Assert.Null(At("33(Clone)"));
        Assert.Null(At("playtime(Clone)"));
        U.m_save_playTime = 600;
        U.saveData();
        Restart();
        Assert.NotNull(At("playtime(Clone)"));
    }

    /// <summary>
    /// m_saveMaxLevel 6 makes debug6 current, and debug7 stays locked until m_saveFinishLevel_7 is
    /// set; after a reload debug6 turns to sprite 21 showing 7, and debug7 becomes current and
    /// enabled.
    /// </summary>
    [Fact]
    public void LevelEightBecomesCurrentOnlyWhenTheTrialIsFinished()
    {
        BootSeen();
        U.m_saveMaxLevel = 6;
        Load("level");
        Assert.Equal(20, At<tk2dSprite>("debug6/back").spriteId);
        Assert.False(At<tk2dButton>("debug7").enabled);
        U.m_saveFinishLevel_7 = true;
        Load("level");
        Assert.Equal(21, At<tk2dSprite>("debug6/back").spriteId);
        Assert.Equal("7", Text("debug6/data2"));
        Assert.Equal(20, At<tk2dSprite>("debug7/back").spriteId);
        Assert.True(At<tk2dButton>("debug7").enabled);
    }

    /// <summary>
    /// Without m_xuyanState the map opens on the first page even though level 13 was played last;
    /// with it, the map opens one page over, at -19.2, and a left arrow appears.
    /// </summary>
    [Fact]
    public void TheMapOpensOnTheLastPlayedPageOnlyWhenContinuing()
    {
        BootSeen();
        U.m_saveMaxLevel = 20;
        U.m_lastPlayLevel = 13;
        Load("level");
        Assert.Equal(0f, MapX);
        Assert.NotNull(At("layer_map/data/tag"));
        U.m_xuyanState = true;
        Load("level");
        Assert.Equal(-19.2f, MapX, 3);
        Assert.NotNull(At("CC/btn_L"));
        // With the last played level at 20, equal to m_saveMaxLevel, the tag marker is not built.
        U.m_lastPlayLevel = 20;
        Load("level");
        Assert.Null(At("layer_map/data/tag"));
    }

    /// <summary>
    /// Each right press or left swipe moves the map one page, 19.2 to the left; sound/21 plays only
    /// when the page changes, so a right swipe on the first page is silent.
    /// </summary>
    [Fact]
    public void PagesTurnByArrowsAndSwipesWithASoundOnlyOnAChange()
    {
        BootSeen();
        Assert.Null(At("CC/btn_L"));
        Assert.Contains("sound/21", Said(() => Do("press btn_R")));
        Assert.Equal(-19.2f, MapX, 3);
        Do("swipe left");
        Assert.Equal(-38.4f, MapX, 3);
        Do("swipe right", "press btn_L");
        Assert.Equal(0f, MapX, 3);
        Assert.DoesNotContain("sound/21", Said(() => Do("swipe right")));
        // The output of a drag by 3 and 4 holds both numbers, and while the shop popup is open a
        // swipe leaves the map where it is.
        Assert.Contains("3  4", Said(() => Do("drag 3 4")));
        Do("press btn_shop", "swipe left");
        Assert.Equal(0f, MapX, 3);
    }

    /// <summary>
    /// By default there are four pages, so three presses reach -57.6 = 3 × -19.2 and hide the right
    /// arrow, and a further swipe neither moves the map nor plays a sound.
    /// </summary>
    [Fact]
    public void TheLastPageDependsOnTheVersion()
    {
        BootSeen();
        Do("press btn_R", "press btn_R", "press btn_R");
        Assert.Equal(-57.6f, MapX, 3);
        Assert.Null(At("CC/btn_R"));
        Assert.DoesNotContain("sound/21", Said(() => Do("swipe left")));
        Assert.Equal(-57.6f, MapX, 3);
        // With CUR_VERSION.V_1 the map's child 48 is hidden and there are five pages, so four
        // presses reach -76.8 = 4 × -19.2.
        U.m_version = CUR_VERSION.V_1;
        Load("level");
        Assert.False(At("layer_map/data").transform.FindChild("48").gameObject.activeSelf);
        Do("press btn_R", "press btn_R", "press btn_R", "press btn_R");
        Assert.Equal(-76.8f, MapX, 3);
        Assert.Null(At("CC/btn_R"));
    }

    /// <summary>
    /// Pressing level one spends one stamina, 5 to 4, clears m_saveCinmaState[0], and after a 1.1
    /// second wait replaces the level scene with the game scene.
    /// </summary>
    [Fact]
    public void StartingALevelSpendsOneStaminaAndLoadsTheGame()
    {
        BootSeen();
        U.m_saveCinmaState[0] = true;
        Do("press debug0");
        Assert.Equal(4, U.m_save_hpData);
        Assert.Equal("x4", Text("BC/data/hp"));
        Assert.False(U.m_saveCinmaState[0]);
        Do("wait 1.1");
        Assert.True(game.m_instance);
        Assert.False(level.m_instance);
    }

    /// <summary>
    /// At zero stamina the level button opens levelnohp. Its shop button closes it, shows a tip and
    /// opens the shop, while its video-ad button starts level 0 without spending stamina, which
    /// stays 0.
    /// </summary>
    [Fact]
    public void WithoutStaminaThePopupLeadsToTheShopOrAFreeLevelAfterAVideoAd()
    {
        BootSeen();
        U.m_save_hpData = 0;
        Do("press debug0");
        Assert.NotNull(At("levelnohp(Clone)"));
        Assert.Contains("tip 体力不足", Said(() => Do("press btn_nohp_toshop")));
        Assert.Null(At("levelnohp(Clone)"));
        Assert.NotNull(At("shop(Clone)"));
        Do("press btn_shop_exit", "press debug0", "press btn_showads", "wait 1.1");
        Assert.True(game.m_instance);
        Assert.Equal(0, U.m_save_hpData);
        Assert.Equal(0, U.m_lastPlayLevel);
    }

    /// <summary>
    /// Level eight past the trial does not take stamina, which stays 5: it offers the activation
    /// item at ¥6.00, and a paid purchase raises m_saveMaxLevel and m_lastPlayLevel to 7 and starts
    /// the game.
    /// </summary>
    [Fact]
    public void LevelEightAfterTheTrialIsUnlockedByActivation()
    {
        BootSeen();
        U.m_saveMaxLevel = 6;
        U.m_saveFinishLevel_7 = true;
        Load("level");
        Do("press debug7");
        Assert.Equal("激活游戏", Text("item0/title/mess/bar/text"));
        Assert.Equal("¥6.00元", Text("item0/btn_buy/price/bar/text"));
        Assert.Equal(5, U.m_save_hpData);
        com.unity3d.player.UnityPlayer.paid = true;
        Do("press item0/btn_buy", "wait 1.1");
        Assert.Equal(7, U.m_saveMaxLevel);
        Assert.Equal(7, U.m_lastPlayLevel);
        Assert.True(game.m_instance);
    }

    /// <summary>
    /// Muting music sets sprite 28, moves its slider to 0 and stops the music source. Slider values
    /// take effect after a frame, so after one the music volume is 0.5, and a sound slider at 0
    /// turns sound off with sprite 32.
    /// </summary>
    [Fact]
    public void SettingsToggleAndSlideTheMusicAndSound()
    {
        BootSeen();
        Do("press btn_setting", "press btn_setting_music");
        Assert.False(U.m_musicEnabled);
        Assert.Equal(28, At<tk2dSprite>("btn_setting_music").spriteId);
        Assert.Equal(0f, At<tk2dUIScrollbar>("Slider_music").Value);
        Assert.False(audionlogic.m_instance.m_audio_music.isPlaying);
        Do("press btn_setting_music");
        Assert.True(audionlogic.m_instance.m_audio_music.isPlaying);
        At<tk2dUIScrollbar>("Slider_music").Value = 0.5f;
        At<tk2dUIScrollbar>("Slider_sound").Value = 0f;
        Do("wait 0.01");
        Assert.Equal(0.5f, audionlogic.m_instance.m_audio_music.volume);
        Assert.False(U.m_soundEnabled);
        Assert.Equal(32, At<tk2dSprite>("btn_setting_sound").spriteId);
        Assert.Contains("[phone] mail", Said(() => Do("press btn_setting_email")));
        Do("press btn_setting_twwitter", "press btn_setting_facebook", "press btn_setting_exit");
        Assert.Null(At("setting(Clone)"));
    }

    /// <summary>
    /// Choosing language 3 moves the arrow from txt0 to txt3 and relabels both that list entry and
    /// the settings button in the chosen language.
    /// </summary>
    [Fact]
    public void ChoosingALanguageMovesTheHighlightAndTheSettingsLabel()
    {
        BootSeen();
        Do("press btn_setting", "press btn_changeLanguage", "press txt3");
        Assert.Equal(3, U.m_curLanguageId);
        Assert.NotNull(At("txt3/arrow"));
        Assert.Null(At("txt0/arrow"));
        Assert.Equal("日本語", Text("txt3/info/mess/bar/text"));
        Assert.Equal("言語", Text("btn_changeLanguage/info/mess/bar/text"));
        Do("press btn_settingLanguage_exit");
        Assert.Null(At("language(Clone)"));
    }

    /// <summary>
    /// Tab 2 turns the wheel to -139 degrees, sets title sprite 54 and tab sprite 46, shows name2
    /// while hiding name0 and plays animation 2; all five tabs stay pressable.
    /// </summary>
    [Fact]
    public void AboutTabsTurnTheWheelAndSwapTheNames()
    {
        BootSeen();
        Do("press btn_setting", "press btn_setting_about", "press btn_2");
        Assert.Equal(-139f, At("data/rota").transform.eulerAngles.z);
        Assert.Equal(54, At<tk2dSprite>("name/title").spriteId);
        Assert.Equal(46, At<tk2dSprite>("data/btn_2").spriteId);
        Assert.Equal(1f, At<tk2dSprite>("name/name2").color.a);
        Assert.Equal(0f, At<tk2dSprite>("name/name0").color.a);
        Assert.Equal("2", At<SkeletonAnimation>("data/aboutaction").AnimationName);
        for (int i = 0; i < 5; i++)
            Assert.True(At<tk2dButton>("data/btn_" + i).enabled);
    }

    /// <summary>
    /// Before m_save_buyTip is set, the tip button opens the buytip offer; after it, the tip list
    /// opens, and selecting tab 1 gives it icon 60 and lists entries from level 13 on, with no
    /// Content/12.
    /// </summary>
    [Fact]
    public void TipsAreSoldUntilBoughtThenListedByChapter()
    {
        BootSeen();
        Do("press btn_buyTip");
        Assert.Equal("2元购买全部关卡提示", Text("buytip(Clone)/data/item/title/mess/bar/text"));
        Do("press btn_shop_exit");
        U.m_save_buyTip = true;
        Do("press btn_buyTip", "press tip(Clone)/data/1");
        Assert.Equal(60, At<tk2dSprite>("tip(Clone)/data/1/icon").spriteId);
        Assert.Equal(59, At<tk2dSprite>("tip(Clone)/data/0/icon").spriteId);
        Assert.Equal(38.4f, At<tk2dUIScrollableArea>("data/list").ContentLength, 3);
        Assert.Equal("第13关", Text("Content/0/title/mess/bar/text"));
        Assert.Equal("两个火把可以同时使用，分头去点燃。", Text("Content/0/info/mess/bar/text"));
        Assert.Null(At("Content/12"));
    }

    /// <summary>
    /// m_save_playTime counts seconds: 3725 is shown as 01:02:05, one hour, two minutes and five
    /// seconds.
    /// </summary>
    [Fact]
    public void PlaytimeRewardsAreClaimedOnceWithinTheCaps()
    {
        BootSeen();
        U.m_save_playTime = 3725;
        Do("wait 0.01");
        Assert.Equal("01:02:05", Text("BC/data/playtime"));
        U.m_save_playTime = 1300;
        U.m_save_hpData = 18;
        // At 1300 seconds reward 0 is claimable (sprite 67) and reward 2 is not yet reached
        // (sprite 69, disabled). Claiming reward 0 gives 2 stamina but not above data.MAXHP, and a
        // claimed reward can't be pressed again.
        Do("press btn_playTime");
        Assert.Equal(67, At<tk2dSprite>("0/get").spriteId);
        Assert.Equal(69, At<tk2dSprite>("2/get").spriteId);
        Assert.False(At<tk2dButton>("2/get").enabled);
        Assert.Contains("rewardVit 2", Said(() => Do("press 0/get")));
        Assert.Equal(data.MAXHP, U.m_save_hpData);
        Assert.True(U.m_save_PlayTimeReward[0]);
        Assert.False(At<tk2dButton>("0/get").enabled);
        // Reward 1 gives torches, 3 here, and leaves the capped stamina unchanged.
        Do("press 1/get");
        Assert.Equal(3, U.m_save_torchPropData);
        Assert.Equal(data.MAXHP, U.m_save_hpData);
    }

    /// <summary>
    /// The teaching button loads the game at level 0 with m_rePlayTeach set, whatever level was
    /// current before.
    /// </summary>
    [Fact]
    public void TheTeachingReplaysTheFirstLevelInTheGame()
    {
        BootSeen();
        U.m_cruPlayLevel = 5;
        Do("press btn_teach");
        Assert.True(game.m_instance);
        Assert.Equal(0, U.m_cruPlayLevel);
        Assert.True(U.m_rePlayTeach);
    }

    /// <summary>
    /// Muted music, one spent stamina and the seen teaching are all in the saved data that a
    /// restart reads back.
    /// </summary>
    [Fact]
    public void ProgressSurvivesARestart()
    {
        BootSeen();
        Do("press btn_setting", "press btn_setting_music", "press btn_setting_exit", "press debug0");
        Restart();
        Assert.Equal(4, U.m_save_hpData);
        Assert.Equal(0, U.m_lastPlayLevel);
        Assert.False(U.m_musicEnabled);
        Assert.True(U.m_save_playLevelTeach);
    }

    /// <summary>
    /// showButton(2) brings the shop button forward to z -14, and reSetButtonZ(2) returns it to 0.
    /// </summary>
    [Fact]
    public void ShowButtonLiftsAButtonAndResetPutsItBack()
    {
        BootSeen();
        level.m_instance.showButton(2);
        Assert.Equal(-14f, At("BC/data/btn_shop").transform.position.z);
        level.m_instance.reSetButtonZ(2);
        Assert.Equal(0f, At("BC/data/btn_shop").transform.position.z);
    }
}
