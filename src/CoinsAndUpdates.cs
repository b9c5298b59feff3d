/*
 * Runs a shop for three upgrade tracks (door, damage, archer), each with three tiers. Each track's
 * purchase count is saved under its key plus "Buy". CalculCoin shows the coins, activates the tier
 * object that matches the count, picks the current button and price, and shows the max marker at
 * 3. It also blocks tiers the player cannot afford. A purchase sets the track through GetBuyName,
 * then Buy(price) spends the coins, increments the count and refreshes the display. DoorUp and
 * DamageUp write the stat values that other scripts read, such as the door health.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsAndUpdates : MonoBehaviour
{
    public Text CoinTxt;
    /// <summary>
    /// Copy of the saved "Coin" value, refreshed by CalculCoin and changed by Buy and Tune.
    /// </summary>
    public int CoinCount;
    public string UpgradeName;
    /// <summary>
    /// Track chosen for the next Buy: 1 door, 2 damage, 3 archer.
    /// </summary>
    public int CurrentBuy;

    /// <summary>
    /// Prefix of the saved purchase count, e.g. "DoorUpgradeBuy".
    /// </summary>
    public string DoorUpgrade = "DoorUpgrade";
    public int DoorBuy;
    public GameObject CurrentDoorUpgrade;
    public Button CurrentDoorButton;
    public int CurrentDoorPrice;

    public GameObject DoorPanel;
    public Button DoorButton1;
    public GameObject UpgradeDoor1;
    public int DoorPrice1;
    public Button DoorButton2;
    public GameObject UpgradeDoor2;
    public int DoorPrice2;
    public Button DoorButton3;
    public GameObject UpgradeDoor3;
    public int DoorPrice3;
    public GameObject DoorMax;

    public string DamageUpgrade = "DamageUpgrade";
    public int DamageBuy;
    public GameObject CurrentDamageUpgrade;
    public Button CurrentDamageButton;
    public int CurrentDamagePrice;

    public GameObject DamagePanel;
    public Button DamageButton1;
    public GameObject UpgradeDamage1;
    public int DamagePrice1;
    public Button DamageButton2;
    public GameObject UpgradeDamage2;
    public int DamagePrice2;
    public Button DamageButton3;
    public GameObject UpgradeDamage3;
    public int DamagePrice3;
    public GameObject DamageMax;

    public string ArcherUpgrade = "ArcherUpgrade";
    public int ArcherBuy;
    public GameObject CurrentArcherUpgrade;
    public Button CurrentArcherButton;
    public int CurrentArcherPrice;

    public GameObject ArcherPanel;
    public Button ArcherButton1;
    public GameObject UpgradeArcher1;
    public int ArcherPrice1;
    public Button ArcherButton2;
    public GameObject UpgradeArcher2;
    public int ArcherPrice2;
    public Button ArcherButton3;
    public GameObject UpgradeArcher3;
    public int ArcherPrice3;
    public GameObject ArcherMax;

    // Start is called before the first frame update
    void Start()
    {
        // Prefs must be initialized before CalculCoin reads any saved value.
        ZPlayerPrefs.Initialize("PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER");
        // These are reassigned here, replacing any inspector value, so the saved key names stay
        // fixed.
        DoorUpgrade = "DoorUpgrade";
        DamageUpgrade = "DamageUpgrade";
        ArcherUpgrade = "ArcherUpgrade";
        CalculCoin();
    }

    public void CalculCoin()
    {
        CoinCount = ZPlayerPrefs.GetInt("Coin");
        CoinTxt.text = CoinCount.ToString();

        DoorBuy = ZPlayerPrefs.GetInt(DoorUpgrade + "Buy");
        DamageBuy = ZPlayerPrefs.GetInt(DamageUpgrade + "Buy");
        ArcherBuy = ZPlayerPrefs.GetInt(ArcherUpgrade + "Buy");

        //OPTION AUGMENTATION DOR
        if (DoorBuy == 0)
        {
            // The count selects the next tier to offer, e.g. a count of 1 offers UpgradeDoor2 at
            // DoorPrice2.
            CurrentDoorUpgrade = UpgradeDoor1;
            CurrentDoorUpgrade.SetActive(true);
            CurrentDoorButton = DoorButton1;
            CurrentDoorPrice = DoorPrice1;
        }
        if (DoorBuy == 1)
        {
            CurrentDoorUpgrade = UpgradeDoor2;
            CurrentDoorUpgrade.SetActive(true);
            CurrentDoorButton = DoorButton2;
            CurrentDoorPrice = DoorPrice2;
        }
        if (DoorBuy == 2)
        {
            CurrentDoorUpgrade = UpgradeDoor3;
            CurrentDoorUpgrade.SetActive(true);
            CurrentDoorButton = DoorButton3;
            CurrentDoorPrice = DoorPrice3;
        }
        // At 3 the current button and price are not reassigned; the affordability check below
        // skips maxed tracks through the != 3 test.
        if (DoorBuy == 3)
        {
            DoorMax.SetActive(true);
        }

        //OPTION AUGMENTATION DAMAGE
        if (DamageBuy == 0)
        {
            CurrentDamageUpgrade = UpgradeDamage1;
            CurrentDamageUpgrade.SetActive(true);
            CurrentDamageButton = DamageButton1;
            CurrentDamagePrice = DamagePrice1;
        }
        if (DamageBuy == 1)
        {
            CurrentDamageUpgrade = UpgradeDamage2;
            CurrentDamageUpgrade.SetActive(true);
            CurrentDamageButton = DamageButton2;
            CurrentDamagePrice = DamagePrice2;
        }
        if (DamageBuy == 2)
        {
            CurrentDamageUpgrade = UpgradeDamage3;
            CurrentDamageUpgrade.SetActive(true);
            CurrentDamageButton = DamageButton3;
            CurrentDamagePrice = DamagePrice3;
        }
        if (DamageBuy == 3)
        {
            DamageMax.SetActive(true);
        }

        //OPTION AUGMENTATION ARCHER
        if (ArcherBuy == 0)
        {
            CurrentArcherUpgrade = UpgradeArcher1;
            CurrentArcherUpgrade.SetActive(true);
            CurrentArcherButton = ArcherButton1;
            CurrentArcherPrice = ArcherPrice1;
        }
        if (ArcherBuy == 1)
        {
            CurrentArcherUpgrade = UpgradeArcher2;
            CurrentArcherUpgrade.SetActive(true);
            CurrentArcherButton = ArcherButton2;
            CurrentArcherPrice = ArcherPrice2;
        }
        if (ArcherBuy == 2)
        {
            CurrentArcherUpgrade = UpgradeArcher3;
            CurrentArcherUpgrade.SetActive(true);
            CurrentArcherButton = ArcherButton3;
            CurrentArcherPrice = ArcherPrice3;
        }
        if (ArcherBuy == 3)
        {
            ArcherMax.SetActive(true);
        }

        //Pas assez d'argent ?
        if (CoinCount < CurrentDoorPrice && DoorBuy != 3)
        {
            // Not enough coins for a track that is not maxed: the blocking panel shows and the
            // button is disabled, e.g. 120 coins against a price of 200.
            DoorPanel.SetActive(true);
            CurrentDoorButton.enabled = false;
        }
        else
        {
            DoorPanel.SetActive(false);
            // A maxed track may never have set a current button, so it is null-checked before it
            // is re-enabled.
            if (CurrentDoorButton != null)
            {
                CurrentDoorButton.enabled = true;
            }
        }

        if (CoinCount < CurrentDamagePrice && DamageBuy != 3)
        {
            DamagePanel.SetActive(true);
            CurrentDamageButton.enabled = false;
        }
        else
        {
            DamagePanel.SetActive(false);
            if (CurrentDamageButton != null)
            {
                CurrentDamageButton.enabled = true;
            }
        }

        if (CoinCount < CurrentArcherPrice && ArcherBuy != 3)
        {
            CurrentArcherButton.enabled = false;
            ArcherPanel.SetActive(true);
        }
        else
        {
            ArcherPanel.SetActive(false);
            if (CurrentArcherButton != null)
            {
                CurrentArcherButton.enabled = true;
            }
        }
    }

    /// <summary>
    /// Must be called before Buy so that Buy knows which track to increment.
    /// </summary>
    public void GetBuyName(int WhichUpgrade)
    {
        CurrentBuy = WhichUpgrade;
    }

    /// <summary>
    /// The price comes from the caller. CalculCoin gates purchases by disabling the buttons the
    /// player cannot afford.
    /// </summary>
    public void Buy(int Price)
    {
        CoinCount -= Price;
        ZPlayerPrefs.SetInt("Coin", CoinCount);

        if (CurrentBuy == 1)
        {
            // Reads the saved count again before incrementing so the stored value stays the one
            // that counts, e.g. 1 becomes 2 and tier 3 is offered next.
            DoorBuy = ZPlayerPrefs.GetInt(DoorUpgrade + "Buy");
            DoorBuy += 1;
            ZPlayerPrefs.SetInt(DoorUpgrade + "Buy", DoorBuy);
        }

        if (CurrentBuy == 2)
        {
            DamageBuy = ZPlayerPrefs.GetInt(DamageUpgrade + "Buy");
            DamageBuy += 1;
            ZPlayerPrefs.SetInt(DamageUpgrade + "Buy", DamageBuy);
        }

        if (CurrentBuy == 3)
        {
            ArcherBuy = ZPlayerPrefs.GetInt(ArcherUpgrade + "Buy");
            ArcherBuy += 1;
            ZPlayerPrefs.SetInt(ArcherUpgrade + "Buy", ArcherBuy);
        }
        // Refreshes the coin text, tier objects and button states after the purchase.
        CalculCoin();
    }

    /// <summary>
    /// Writes "DoorHealth", which DoorScript reads at Start: tier 1 gives 150, tier 2 gives 250,
    /// tier 3 gives 450. Any other value writes nothing.
    /// </summary>
    public void DoorUp(int WhichOne)
    {
        if (WhichOne == 1)
        {
            ZPlayerPrefs.SetInt("DoorHealth", 150);
        }
        if (WhichOne == 2)
        {
            ZPlayerPrefs.SetInt("DoorHealth", 250);
        }
        if (WhichOne == 3)
        {
            ZPlayerPrefs.SetInt("DoorHealth", 450);
        }
    }
    /// <summary>
    /// Writes "ArrowDamage": tier 1 gives 15, tier 2 gives 25, tier 3 gives 45. Any other value
    /// writes nothing.
    /// </summary>
    public void DamageUp(int WhichOne)
    {
        if (WhichOne == 1)
        {
            ZPlayerPrefs.SetInt("ArrowDamage", 15);
        }
        if (WhichOne == 2)
        {
            ZPlayerPrefs.SetInt("ArrowDamage", 25);
        }
        if (WhichOne == 3)
        {
            ZPlayerPrefs.SetInt("ArrowDamage", 45);
        }
    }

    public void AllieUp(int WhichOne)
    {
        if (WhichOne == 1)
        {

        }
        if (WhichOne == 2)
        {

        }
        if (WhichOne == 3)
        {

        }
    }

    /// <summary>
    /// The compound assignment updates CoinCount before it is stored, so both gain 5000. The text
    /// and buttons change only on the next CalculCoin.
    /// </summary>
    public void Tune()
    {
        ZPlayerPrefs.SetInt("Coin", CoinCount += 5000);
    }
}
