/*
 * Checks the menu scene for a new or restarted player: panel buttons and Retour, credits, the
 * early access notice, level select locks and stars, difficulty buttons, upgrades, shop purchases,
 * sound and sensitivity settings, and saves that outlast a restart. Game.Restart reloads the start
 * scene without clearing saves, so values set through ZPlayerPrefs beforehand show what the menu
 * reads at launch; one EngineHost.Frame after a restart comes before reading what the menu set
 * from them.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuButtonsOpenTheirMenuAndPanelAndRetourComesBack()
    {
        GameManager menu = Game.NewPlayer();
        // Each row is a menu button with the menu and panel it opens; opening hides FirstMenu, and
        // Retour2 on the panel then Retour on the menu must bring FirstMenu back with both hidden.
        var buttons = new (Action open, GameObject menu, GameObject panel)[]
        {
            (menu.Play, menu.PlayMenu, menu.PanneauSelectLevel),
            (menu.Upgrade, menu.UpgradeMenu, menu.PanneauUpgrade),
            (menu.Shop, menu.ShopMenu, menu.PanneauShop),
            (menu.Option, menu.OptionMenu, menu.PanneauOption),
        };
        foreach (var button in buttons)
        {
            button.open();
            Assert.False(menu.FirstMenu.activeSelf);
            Assert.True(button.menu.activeSelf && button.panel.activeSelf);
            menu.Retour2(button.panel);
            menu.Retour(button.menu);
            Assert.True(menu.FirstMenu.activeSelf);
            Assert.False(button.menu.activeSelf || button.panel.activeSelf);
        }
        // Quit must print Application.Quit to the console, which Game.Output captures.
        Assert.Contains("Application.Quit", Game.Output(menu.Quit));
    }

    [Fact]
    public void CreditsPauseTheMenuMusicAndClickingGoesBackToTheMenu()
    {
        GameManager menu = Game.NewPlayer();
        // The menu music is started first so the pause by the credits can be seen; closing the
        // credits must resume it.
        Game.Sound("MenuMusic").Play();
        menu.EnabledCredits();
        Assert.True(menu.CreditsPanel.activeSelf);
        Assert.False(Game.Sound("MenuMusic").isPlaying);
        menu.DisabledCredits();
        Assert.False(menu.CreditsPanel.activeSelf);
        Assert.True(Game.Sound("MenuMusic").isPlaying);

        // Clicking inside a level must bring the Menu scene back after one frame.
        Game.Play("Level01", m => m.EasyDif()).Clicking();
        EngineHost.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EarlyAccessNoticeShowsUntilItIsClickedAway()
    {
        GameManager menu = Game.NewPlayer();
        // A new player sees the early access notice, and a restart without clicking keeps it.
        Assert.True(menu.EarlyAccess.activeSelf);
        Assert.True(Game.Restart().EarlyAccess.activeSelf);

        // ClickingTEMPORAIRE hides it, and that choice outlasts the next restart.
        Game.Find<GameManager>().ClickingTEMPORAIRE();
        Assert.False(Game.Find<GameManager>().EarlyAccess.activeSelf);
        menu = Game.Restart();
        Assert.False(menu.EarlyAccess.activeSelf);

        // The notice's own MessageEndEarlyAccess.OnClick also hides it once shown again.
        menu.EarlyAccess.SetActive(true);
        menu.EarlyAccess.GetComponent<MessageEndEarlyAccess>().OnClick();
        Assert.False(menu.EarlyAccess.activeSelf);
    }

    [Fact]
    public void LevelSelectLocksLevelsPastTheReachedOneAndShowsStars()
    {
        Game.NewPlayer();
        // Level 2 reached and a best of 2 on Level01: the first button shows two stars, the second
        // is open with no stars, the third is locked with its button and text disabled.
        ZPlayerPrefs.SetInt("levelReached", 2);
        ZPlayerPrefs.SetInt("Level01levelDifficulty", 2);
        GameManager menu = Game.Restart();
        EngineHost.Frame();
        GameObject[] buttons = Game.Find<LevelMaster>().LevelButtons;
        ImageLevel first = buttons[0].GetComponent<ImageLevel>(), second = buttons[1].GetComponent<ImageLevel>(), third = buttons[2].GetComponent<ImageLevel>();

        Assert.Same(first.Star2, first.Component.sprite);
        Assert.Same(second.Star0, second.Component.sprite);
        Assert.True(second.GetComponent<Button>().enabled && second.GetComponentInChildren<Text>().enabled);
        Assert.Same(third.Lock, third.Component.sprite);
        Assert.False(third.GetComponent<Button>().enabled);
        Assert.False(third.GetComponentInChildren<Text>().enabled);

        menu.Play();
        menu.SelectLevel("Level01");
        // DifAlreadyDone on the first button before SelectDifficulty leaves only Hard enabled,
        // Easy and Medium being at or below the best of 2.
        first.DifAlreadyDone();
        menu.SelectDifficulty();
        Assert.True(menu.SelectDif.activeSelf);
        Assert.False(menu.Easy.enabled || menu.EasyTxt.enabled || menu.Medium.enabled || menu.MediumTxt.enabled);
        Assert.True(menu.Hard.enabled && menu.HardTxt.enabled);
        menu.RetourDif();
        Assert.False(menu.SelectDif.activeSelf);
    }

    [Fact]
    public void DifficultyButtonLoadsTheLevelWithThatDifficulty()
    {
        GameManager menu = Game.NewPlayer();
        menu.SelectLevel("Level02");
        // MediumDif shows the loading screen and disables the difficulty button at once; a tenth
        // of a second later Level02 is loaded with difficulty 2 in both its GameManager and its
        // spawner.
        menu.MediumDif();
        Assert.True(menu.LoadingScreen.activeSelf);
        Assert.False(menu.SelectDifButton.enabled);
        EngineHost.Run(0.1f);

        Assert.Equal("Level02", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Game.Find<GameManager>().Difficulty);
        Assert.Equal(2, Game.Find<SpawnMap02>().Difficulty);
    }

    [Fact]
    public void BuyingAnUpgradeSpendsCoinsAndTheNextLevelUsesIt()
    {
        Game.NewPlayer();
        CoinsAndUpdates coins = Game.Find<CoinsAndUpdates>();
        // Tune then CalculCoin show 5000 coins with the first door upgrade offered and its button
        // enabled.
        coins.Tune();
        coins.CalculCoin();
        Assert.Equal("5000", coins.CoinTxt.text);
        Assert.True(coins.UpgradeDoor1.activeSelf && coins.DoorButton1.enabled);

        // GetBuyName picks which upgrade Buy pays for; the door and damage buys together take 200,
        // leaving 4800, offer the second step of each, raise the door price to 300 and leave the
        // first archer button current.
        coins.GetBuyName(1);
        coins.Buy(coins.CurrentDoorPrice);
        coins.DoorUp(1);
        coins.GetBuyName(2);
        coins.Buy(coins.CurrentDamagePrice);
        coins.DamageUp(1);
        Assert.Equal("4800", coins.CoinTxt.text);
        Assert.True(coins.UpgradeDoor2.activeSelf && coins.UpgradeDamage2.activeSelf);
        Assert.Equal(300, coins.CurrentDoorPrice);
        Assert.Same(coins.ArcherButton1, coins.CurrentArcherButton);

        // The bought upgrades reach the next level: the door starts at 150 rather than the 100 a
        // new player gets, and arrows deal 15.
        Game.Play("Level01", m => m.EasyDif());
        Assert.Equal(150, Game.Find<DoorScript>().StartHealth);
        Assert.Equal(15, ArrowScript.DamageToGive);
    }

    [Fact]
    public void UpgradesThatCantBePaidAreDisabledAndTheLastOneIsMax()
    {
        Game.NewPlayer();
        // With 150 coins and the door bought three times, the door shows its max marker with its
        // panel hidden, the first damage upgrade stays enabled with its panel hidden, and the
        // first archer upgrade is disabled with its panel shown.
        ZPlayerPrefs.SetInt("Coin", 150);
        ZPlayerPrefs.SetInt("DoorUpgradeBuy", 3);
        CoinsAndUpdates coins = Game.Find<CoinsAndUpdates>();
        coins.CalculCoin();

        Assert.True(coins.DoorMax.activeSelf);
        Assert.False(coins.DoorPanel.activeSelf);
        Assert.True(coins.DamageButton1.enabled);
        Assert.False(coins.DamagePanel.activeSelf);
        Assert.False(coins.ArcherButton1.enabled);
        Assert.True(coins.ArcherPanel.activeSelf);
    }

    [Fact]
    public void ShopCreditsPurchasesOnlyOnceTheStoreIsPaid()
    {
        Game.NewPlayer();
        StoreManager store = Game.Find<StoreManager>();
        // Both products are looked up by productId among the shop's children; b? skips the slots
        // of children without a button.
        IAPButton gold = Array.Find(Buttons(store.transform), b => b?.productId == "gold.1500");
        IAPButton noAds = Array.Find(Buttons(store.transform), b => b?.productId == "no.ads");

        // While the store is unpaid, the stub logs not paid and neither purchase credits coins or
        // Ads.
        Assert.Contains("not paid", Game.Output(gold.Purchase));
        noAds.Purchase();
        Assert.Equal(0, ZPlayerPrefs.GetInt("Coin"));
        Assert.Equal(0, ZPlayerPrefs.GetInt("Ads"));

        // Once paid, gold.1500 adds 1500 to the shown coins and no.ads shows its panel and
        // disables its button; an unknown product id must print something containing null.
        IAPButton.StorePaid = true;
        gold.Purchase();
        Assert.Equal("1500", Game.Find<CoinsAndUpdates>().CoinTxt.text);
        noAds.Purchase();
        Assert.True(store.PanelNoAds.activeSelf);
        Assert.False(store.AdsButton.enabled);
        Assert.Contains("null", Game.Output(() => store.OnPurchaseCompleted(new Product { definition = new ProductDefinition { id = "gold.999" } })));

        // After a restart the 1500 coins, Ads at 1 and the no-ads panel are all restored from the
        // saves.
        Assert.Equal(1500, Game.Restart().CoinCount);
        Assert.Equal(1, Game.Find<GameManager>().Ads);
        Assert.True(Game.Find<StoreManager>().PanelNoAds.activeSelf);
    }

    /// <summary>
    /// One slot per child, in child order; a child without an IAPButton leaves null there.
    /// </summary>
    static IAPButton[] Buttons(Transform shelf)
    {
        var buttons = new IAPButton[shelf.childCount];
        for (int i = 0; i < buttons.Length; i++)
            buttons[i] = shelf.GetChild(i).GetComponent<IAPButton>();
        return buttons;
    }

    [Fact]
    public void VolumeSlidersAndMuteButtonsSetIconsMutesAndSaves()
    {
        Game.NewPlayer();
        Settings settings = Game.Find<Settings>();
        // A music volume of -40 shows the off icon and mutes both music sounds but not the arrow;
        // -10 shows the on icon, unmutes and is saved as VolumeFloat.
        settings.SetVolume(-40f);
        Assert.Same(settings.VolumeOff, settings.VolumeOnOff.sprite);
        Assert.True(Game.Sound("MenuMusic").mute && Game.Sound("ThemeMusic").mute);
        Assert.False(Game.Sound("Arrow").mute);
        settings.SetVolume(-10f);
        Assert.Same(settings.VolumeOn, settings.VolumeOnOff.sprite);
        Assert.False(Game.Sound("MenuMusic").mute);
        Assert.Equal(-10f, ZPlayerPrefs.GetFloat("VolumeFloat"));

        // MuteEffect at -20 sets the effect slider to -40, shows the off icon and mutes the effect
        // sounds; pressed again it sets the slider to 0, not back to -20, and unmutes.
        settings.SetVolumeEffect(-20f);
        settings.MuteEffect();
        Assert.Same(settings.VolumeOff, settings.VolumeEffectsOnOff.sprite);
        Assert.Equal(-40f, settings.EffectSlider.value);
        Assert.True(Game.Sound("Arrow").mute && Game.Sound("DogCinematic").mute);
        settings.MuteEffect();
        Assert.Equal(0f, settings.EffectSlider.value);
        Assert.False(Game.Sound("Arrow").mute);

        // MuteMusic saves VolumeBool as 0 and mutes the game-over music too.
        settings.MuteMusic();
        Assert.Equal(0, ZPlayerPrefs.GetInt("VolumeBool"));
        Assert.True(Game.Sound("GameOver").mute);
    }

    [Fact]
    public void SavedSettingsApplyAtStartAndSensitivityTurnsTheCamera()
    {
        Game.NewPlayer();
        Settings settings = Game.Find<Settings>();
        // Muted music and a sensitivity of 0.5 are saved; after the restart and one frame the menu
        // music is muted, effects are not, and the sliders read -40 and 0.5.
        settings.MuteMusic();
        settings.JoySensitivity(0.5f);
        Game.Restart();
        EngineHost.Frame();
        Assert.True(Game.Sound("MenuMusic").mute);
        Assert.False(Game.Sound("Arrow").mute);
        Assert.Equal(-40f, Game.Find<Settings>().VolumeSlider.value);
        Assert.Equal(0.5f, Game.Find<Settings>().SensitivitySlider.value);

        // The level's theme music starts muted from the same save; with sensitivity raised to 3
        // inside the level, 0.2 s of full right input must bring forward.x to sin 30°, about 0.5,
        // to three decimals.
        Game.Play("Level01", m => m.EasyDif());
        Assert.True(Game.Sound("ThemeMusic").mute);
        Game.Find<Settings>().JoySensitivity(3f);
        Game.Find<FixedJoystick>().inputVector = new Vector2(1, 0);
        EngineHost.Run(0.2f);
        Assert.Equal(MathF.Sin(30 * MathF.PI / 180), Game.Find<CameraController>().transform.forward.x, 3);
    }

    [Fact]
    public void ProgressIsSavedEncryptedAndSurvivesARestart()
    {
        GameManager level = Game.NewPlayer();
        Game.Find<Settings>().MuteEffect();
        Game.Find<CoinsAndUpdates>().Tune();
        // Effects muted, 5000 coins from Tune and a first Medium win worth 150 make 5150 in all.
        level = Game.Play("Level01", m => m.MediumDif());
        level.WinLevel();
        string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        string saved = File.ReadAllText(file);
        // The saved file holds neither the key Coin nor the value 5150 as text, because
        // ZPlayerPrefs hashes key names and encrypts values.
        Assert.DoesNotContain("Coin", saved);
        Assert.DoesNotContain("5150", saved);

        // Prefs are cleared and the same text written back before the restart, so the coins,
        // Level01's two stars, the unlocked level 2 and the muted effects must all come from that
        // file.
        PlayerPrefs.DeleteAll();
        File.WriteAllText(file, saved);
        Game.Restart();
        EngineHost.Frame();
        CoinsAndUpdates coins = Game.Find<CoinsAndUpdates>();
        ImageLevel first = Game.Find<LevelMaster>().LevelButtons[0].GetComponent<ImageLevel>();
        ImageLevel second = Game.Find<LevelMaster>().LevelButtons[1].GetComponent<ImageLevel>();
        Assert.Equal("5150", coins.CoinTxt.text);
        Assert.Same(first.Star2, first.Component.sprite);
        Assert.True(second.GetComponent<Button>().enabled);
        Assert.True(Game.Sound("Arrow").mute);
    }
}
