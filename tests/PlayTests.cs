/*
 * Plays the game as a player would, through home, the level list, the game layer and its success,
 * fail, pause, gift and settings dialogs, asserting on what is found under Canvas, the stored
 * GameData values and the ad calls printed. Time is advanced with "wait" lines. The last tests
 * check the encrypted PlayerPrefs storage and EncryptUtil's text and file round trips.
 */
using System;
using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One test for each thing the game does, played through the example's scene as a player would.
public class PlayTests : GameTest
{
    private const string Gift = "Canvas/giftLayer(Clone)";

    [Fact]
    public void Splash_loads_the_game_scene_after_three_seconds()
    {
        SceneManager.LoadScene(0);
        // The splash is still found at 2.9 s and gone at 3.2 s, with homeBg found instead, so the
        // switch happens within that 0.3 s.
        Do("wait 2.9");
        Assert.True(Shown("Splash"));
        Do("wait 0.3");
        Assert.False(Shown("Splash"));
        Assert.True(Shown("Canvas/homeBg"));
    }

    [Fact]
    public void Home_opens_the_settings_the_market_and_the_level_list()
    {
        Do("tap Canvas/homeBg openSetting");
        Assert.True(Shown("Canvas/settingLayer(Clone)"));
        Do("tap Canvas/settingLayer(Clone) closeSetting", "tap Canvas/homeBg gotoMarket");
        Assert.False(Shown("Canvas/settingLayer(Clone)"));
        Assert.Contains("com.minigame.util.AdUtil.goToMarket()", output.ToString());
        Do("tap Canvas/homeBg openLevelList");
        Assert.True(Shown(List));
        Assert.False(Shown("Canvas/homeBg"));
    }

    [Fact]
    public void Level_list_shows_12_worlds_with_item_states_scrolled_to_the_current_level()
    {
        Data.Level = 3;
        Do("tap Canvas/homeBg openLevelList");
        // 12 worlds of 9 ordinary levels give 108 items, with one special item and one split per
        // world.
        Assert.Equal(108, Count(List, "levelItem(Clone)"));
        Assert.Equal(12, Count(List, "levelSpecItem(Clone)"));
        Assert.Equal(12, Count(List, "split(Clone)"));
        Assert.Equal("11", TextOf(Item(11) + "/levelNum"));
        Assert.Equal("12", TextOf(SpecItem(12) + "/levelNum"));
        Assert.True(Shown(Item(1) + "/complete"));
        Assert.False(Shown(Item(3) + "/complete"));
        Assert.False(Shown(Item(3) + "/lock"));
        Assert.True(Shown(Item(4) + "/lock"));
        Assert.True(Shown(SpecItem(1) + "/lock2"));
        // Level 3 puts the list at y = -270; level 1 is complete, 3 is open and 4 is locked.
        Assert.Equal(-270, Host.Find(List).transform.position.y);
    }

    [Fact]
    public void Level_list_buttons_go_home_and_to_the_ball_list()
    {
        Do("tap Canvas/homeBg openLevelList", "tap " + List + " gotoBallList");
        Assert.True(Shown("Canvas/ballLayer(Clone)"));
        Do("tap " + List + " closeLevelList");
        Assert.False(Shown(List));
        Assert.True(Shown("Canvas/homeBg"));
    }

    [Fact]
    public void Gift_banner_shows_the_progress_to_the_next_gift_and_at_the_end_the_last_threshold()
    {
        Data.Score = 300;
        Data.UnlockSkin = 2;
        Do("tap Canvas/homeBg openLevelList");
        string banner = List + "/topBanner";
        // Score 300 with UnlockSkin 2 shows 300 of 1000: slider 0.3, 1000 - 300 = 700 still
        // needed, and gift 3, one above UnlockSkin.
        Assert.Equal(0.3f, Get<UnityEngine.UI.Slider>(banner + "/levelScore").value, 3);
        Assert.Equal(new[] { "300/1000", "再得700分获得奖励", "3" },
            new[] { TextOf(banner + "/progress"), TextOf(banner + "/progressTitle"), TextOf(banner + "/currentGift") });
        Data.UnlockSkin = 16;
        Data.Score = 600;
        // The list is closed and reopened so the banner is built again from the changed data.
        Do("tap " + List + " closeLevelList", "tap Canvas/homeBg openLevelList");
        // At UnlockSkin 16 the threshold is 1200 and the title asks for the whole 1200 rather than
        // the 600 remaining, while the gift number stays 16.
        Assert.Equal(new[] { "600/1200", "再得1200分获得奖励", "16" },
            new[] { TextOf(banner + "/progress"), TextOf(banner + "/progressTitle"), TextOf(banner + "/currentGift") });
    }

