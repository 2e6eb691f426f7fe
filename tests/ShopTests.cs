/*
 * These tests cover the locks on the home page, the shop, the parental gate, purchases, restore,
 * stored rights and forced ads. Callbacks name items by id: 1 is the full version, 2 is division
 * and 3 is mix. Buying 1 removes every lock. Outside Android, or when the pay_estimate switch is
 * off, the store can't bill.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void LocksOpenTheShopUntilBoughtAndItsRewardAdOpensTheLockedGame()
    {
        using (Game game = new Game())
        {
            // A locked game opens the shop over the home page and records the requested level in
            // currentLevel.
            Assert.Contains("covers main/btn_division", game.Do("tap main/btn_division"));
            Assert.StartsWith("scene gamebegin", game.Screen);
            Assert.Contains("button Shop/main/btn_buy", game.Screen);
            Assert.Equal("the press went to Shop, which covers main/btn_mix", game.Do("tap main/btn_mix"));
            Assert.Equal("divisiongame", GameData.instance.currentLevel);
            // A rewarded ad opens the pending level once, but the lock stays.
            game.Do("tap Shop/main/btn_ad");
            game.Native("PluginManagerAD", "OnAdVideoReward");
            Assert.StartsWith("scene divisiongame", game.Screen);
            game.Do("tap game/btn_quit");
            Assert.Contains("button main/btn_mix/lock", game.Screen);

            game.Do("tap main/btn_mix");
            // Tapping another locked game replaces the pending level.
            Assert.Equal("choosegame", GameData.instance.currentLevel);
            // Buying division closes the shop and unlocks division only.
            game.Native("PluginManager", "OnPurchaseSuccess", "2");
            Assert.DoesNotContain("Shop", game.Screen);
            Assert.DoesNotContain("btn_division/lock", game.Screen);
            Assert.Contains("button main/btn_mix/lock", game.Screen);
            game.Do("tap main/btn_mix");
            // The full version clears every remaining lock, so mix then opens directly.
            game.Native("PluginManager", "OnPurchaseSuccess", "1");
            Assert.DoesNotContain("lock", game.Screen);
            Assert.Equal("", game.Do("tap main/btn_mix"));
            Assert.StartsWith("scene choosegame", game.Screen);
        }
    }

    [Fact]
    public void ShopBuysTheFullVersionThroughTheParentalGateWhenTheStoreCanBill()
    {
        using (Game game = new Game())
        {
            game.Do("tap main/btn_division");
            Assert.DoesNotContain("Shop/main/txt_info", game.Screen);
            Assert.DoesNotContain("Shop/buyImg", game.Screen);
            game.Do("tap Shop/main/btn_buy");
            // Without billing, buy only logs an unavailable hint and opens no gate.
            Assert.Contains("hint: 该计费暂不可用", game.log.ToString());
            Assert.DoesNotContain("ParentalGate", game.Screen);

            Application.platform = RuntimePlatform.Android;
            IapAdapter.getInstance().setSwitch("pay_estimate", true);
            game.Do("tap Shop/main/btn_buy");
            game.AnswerGate(false);
            Assert.DoesNotContain("ParentalGate", game.Screen);
            Assert.DoesNotContain("IapAdapter: purchase", game.log.ToString());
            game.Do("tap Shop/main/btn_buy");
            // Closing the gate also cancels the purchase.
            game.Do("tap ParentalGate/btn_close");
            Assert.DoesNotContain("ParentalGate", game.Screen);
            game.Do("tap Shop/main/btn_buy");
            game.AnswerGate(true);
            // The harness logs the purchase but doesn't pay, so the game stays locked until the
            // success callback arrives.
            Assert.Contains("IapAdapter: purchase 1 (Managed) - no store here, not paid", game.log.ToString());
            Assert.Contains("button Shop/main/btn_buy", game.Screen);
            Assert.Contains("button main/btn_division/lock", game.Screen);
            Assert.False(IapManager.instance.isBuyFullversion());

            game.Native("PluginManager", "OnPurchaseSuccess", "1");
            Assert.Contains("AnalyAdapter: payProp 1", game.log.ToString());
            // After the full version is bought, the reopened shop shows the info text and the
            // bought image.
            UIManager.instance.ShowShop(GameObject.Find("Canvas").transform);
            game.Do("wait 0.1");
            Assert.Contains("text Shop/main/txt_info: 付费6元移除强制广告\n", game.Screen);
            Assert.Contains("Shop/buyImg", game.Screen);
        }
    }

    [Fact]
    public void IapManagerKeepsPricesRestoredItemsAndRights()
    {
        using (Game game = new Game())
        {
            // The price stays empty until the info callback arrives, as "id|price".
            Assert.Equal(string.Empty, IapManager.instance.GetIAPPrice(IapManager.IAPID_FULLVERSION));
            game.Native("PluginManager", "OnIAPInfoGeted", "1|¥6.00");
            Assert.Equal("¥6.00", IapManager.instance.GetIAPPrice(IapManager.IAPID_FULLVERSION));

            // Restore takes a '|' separated list of ids, and here the full version isn't among
            // them.
            game.Native("PluginManager", "OnRestoreQuerySuccess", "2|3");
            Assert.True(IapManager.instance.isBuyItem(IapManager.IAPID_DIVISION) && IapManager.instance.isBuyItem(IapManager.IAPID_MIX));
            Assert.False(IapManager.instance.isBuyFullversion());
        }
        using (Game game = new Game())
        {
            Assert.False(IapManager.instance.CheckRights(ItemType.eAll, -2));
            // SetRights returns true only on the first grant and stores 1 under the key eAll_-1; a
            // second call returns false.
            Assert.True(IapManager.instance.SetRights(ItemType.eAll, -2));
            Assert.Equal(1, PlayerPrefs.GetInt("eAll_-1"));
            Assert.True(IapManager.instance.CheckRights(ItemType.eAll, -2));
            Assert.False(IapManager.instance.SetRights(ItemType.eAll, -2));
        }
    }

    [Fact]
    public void ForcedAdsShowUntilTheFullVersionIsBought()
    {
        // The platform must be set before start-up for the start-up banner to be requested.
        using (Game game = new Game(before: () => Application.platform = RuntimePlatform.Android))
        {
            Assert.Contains("AdAdapter: showBanner", game.log.ToString());
            game.Do("tap main/btn_plus");
            Assert.Contains("AdAdapter: showInterstitial homepage", game.log.ToString());
            game.Do("tap game/btn_quit");
            game.Do("tap main/btn_division");
            game.Native("PluginManager", "OnPurchaseSuccess", "1");
            // Clearing the log leaves only calls made after the purchase for the checks below.
            game.log.GetStringBuilder().Clear();
            game.Do("tap main/btn_plus");
            game.Do("tap game/btn_quit");
            Assert.DoesNotContain("showBanner", game.log.ToString());
            Assert.DoesNotContain("showInterstitial", game.log.ToString());
        }
    }
}
