/*
 * Checks URL opening, store pages, in-app purchase, content streams, resource loading and sound
 * playback through the host. Each test runs Harness Start, which clears the opened-URL and
 * evaluated-script logs. Start also sets the platform and store type that the host reads.
 */
using System.IO;
using System.Linq;
using PixelEngine;
using UnityEngine;
using Xunit;
using static Harness;

public class StoreAndContentTests
{
    [Fact]
    public void WebPlayersOpenURLsThroughEscapedScript()
    {
        Start();
        // On the default Linux player the URL is opened as given.
        Host.OpenURL("http://a/b'c\\d");
        Assert.Equal(new[] { "http://a/b'c\\d" }, Application.openedURLs);

        Application.platform = RuntimePlatform.WindowsWebPlayer;
        Host.OpenURL("http://a/b'c\\d");
        Host.OpenURL(null);
        // On web players, quotes and backslashes are escaped into a window.open script and null
        // becomes an empty string. No URL is opened directly.
        Assert.Equal(new[] { "window.open('http://a/b\\'c\\\\d','Open URL')", "window.open('','Open URL')" }, Application.evaluatedScripts);
        Assert.Single(Application.openedURLs);
    }

    /// <summary>
    /// Rating, showing the company and purchasing open the game page, company page and upsell page
    /// in that order. A store without a game page opens only the company page, which in this case
    /// is the game's website.
    /// </summary>
    [Theory]
    [InlineData(EAppStore.GooglePlay, "market://details?id=game", "market://search?q=pub:Brarafen+Software")]
    [InlineData(EAppStore.Amazon, "amzn://apps/android?p=game", "amzn://apps/android?p=game&showAll=1")]
    [InlineData(EAppStore.IOS, "itms-apps://itunes.apple.com/app/idgame", "itms-apps://itunes.com/apps/cyvivel")]
    [InlineData(EAppStore.Mac, "macappstore://itunes.apple.com/app/idgame", "http://appstore.com/mac/cyvivel")]
    [InlineData(EAppStore.Nook, null, "https://example.org/game")]
    public void StorePagesFollowTheStoreType(EAppStore store, string gamePage, string companyPage)
    {
        Start();
        AppStore.StoreType = store;
        AppStore.AppID = "game";
        AppStore.UpsellAppID = "full";
        Host.RateGame();
        Host.ShowCompanyInStore();
        Host.PurchaseGame();
        // Replace swaps every occurrence of game; in these pages that is only the app ID.
        string upsellPage = gamePage == null ? null : gamePage.Replace("game", "full");
        Assert.Equal(new[] { gamePage, companyPage, upsellPage }.Where(u => u != null), Application.openedURLs);
    }

    [Fact]
    public void PurchaseGoesToTheInAppPurchaseWhichAnswersUnpaid()
    {
        Start();
        BillingStandIn billing = new BillingStandIn();
        AppStore.InAppPurchase = billing;
        // With an in-app purchase set, the answer comes on the next Frame rather than during
        // PurchaseGame, and no store page opens.
        Host.PurchaseGame();
        Assert.Equal(0, billing.PurchasesAnswered);
        Frame();
        Assert.Equal(1, billing.PurchasesAnswered);
        Assert.False(billing.Paid);
        Assert.Empty(Application.openedURLs);
    }

    [Fact]
    public void ContentStreamsReadTheirResourceOrNameTheMissingPath()
    {
        Start();
        using (Stream stream = Host.OpenContentStream("Level"))
        {
            Assert.Equal("Level 1\n", new StreamReader(stream).ReadToEnd());
            Assert.False(stream.CanWrite);
        }
        // A missing path throws FileNotFoundException with that path in its message.
        Assert.Contains("Levels\\Two", Assert.Throws<FileNotFoundException>(() => Host.OpenContentStream("Levels\\Two")).Message);
    }

    [Fact]
    public void ContentLoadsFromResourcesAndSoundsPlayTheirSourcesAtTheListenersVolume()
    {
        Start();
        Host.MasterVolume = 0.25f;
        // MasterVolume reads and writes AudioListener.volume in both directions.
        Assert.Equal(0.25f, AudioListener.volume);
        AudioListener.volume = 0.5f;
        Assert.Equal(0.5f, Host.MasterVolume);
        Assert.Equal(new[] { 1, 1 }, new[] { Host.LoadImage("pixel", "SingleWhitePixel").Width, Host.LoadImage("pixel", "SingleWhitePixel").Height });
        PixFont font = Host.LoadFont("font", "DefaultFont");
        Assert.Equal(new[] { 8, 8 }, new[] { font.CharWidth, font.CharHeight });
        PixSound click = Host.LoadSound("click", "Click");
        Camera.main.transform.position = new Vector3(1, 2, 3);
        click.Play();
        Assert.Equal(new[] { "Click" }, SoundsPlayed());
        GameUnderTest.PlaySound("MenuSelect");
        // A name that was never loaded plays nothing and does not throw.
        GameUnderTest.PlaySound("NotLoaded");
        Assert.Equal(new[] { "MenuSelect" }, SoundsPlayed());

        SoundEffectInstance instance = click.Effect.CreateInstance();
        instance.IsLooped = true;
        instance.Volume = 0.5f;
        instance.Play();
        int sources = UnityEngine.Object.FindObjectsOfType<AudioSource>().Length;
        instance.Play();
        // Playing the instance again reuses its source instead of adding one.
        Assert.Equal(sources, UnityEngine.Object.FindObjectsOfType<AudioSource>().Length);
        AudioSource source = UnityEngine.Object.FindObjectsOfType<AudioSource>()[^1];
        // The last source found is expected at the main camera's position, which was set before
        // playing.
        Assert.Equal(new Vector3(1, 2, 3), source.transform.position);
        Assert.True(source.loop && source.volume == 0.5f && instance.IsPlaying());
        instance.Pause();
        Assert.False(instance.IsPlaying());
        instance.Resume();
        Assert.True(instance.IsPlaying());
        instance.Stop();
        Assert.False(source.isPlaying);
    }
}