    [Fact]
    public void An_unlocked_level_starts_a_locked_one_does_not_and_200_will_come()
    {
        Data.Level = 200;
        Do("tap Canvas/homeBg openLevelList");
        // Item 1 is relabelled 200 and must open the will-come dialog, so the click depends on the
        // label's number rather than the item's place.
        Get<UnityEngine.UI.Text>(Item(1) + "/levelNum").text = "200";
        Do("tap " + Item(1) + " itemClick");
        Assert.True(Shown("Canvas/willComingLayer(Clone)"));
        Do("tap Canvas/willComingLayer(Clone) closeDialog");
        Assert.False(Shown("Canvas/willComingLayer(Clone)"));
        Data.Level = 2;
        // With Level 2, item 3 is locked and opens no game; item 2 replaces the list with the game
        // layer titled for level 2.
        Do("tap " + Item(3) + " itemClick");
        Assert.False(Shown(Game));
        Do("tap " + Item(2) + " itemClick");
        Assert.False(Shown(List));
        Assert.Equal("关卡2", TextOf(Game + "/level"));
    }

    [Fact]
    public void Special_level_asks_for_the_video_then_starts()
    {
        Data.Level = 9;
        Do("tap Canvas/homeBg openLevelList", "tap " + SpecItem(1) + " itemClick");
        // At Level 9 world 1's special item opens no dialog; at Level 11 it asks for the video,
        // and closing that dialog leaves it unwatched.
        Assert.False(Shown("Canvas/specStartLayer(Clone)"));
        Data.Level = 11;
        Do("tap " + SpecItem(1) + " itemClick", "tap Canvas/specStartLayer(Clone) closeDialog");
        Assert.False(Shown("Canvas/specStartLayer(Clone)"));
        Do("tap " + SpecItem(1) + " itemClick", "tap Canvas/specStartLayer(Clone) showVideo");
        Assert.False(Shown("Canvas/specStartLayer(Clone)"));
        // Watching stores 1 under the special-video key plus world number 1 and prints
        // interstitial ad 3; after that the item starts level 10 without the dialog.
        Assert.Equal(1, Data.getInt(GameData.key_level_special_video + "1", 0));
        Assert.Equal(1, Ads(3));
        Do("tap " + SpecItem(1) + " itemClick");
        Assert.Equal("关卡10", TextOf(Game + "/level"));
    }

