/*
 * Tests play the game through the GameTest base class. They set saved values on Data, then clear
 * levels or run scripted Do steps that tap named buttons and wait. Afterwards they assert which
 * scene objects are shown and what level, skin and score were saved. The checks cover
 * special-level unlocking, gift thresholds and score resets, the last skin, the states of special
 * items, how often interstitials appear, and the sound switch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that play rests on.
public class RuleTests : GameTest
{
    private const string Gift = "Canvas/giftLayer(Clone)";

    /// <summary>
    /// Writes 1 under the special-video key suffixed with the world number. In the level-list test
    /// this is the flag that hides the first special item's video part.
    /// </summary>
    private static void UnlockSpecial(int world)
    {
        Data.setInt(GameData.key_level_special_video + world, 1);
    }

    [Fact]
    public void An_x9_level_unlocks_two_with_the_hand_on_the_special_item_and_120_ends_special()
    {
        // Starting at level 9 and clearing 9 leaves Level at 11, so this level moves the player
        // forward by two.
        Data.Level = 9;
        Clear(9);
        Assert.True(Shown("Canvas/specialWillLayer(Clone)/xp"));
        Assert.Equal(11, Data.Level);
        Do("tap Canvas/specialWillLayer(Clone) goHome");
        // Only the first special item gets the hand; the second stays without one.
        Assert.True(Shown(SpecItem(1) + "/hand"));
        Assert.False(Shown(SpecItem(2) + "/hand"));

        // At level 121, with world 12's special unlocked, clearing 120 leaves the xp marker
        // inactive and Level at 121.
        Data.Level = 121;
        UnlockSpecial(12);
        Clear(120, true);
        // Transform.Find also returns inactive children, so the layer's xp child can be checked
        // for activeSelf being false.
        Transform layer = Host.Find("Canvas").transform.Find("specialWillLayer(Clone)");
        Assert.False(layer.Find("xp").gameObject.activeSelf);
        Assert.Equal(121, Data.Level);
    }

    [Fact]
    public void A_special_level_gives_its_gift_once_and_the_next_level_from_the_list_unlocks_the_one_after()
    {
        Data.Level = 11;
        UnlockSpecial(1);
        Clear(10, true);
        Do("tap " + Gift + " getGift", "wait 1.1", "tap " + Gift + " setNow", "tap Canvas/successLayer(Clone) goHome");
        Assert.True(Shown(SpecItem(1) + "/complete"));
        // Replaying the same special after its gift was taken goes straight to success: no gift,
        // and level 11, skin 1 and score 0 are unchanged.
        Clear(10, true);
        Assert.False(Shown(Gift));
        Assert.True(Shown("Canvas/successLayer(Clone)"));
        Assert.Equal((11, 1, 0), (Data.Level, Data.UnlockSkin, Data.Score));

        Do("tap Canvas/successLayer(Clone) goHome");
        // Clearing 11 then moves Level to 12 and Score from 0 to 100.
        Clear(11);
        Assert.Equal((12, 100), (Data.Level, Data.Score));
    }

    [Fact]
    public void Reaching_the_threshold_gives_a_gift_and_resets_the_score()
    {
        Data.UnlockSkinFirst = 0;
        // A score of 600 plus one clear reaches the gift threshold, so the gift appears and Score
        // drops to 0.
        Data.Score = 600;
        Clear(1);
        Do("wait 3");
        Assert.True(Shown(Gift));
        Assert.Equal(0, Data.Score);
        Do("tap " + Gift + " getGift", "wait 1.1");
        Assert.True(Shown(Gift + "/wrapResult/setAfter"));
        // setAfter unlocks skin 1 but keeps the current Skin at 0.
        Do("tap " + Gift + " setAfter");
        Assert.Equal((1, 0), (Data.UnlockSkin, Data.Skin));
        Assert.True(Shown("Canvas/successLayer(Clone)") && Shown(Game));
    }

    [Fact]
    public void The_last_skin_keeps_the_score_and_ends_the_gifts()
    {
        Data.UnlockSkinFirst = 0;
        // With UnlockSkin at 15, the score of 1100 goes to 1200 and is not reset.
        Data.UnlockSkin = 15;
        Data.Score = 1100;
        Clear(1);
        Do("wait 3", "tap " + Gift + " getGift", "wait 1.1");
        Assert.Equal(1200, Data.Score);
        Assert.Equal("警车", TextOf(Gift + "/wrapResult/giftName"));
        Do("tap " + Gift + " setNow", "tap Canvas/successLayer(Clone) nextLevel");
        // After a relaunch and a wait, the saved state is level 3, skin 16 and score 1200, and no
        // further gift is offered.
        Launch();
        Do("wait 7");
        Assert.Equal((3, 16, 1200), (Data.Level, Data.UnlockSkin, Data.Score));
        Assert.False(Shown(Gift));
    }

    [Fact]
    public void Special_items_show_video_then_reward_then_complete()
    {
        // The order here matches the order of the boolean arrays: before unlocking, video and
        // reward are shown; after unlocking, only reward; once the special is done, only complete.
        string[] parts = { "lock2", "video", "reward", "complete", "hand" };
        Data.Level = 11;
        Do("tap Canvas/homeBg openLevelList");
        Assert.Equal(new[] { false, true, true, false, false }, parts.Select(p => Shown(SpecItem(1) + "/" + p)));
        UnlockSpecial(1);
        Do("tap " + List + " closeLevelList", "tap Canvas/homeBg openLevelList");
        Assert.Equal(new[] { false, false, true, false, false }, parts.Select(p => Shown(SpecItem(1) + "/" + p)));
        Data.setInt(GameData.key_level_special + "1", 1);
        Do("tap " + List + " closeLevelList", "tap Canvas/homeBg openLevelList");
        Assert.Equal(new[] { false, false, false, true, false }, parts.Select(p => Shown(SpecItem(1) + "/" + p)));
    }

    [Fact]
    public void Every_fourth_opening_of_the_level_list_shows_an_interstitial()
    {
        for (int i = 1; i <= 8; i++)
        {
            Do("tap Canvas/homeBg openLevelList", "tap " + List + " closeLevelList");
            // Integer division: openings 1 to 3 expect 0 ads, 4 to 7 expect 1, and 8 expects 2.
            Assert.Equal(i / 4, Ads(7));
        }
    }

    [Fact]
    public void Sound_off_silences_every_sound()
    {
        Data.Voice = 0;
        Data.Level = 11;
        UnlockSpecial(1);
        Clear(10, true);
        Assert.DoesNotContain(Sounds(), s => s.isPlaying);
        Do("tap " + Gift + " getGift", "wait 1.1");
        Assert.DoesNotContain(Sounds(), s => s.isPlaying);
        // Covers the sounds on the next-level, ball, pause, continue, fail and home paths.
        Do("tap " + Gift + " setNow", "tap Canvas/successLayer(Clone) nextLevel", "tap " + Game + " startBall", "tap " + Game + " startPause",
            "tap Canvas/pauseLayer(Clone) continueGame", "tap " + Game + " startFail", "tap Canvas/failLayer(Clone) goHome");
        Assert.DoesNotContain(Sounds(), s => s.isPlaying);
    }

    [Fact]
    public void Sound_turned_back_on_in_pause_resumes_the_music_that_was_playing()
    {
        Data.Level = 12;
        // Turning the sound off and on again inside pause must resume the level's music.
        Do("tap Canvas/homeBg openLevelList", "tap " + Item(12) + " itemClick", "tap " + Game + " startBall", "tap " + Game + " startPause",
            "tap Canvas/pauseLayer(Clone) switchVoice", "tap Canvas/pauseLayer(Clone) switchVoice");
        AudioSource music = Get<AudioSource>(Game);
        Assert.True(music.isPlaying);
        // Level 12 is expected to use the clip loaded from Audio/level2.
        Assert.Same(Resources.Load("Audio/level2"), music.clip);
    }
}
