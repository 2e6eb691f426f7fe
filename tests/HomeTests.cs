/*
 * These tests drive the whole game through the Game harness with text commands such as tap, wait
 * and type. They check the rendered Screen, which lists lines like "image path: texture", and they
 * also check the log and the clips in Playing. Each test builds a fresh Game in a using block.
 * Some tests set Application.platform or an IapAdapter switch first, because restore, rate-us and
 * store features act differently per platform. The tests expect Do to return an empty string when
 * a press reaches its target, and otherwise a message naming the window that covers it. Native
 * stands in for a plugin callback, given by object, method and argument.
 */
using System;
using UnityEngine;
using Xunit;

public class HomeTests
{
    [Fact]
    public void HomePageShowsRateUsInTheSystemLanguageItsLogoAndTheRange()
    {
        // With no language given, the home page uses English text and the English logo, and the
        // range button starts at 20.
        using (Game game = new Game())
        {
            Assert.Contains("text main/btn_evalute/txt_evalute: Rate Us\n", game.Screen);
            Assert.Contains("image main/sign: Texture/Start/logo_English\n", game.Screen);
            Assert.Contains("image main/btn_limitNum: Texture/gamebegin/ui_20\n", game.Screen);
        }
        // Passing a SystemLanguage switches the Rate Us text and picks a logo texture named after
        // that language.
        using (Game game = new Game(SystemLanguage.ChineseSimplified))
        {
            Assert.Contains("text main/btn_evalute/txt_evalute: 给我们评分\n", game.Screen);
            Assert.Contains("image main/sign: Texture/Start/logo_ChineseSimplified\n", game.Screen);
        }
    }

    [Fact]
    public void NumberRangeCyclesAndTheGamesKeepWithinIt()
    {
        using (Game game = new Game())
        {
            // The range cycles 20, 50, 100, 200 and wraps back to 20, so five taps starting from
            // 20 end on 50.
            foreach (int limit in new[] { 50, 100, 200, 20, 50 })
            {
                game.Do("tap main/btn_limitNum");
                Assert.Contains("image main/btn_limitNum: Texture/gamebegin/ui_" + limit + "\n", game.Screen);
            }
            // With the range at 50, an addition question's two operands must add up to between 1
            // and 49.
            game.Do("tap main/btn_plus");
            game.Do("wait 1");
            Assert.InRange(game.Number("game/question/1/num") + game.Number("game/question/2/num"), 1, 49);
        }
    }

    [Fact]
    public void ParentSettingsSwitchMusicSoundVoiceAndEyesRestoreAndRedeem()
    {
        using (Game game = new Game())
        {
            // The restore and store features are platform-gated, so the platform is set to Android
            // before settings open.
            Application.platform = RuntimePlatform.Android;
            game.Do("tap main/btn_parent");
            // All four switches start on, and each tap flips its texture to off.
            foreach (string name in new[] { "music", "sound", "voice", "eye" })
            {
                Assert.Contains("image GameSetting/main/btn_" + name + ": Texture/setting/on\n", game.Screen);
                game.Do("tap GameSetting/main/btn_" + name);
                Assert.Contains("image GameSetting/main/btn_" + name + ": Texture/setting/off\n", game.Screen);
            }
            // With every switch off, the home music stops and the sound, voice and eye-protection
            // flags are all false; turning music back on restarts it.
            Assert.DoesNotContain("Sound/BgMusic/bgm_ui", game.Playing);
            Assert.False(AudioPlayer.Instance.OnSound || AudioPlayer.Instance.OnVoice || GameManager.instance.GetisOpneKeepEyeMode());
            game.Do("tap GameSetting/main/btn_music");
            Assert.Contains("Sound/BgMusic/bgm_ui", game.Playing);
            game.Do("tap GameSetting/main/btn_restore");
            Assert.Contains("IapAdapter: restore", game.log.ToString());
            Assert.Contains("button main/btn_division/lock", game.Screen);
            // The restore callback with item id 2 unlocks division, which removes its lock from
            // the home page.
            game.Native("PluginManager", "OnRestoreQuerySuccess", "2");
            Assert.DoesNotContain("btn_division/lock", game.Screen);
            game.Do("tap GameSetting/main/btn_exchange");
            // The exchange dialog covers settings, so the settings quit button can't be reached
            // until Exchange closes.
            Assert.Equal("the press went to Exchange, which covers GameSetting/btn_quit", game.Do("tap GameSetting/btn_quit"));
            Assert.Equal("", game.Do("type Exchange/InputField GIFT-2026"));
            game.Do("tap Exchange/btn_confirm");
            Assert.Contains("IapAdapter: redemption code GIFT-2026", game.log.ToString());
            game.Do("tap Exchange/btn_quit");
            // After Exchange closes, settings still covers the home page until its own quit is
            // pressed.
            Assert.Equal("the press went to GameSetting, which covers main/btn_plus", game.Do("tap main/btn_plus"));
            game.Do("tap GameSetting/btn_quit");
            Assert.DoesNotContain("GameSetting", game.Screen);
            // Division was restored, so it now opens its scene directly instead of the shop.
            Assert.Equal("", game.Do("tap main/btn_division"));
            Assert.StartsWith("scene divisiongame", game.Screen);
        }
    }

