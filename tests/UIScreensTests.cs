/*
 * Drives several game screens and widgets through the running game. It covers the language
 * picker's effect on the string table, analytics and navigation, the challenge HUD's time display,
 * a sprite widget tied to its enabled state, and a bundle button's price, purchase and hiding as
 * payment and the offer list change.
 */
using System.Reflection;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UIScreensTests : GameTest
{
    public UIScreensTests()
    {
        // English and unpaid purchases are set before the game starts, so each test starts from
        // the same strings and store behaviour.
        StringTable.SetLanguage("en");
        AppStoreBilling.PayPurchases(false);
        StartGame();
    }

    [Fact]
    public void LanguageSelectSwitchesTheStringTableAndGoesBackToOptions()
    {
        // Choosing a language both switches the strings and writes one analytics line naming the
        // new language.
        string output = Capture(() => Game.UI.LanguageSelect.SetLanguage("fr"));
        Assert.Equal("Retour", StringTable.Localise("GAME/BACK"));
        Assert.Equal("Analytics: changedLanguage language=fr", output.Trim());
        StringTable.SetLanguage("en");
        Assert.Equal("Back", StringTable.Localise("GAME/BACK"));

        Game.UI.LanguageSelect.Show();
        Game.UI.LanguageSelect.OnClickedBack();
        // Back closes the language picker and returns to Options.
        Assert.False(Game.UI.LanguageSelect.IsShowing());
        Assert.True(Game.UI.Options.IsShowing());
    }

    [Fact]
    public void ChallengeHudShowsTheDailyChallengeTimeEachFrame()
    {
        Game.UI.InGameChallenge.Show();
        Text text = Game.UI.InGameChallenge.Score.GetComponent<Text>();
        Assert.Equal("0.00", text.text);

        // The HUD picks up the score time on the next frame and shows it with two decimals.
        Game.State.GetState<GameStateDailyChallenge>().Score.Time = 12.5f;
        Engine.Frame();
        Assert.Equal("12.50", text.text);
    }

    [Fact]
    public void KongWidgetShowsItsSpriteWhileEnabled()
    {
        Image image = new GameObject("Image").AddComponent<Image>();
        UIKong kong = Create<UIKong>("Kong", ("m_image", image), ("m_kong", UIResourceTextures.KongSprites.stickerMonkeyProud));

        // The widget sets its sprite when enabled and clears it when disabled.
        kong.gameObject.SetActive(true);
        Assert.NotNull(image.sprite);
        Assert.Same(UIResourceTextures.GetKongSprite(UIResourceTextures.KongSprites.stickerMonkeyProud), image.sprite);
        kong.gameObject.SetActive(false);
        Assert.Null(image.sprite);
    }

    [Fact]
    public void BundleButtonBuysItsOfferAndHidesOncePaid()
    {
        Text price = new GameObject("Price").AddComponent<Text>();
        UIKongMEBundleBuy button = Create<UIKongMEBundleBuy>("Buy", ("m_price", price), ("m_offerId", "KONG_ME_BUNDLE"));
        button.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal("$2.99", price.text);

        // An unpaid purchase is only logged, and the button stays visible.
        Assert.Contains("purchase of kong_me_bundle not paid", Capture(button.Buy));
        Assert.True(button.gameObject.activeSelf);

        AppStoreBilling.PayPurchases(true);
        button.Buy();
        AppStoreBilling.PayPurchases(false);
        Assert.False(button.gameObject.activeSelf);
        // A paid purchase hides the button and grants the kong "me".
        Assert.True(Game.Inventory.HasKong("me"));

        // The private offer list is swapped through reflection so the button can be seen with no
        // offer behind it.
        FieldInfo offers = typeof(OfferManager).GetField("m_offers", BindingFlags.Instance | BindingFlags.NonPublic);
        object bundle = offers.GetValue(Game.Offers);
        offers.SetValue(Game.Offers, new OfferManager.Offer[0]);
        button.gameObject.SetActive(true);
        // With no offer the price shows "---", and even a paid purchase leaves the button shown.
        Assert.Equal("---", price.text);
        AppStoreBilling.PayPurchases(true);
        Game.StoreManager.Purchase("kong_me_bundle");
        Assert.True(button.gameObject.activeSelf);

        // The offer list is restored, and the button is destroyed before the final purchase.
        offers.SetValue(Game.Offers, bundle);
        Object.Destroy(button.gameObject);
        Game.StoreManager.Purchase("kong_me_bundle");
        AppStoreBilling.PayPurchases(false);
    }
}