    [Fact]
    public void Play_a_level_sends_a_ball_each_tap_then_counts_down_to_success()
    {
        Do("tap Canvas/homeBg openLevelList", "tap " + Item(1) + " itemClick");
        Assert.Equal("关卡1", TextOf(Game + "/level"));
        // Level 1 has three balls: three prompt children, a ball label of 3, and game3 and
        // start3's effect active before any launch.
        Assert.Equal(3, Host.Find(Game + "/promptBg").transform.childCount);
        Transform level = Host.Find(Game + "/level1(Clone)").transform;
        Assert.Equal("3", level.Find("ball1").Find("num").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(level.Find("game3").gameObject.activeSelf && level.Find("start3").Find("effect").gameObject.activeSelf);

        Do("tap " + Game + " startBall");
        Transform ball = level.Find("ball1");
        // The first tap shows ball1 with skin 0 on its playing path, sets the first prompt sprite,
        // starts the beat voice and the level2 music, and turns game3 into game2.
        Assert.True(ball.gameObject.activeSelf && ball.Find("skin0(Clone)") != null && ball.GetComponent<DOTweenPath>().isPlaying);
        Assert.Same(Resources.Load("Ui/levelprompt_1"), Host.Find(Game + "/promptBg").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.True(Get<GameControl>(Game).beatVoice.isPlaying);
        AudioSource music = Get<AudioSource>(Game);
        Assert.True(music.isPlaying);
        Assert.Same(Resources.Load("Audio/level2"), music.clip);
        Assert.False(level.Find("game3").gameObject.activeSelf);
        Assert.True(level.Find("game2").gameObject.activeSelf);

        Do("tap " + Game + " startBall", "tap " + Game + " startBall");
        // After the third ball the countdown starts at 3, reads 2 after 1.1 s, and success is
        // shown 3.6 s after the last ball.
        Assert.Equal("3", TextOf(Game + "/countdown/count"));
        Do("wait 1.1");
        Assert.Equal("2", TextOf(Game + "/countdown/count"));
        Do("wait 2.5");
        Assert.True(Shown("Canvas/successLayer(Clone)"));
    }

    [Fact]
    public void Success_advances_on_the_first_clear_and_only_shows_progress_on_a_replay()
    {
        Play(1);
        Do("wait 3.3");
        Assert.True(Shown("Canvas/successLayer(Clone)/xp"));
        // The first clear moves Level from 1 to 2, adds 100 score and prints interstitial ad 6.
        Assert.Equal((2, 100), (Data.Level, Data.Score));
        Assert.Equal(1, Ads(6));
        // The banner does not show 100/700 yet but does 3 s later, so its update comes after
        // success appears.
        Assert.NotEqual("100/700", TextOf(Game + "/topBanner/progress"));
        Do("wait 3");
        Assert.Equal("100/700", TextOf(Game + "/topBanner/progress"));
        Assert.False(Shown(Gift));

        Do("tap Canvas/successLayer(Clone) goHome");
        // Replaying level 1, now below Level 2, shows success without xp and leaves Level, Score
        // and the banner unchanged.
        Clear(1);
        Assert.True(Shown("Canvas/successLayer(Clone)"));
        Assert.False(Shown("Canvas/successLayer(Clone)/xp"));
        Assert.Equal((2, 100), (Data.Level, Data.Score));
        Assert.Equal("100/700", TextOf(Game + "/topBanner/progress"));
    }

    [Fact]
    public void Success_buttons_start_the_next_level_go_home_and_open_the_ball_list()
    {
        Data.Level = 9;
        // Clearing level 9 opens specialWillLayer instead of success; its newGame adds a ball list
        // and goHome returns to the level list.
        Clear(9);
        Do("tap Canvas/specialWillLayer(Clone) newGame");
        Assert.Equal(1, Count("Canvas", "ballLayer(Clone)"));
        Do("tap Canvas/specialWillLayer(Clone) goHome");
        Assert.True(Shown(List));
        Assert.False(Shown(Game));

        Clear(1);
        Do("tap Canvas/successLayer(Clone) newGame");
        // The ball list opened from the special dialog is still under Canvas, so the success
        // layer's newGame makes the count 2.
        Assert.Equal(2, Count("Canvas", "ballLayer(Clone)"));
        Do("tap Canvas/successLayer(Clone) nextLevel");
        Assert.False(Shown("Canvas/successLayer(Clone)"));
        Assert.Equal("关卡2", TextOf(Game + "/level"));
        // nextLevel removes the level1 copy and shows level 2, which Launch then sends until its
        // countdown starts.
        Assert.Equal(0, Count(Game, "level1(Clone)"));
        Launch();
        Do("wait 4", "tap Canvas/successLayer(Clone) goHome");
        Assert.True(Shown(List));
        Assert.False(Shown(Game));
    }

    [Fact]
    public void Fail_throws_the_balls_and_offers_restart_and_home()
    {
        Data.Level = 2;
        Play(2);
        Do("tap " + Game + " startFail");
        Assert.True(Shown("Canvas/failLayer(Clone)"));
        Assert.Equal(1, Ads(6));
        Transform level = Host.Find(Game + "/level2(Clone)").transform;
        foreach (string name in new[] { "ball1", "ball4", "ballAuto1" })
        {
            Assert.False(level.Find(name).GetComponent<DOTweenPath>().isPlaying);
            // Every listed ball, the auto ball too, has its path paused and an upward velocity of
            // 300; no success follows 4 s later.
            Assert.Equal(300, level.Find(name).GetComponent<Rigidbody2D>().velocity.y);
        }
        Do("wait 4");
        Assert.False(Shown("Canvas/successLayer(Clone)"));

        // The 0.1 s wait runs a frame in which objects destroyed by restart leave the hierarchy,
        // so one level2 copy is left, its ball1 hidden until the next tap.
        Do("tap Canvas/failLayer(Clone) restart", "wait 0.1");
        Assert.False(Shown("Canvas/failLayer(Clone)"));
        Assert.Equal(1, Count(Game, "level2(Clone)"));
        Assert.False(Host.Find(Game + "/level2(Clone)").transform.Find("ball1").gameObject.activeSelf);
        Do("tap " + Game + " startBall");
        Assert.True(Shown(Game + "/level2(Clone)/ball1"));

        Do("tap " + Game + " startFail", "tap Canvas/failLayer(Clone) goHome");
        Assert.True(Shown(List));
        Assert.False(Shown(Game));
    }

    [Fact]
    public void Pause_holds_balls_and_countdown_until_continued()
    {
        Play(1);
        // Pausing at 1.1 s, with the count at 2, stops ball1's path and holds the count through 3
        // s; after continuing, 1.1 s more brings it to 1.
        Do("wait 1.1", "tap " + Game + " startPause");
        Assert.True(Shown("Canvas/pauseLayer(Clone)"));
        DOTweenPath path = Get<DOTweenPath>(Game + "/level1(Clone)/ball1");
        Assert.False(path.isPlaying);
        Do("wait 3");
        Assert.Equal("2", TextOf(Game + "/countdown/count"));
        Do("tap Canvas/pauseLayer(Clone) continueGame");
        Assert.False(Shown("Canvas/pauseLayer(Clone)"));
        Assert.True(path.isPlaying);
        Do("wait 1.1");
        Assert.Equal("1", TextOf(Game + "/countdown/count"));

        AudioSource music = Get<AudioSource>(Game);
        Do("tap " + Game + " startPause", "tap Canvas/pauseLayer(Clone) switchVoice");
        // Turning sound off in the pause dialog sets Voice to 0, stops the music and shows
        // voiceClose; a second tap restarts the music.
        Assert.Equal(0, Data.Voice);
        Assert.False(music.isPlaying);
        Assert.True(Shown("Canvas/pauseLayer(Clone)/voiceBg/voiceClose"));
        Do("tap Canvas/pauseLayer(Clone) switchVoice");
        Assert.True(music.isPlaying);

        Do("tap Canvas/pauseLayer(Clone) restart", "wait 0.1");
        Assert.False(Shown("Canvas/pauseLayer(Clone)"));
        Assert.False(Shown(Game + "/level1(Clone)/ball1"));
        // After restart only one of level 1's three balls is sent, so no countdown runs and 4 s
        // pass without success.
        Do("tap " + Game + " startBall", "tap " + Game + " startPause", "tap Canvas/pauseLayer(Clone) continueGame", "wait 4");
        Assert.False(Shown("Canvas/successLayer(Clone)"));
        Do("tap " + Game + " startPause", "tap Canvas/pauseLayer(Clone) goHome");
        Assert.True(Shown(List));
        Assert.False(Shown(Game));
    }

    [Fact]
    public void Settings_show_and_toggle_the_stored_sound_state()
    {
        Data.Voice = 0;
        Do("tap Canvas/homeBg openSetting");
        string voice = "Canvas/settingLayer(Clone)/voiceBg";
        Assert.True(Shown(voice + "/voiceClose") && !Shown(voice + "/voiceOn"));
        Do("tap Canvas/settingLayer(Clone) switchVoice");
        // Each toggle writes key_voice, 0 to 1 and back to 0, swapping voiceOn and voiceClose and
        // playing the off sound when turning off.
        Assert.Equal(1, Data.getInt(GameData.key_voice, 0));
        Assert.True(Shown(voice + "/voiceOn") && !Shown(voice + "/voiceClose"));
        Do("tap Canvas/settingLayer(Clone) switchVoice");
        Assert.Equal(0, Data.getInt(GameData.key_voice, 1));
        Assert.True(Get<Setting>("Canvas/settingLayer(Clone)").voiceAudioOff.isPlaying);
        Do("tap Canvas/settingLayer(Clone) closeSetting");
        Assert.False(Shown("Canvas/settingLayer(Clone)"));
    }

    [Fact]
    public void Gift_box_opens_on_a_tap_and_gives_the_next_skin()
    {
        Data.Level = 11;
        Data.setInt(GameData.key_level_special_video + "1", 1);
        // Level 11 with world 1's video already watched lets special level 10 start; its clear
        // opens the gift layer alone, hiding success and the game layer.
        Clear(10, true);
        Assert.True(Shown(Gift));
        Assert.False(Shown("Canvas/successLayer(Clone)") || Shown(Game));
        Do("wait 1.5");
        // The result is not shown 1.5 s in; getGift plays the box effect, hides the tap prompt and
        // shows the result 1.1 s later.
        Assert.False(Shown(Gift + "/wrapResult"));
        Do("tap " + Gift + " getGift");
        Assert.True(Shown(Gift + "/Box_Effect_02") && !Shown(Gift + "/click"));
        Do("wait 1.1");
        Assert.Equal("唱片", TextOf(Gift + "/wrapResult/giftName"));
        Assert.Same(Resources.Load("Ball/ball1"), Get<UnityEngine.UI.Image>(Gift + "/wrapResult/giftIcon").sprite);
        Assert.False(Shown(Gift + "/wrapResult/setAfter"));
        // The first gift is skin 1; with setAfter hidden, setNow sits at x = -160, UnlockSkin
        // becomes 1, UnlockSkinFirst 0, and ad 4 is printed.
        Assert.Equal(-160, Host.Find(Gift + "/wrapResult/setNow").transform.position.x);
        Assert.Equal((1, 0), (Data.UnlockSkin, Data.UnlockSkinFirst));
        Assert.Equal(1, Ads(4));
        Do("tap " + Gift + " setNow");
        Assert.Equal(1, Data.Skin);
        Assert.False(Shown(Gift));
        Assert.True(Shown("Canvas/successLayer(Clone)") && Shown(Game));
    }

    [Fact]
    public void Stored_progress_is_encrypted_in_PlayerPrefs_and_read_back()
    {
        // GameData's non-public constructor reads the stored values; on emptied PlayerPrefs it
        // gives Level 1, Score 0, Skin 0 and Voice 1.
        var fresh = (GameData)Activator.CreateInstance(typeof(GameData), true);
        Assert.Equal((1, 0, 0, 1), (fresh.Level, fresh.Score, fresh.Skin, fresh.Voice));
        Data.Level = 7;
        Data.Score = 300;
        Data.Skin = 2;
        Data.Voice = 0;
        Data.UnlockSkin = 3;
        // Key and value are both stored encrypted: the encrypted key "level" holds the encrypted
        // "7", and the plain key holds nothing.
        Assert.Equal(EncryptUtil.Encrypt("7"), PlayerPrefs.GetString(EncryptUtil.Encrypt("level")));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("level"));
        var read = (GameData)Activator.CreateInstance(typeof(GameData), true);
        Assert.Equal((7, 300, 2, 0, 3), (read.Level, read.Score, read.Skin, read.Voice, read.UnlockSkin));
        Data.showInterstitial("5");
        Assert.Equal(1, Ads(5));
    }

    [Fact]
    public void Text_and_files_round_trip_with_and_without_encryption()
    {
        // Encrypt and Decrypt round-trip non-ASCII text; files written with true hold no plain
        // text and read back with true, while false keeps them plain.
        Assert.Equal("关卡 12", EncryptUtil.Decrypt(EncryptUtil.Encrypt("关卡 12")));
        string file = Path.GetTempFileName();
        var util = new EncryptUtil();
        util.CreateTextFile(file, "level=12", true);
        Assert.DoesNotContain("level=12", File.ReadAllText(file));
        Assert.Equal("level=12", util.LoadTextFile(file, true));
        util.CreateTextFile(file, "level=12", false);
        Assert.Equal("level=12", File.ReadAllText(file));
        Assert.Equal("level=12", util.LoadTextFile(file, false));
        File.Delete(file);
    }

    [Fact]
    public void Click_sounds_play_only_while_sound_is_on()
    {
        // The stub AudioSource keeps isPlaying true once played, so the scene is reloaded with
        // Voice 0 and its new clickNode checked, where neither sound plays.
        ClickNode click = Get<ClickNode>("Canvas/clickNode");
        Do("tap Canvas/homeBg openSetting");
        Assert.True(click.selectAudio.isPlaying && !click.closeAudio.isPlaying);
        Do("tap Canvas/settingLayer(Clone) closeSetting");
        Assert.True(click.closeAudio.isPlaying);

        Data.Voice = 0;
        SceneManager.LoadScene(1);
        click = Get<ClickNode>("Canvas/clickNode");
        Do("tap Canvas/homeBg openSetting", "tap Canvas/settingLayer(Clone) closeSetting");
        Assert.False(click.selectAudio.isPlaying || click.closeAudio.isPlaying);
    }
}