    [Fact]
    public void EyeProtectionRestsAfterThePlayTimeOnlyWhileOn()
    {
        using (Game game = new Game())
        {
            // After an hour of play the rest page appears with a countdown just under two minutes,
            // and it blocks taps to the page below.
            game.Do("wait 3600");
            Assert.Matches("text RelaxPage/txt_time: 1:5[0-9]\n", game.Screen + "\n");
            Assert.Equal("the press went to RelaxPage, which covers main/btn_plus", game.Do("tap main/btn_plus"));
            game.Do("wait 60");
            Assert.Matches("text RelaxPage/txt_time: 0:5[0-9]\n", game.Screen + "\n");
            // Two minutes after it appeared, the rest page closes by itself.
            game.Do("wait 60");
            Assert.DoesNotContain("RelaxPage", game.Screen);
            // Eye protection starts on; after it is switched off, even more than an hour of play
            // brings no rest page.
            game.Do("tap main/btn_parent");
            game.Do("tap GameSetting/main/btn_eye");
            game.Do("wait 3700");
            Assert.DoesNotContain("RelaxPage", game.Screen);
        }
    }

    [Fact]
    public void RateUsAsksAfterTheThirdHomeVisitOnceADayUntilRated()
    {
        using (Game game = new Game())
        {
            // The rate dialog needs Android and the showMarket switch.
            Application.platform = RuntimePlatform.Android;
            IapAdapter.getInstance().setSwitch("showMarket", true);
            // Start-up counts as the first home visit, so visits are numbered from 2; only the
            // fourth shows the dialog, while the rate button stays visible.
            for (int visit = 2; visit <= 4; visit++)
            {
                Visit(game);
                Assert.Equal(visit == 4, game.Screen.Contains("button EvalutePage/btn_yes"));
                Assert.Contains("button main/btn_rateus", game.Screen);
            }
            game.Do("tap EvalutePage/btn_yes");
            Assert.Contains("AnalyAdapter: rateus", game.log.ToString());
            // A successful rating closes the dialog and removes the rate button for good.
            game.Native("PluginManager", "OnRateusSucced");
            Assert.DoesNotContain("EvalutePage", game.Screen);
            Assert.DoesNotContain("btn_rateus", game.Screen);
            // Moving EvaluteTime back a day would allow another daily prompt, yet a rated player
            // gets none.
            PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd HH:mm:ss"));
            NoDialogForFourVisits(game);
        }
        using (Game game = new Game())
        {
            for (int visit = 2; visit <= 4; visit++)
            {
                Visit(game);
            }
            game.Do("tap EvalutePage/btn_yes");
            // Regaining focus right after tapping yes doesn't count as a rating, so Evalute stays
            // 0.
            Engine.Focus(true);
            Assert.Equal(0, PlayerPrefs.GetInt("Evalute"));
            // Quitting the dialog suppresses it for the rest of the day.
            game.Do("tap EvalutePage/btn_quit");
            NoDialogForFourVisits(game);
            // With intervalTime six seconds back, the next focus gain records the rating as done.
            PlayerPrefs.SetString("intervalTime", DateTime.Now.AddSeconds(-6).ToString("yyyy/MM/dd HH:mm:ss"));
            Engine.Focus(true);
            Assert.Equal(1, PlayerPrefs.GetInt("Evalute"));
            // Once Evalute is 1, even a day-old EvaluteTime brings no dialog.
            PlayerPrefs.SetString("EvaluteTime", DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd HH:mm:ss"));
            NoDialogForFourVisits(game);
        }
    }

    /// <summary>
    /// Entering the addition game and quitting it counts as one return to the home page.
    /// </summary>
    private static void Visit(Game game)
    {
        game.Do("tap main/btn_plus");
        game.Do("tap game/btn_quit");
    }

    /// <summary>
    /// Four home visits, none of which may show the rate dialog.
    /// </summary>
    private static void NoDialogForFourVisits(Game game)
    {
        for (int visit = 0; visit < 4; visit++)
        {
            Visit(game);
            Assert.DoesNotContain("EvalutePage", game.Screen);
        }
    }

    [Fact]
    public void MorePagesListTheGamesAndOpenTheirStorePages()
    {
        using (Game game = new Game())
        {
            // The first more-games panel starts closed.
            Assert.DoesNotContain("morebtn/more/", game.Screen);
            game.Do("tap main/morebtn/btn_more");
            Assert.Contains("text main/morebtn/more/Rect/Content_h/kidsword/txt_info: kids search words & learn spelling\n", game.Screen);
            Assert.Contains("text main/morebtn/more/Rect/Content_h/numbers/bg_download/txt_download: download\n", game.Screen);
            // This entry's store link goes through the parental gate; a wrong answer closes the
            // gate and opens no URL.
            game.Do("tap main/morebtn/more/Rect/Content_h/electric/btn_more");
            game.AnswerGate(false);
            Assert.DoesNotContain("ParentalGate", game.Screen);
            Assert.DoesNotContain("OpenURL", game.log.ToString());
            game.Do("tap main/morebtn/more/Rect/Content_h/electric/btn_more");
            game.AnswerGate(true);
            Assert.Contains("OpenURL: https://itunes.apple.com/cn/app/idELECTRIC_APP_ID?mt=8", game.log.ToString());
            // Tapping the mathfull entry closes the panel.
            game.Do("tap main/morebtn/more/Rect/Content_h/mathfull/btn_more");
            Assert.DoesNotContain("morebtn/more/", game.Screen);
            game.Do("tap main/morebtn/btn_more");
            game.Do("tap main/morebtn/more/btn_quit");
            Assert.DoesNotContain("morebtn/more/", game.Screen);

            // The second panel opens its store link at once, without a gate.
            game.Do("tap main/morecontroller/btn_more");
            Assert.Contains("text main/morecontroller/more/Rect/Content_h/pairgame/txt_info: animals matching games \n", game.Screen);
            Assert.Contains("image main/morecontroller/more/Rect/Content_h/pairgame/bg_icon: MoreImage/logo/pairgame\n", game.Screen);
            game.Do("tap main/morecontroller/more/Rect/Content_h/pairgame/btn_more");
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=PAIRGAME_APP_ID", game.log.ToString());
            game.Do("tap main/morecontroller/more/btn_quit");
            Assert.DoesNotContain("morecontroller/more/", game.Screen);
        }
    }

    [Fact]
    public void SoundPlaysEachScenesMusicAndTheCharactersVoicesUnlessSwitchedOff()
    {
        // Traditional Chinese uses the Chinese voice folder.
        using (Game game = new Game(SystemLanguage.ChineseTraditional))
        {
            Assert.Contains("Sound/BgMusic/bgm_ui", game.Playing);
            game.Do("tap main/btn_girl");
            Assert.Contains("Sound/Voice/Chinese/coco", game.Playing);
            game.Do("tap main/btn_parent");
            // Voice and sound are switched off; the wait gives the clip from the earlier girl tap
            // time to end before the next check.
            game.Do("tap GameSetting/main/btn_voice");
            game.Do("tap GameSetting/main/btn_sound");
            game.Do("wait 2");
            game.Do("tap GameSetting/btn_quit");
            game.Do("tap main/btn_boy");
            // With voice off, tapping the boy plays nothing, and only the home music is left.
            Assert.Equal(new[] { "Sound/BgMusic/bgm_ui" }, game.Playing);
            // Each game scene swaps the home music for its own track; quitting returns to the home
            // page before the next one.
            foreach (string[] scene in new[] { new[] { "main/btn_plus", "bgm_game" }, new[] { "main/btn_mul", "bgm_times" }, new[] { "main/btn_doll", "bgm_game4" } })
            {
                game.Do("tap " + scene[0]);
                Assert.Equal(new[] { "Sound/BgMusic/" + scene[1] }, game.Playing);
                game.Do("tap game/btn_quit");
            }
        }
    }
}
