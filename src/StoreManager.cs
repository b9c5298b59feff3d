/*
 * Applies completed in-app purchases to ZPlayerPrefs storage, either adding coins or setting a
 * no-ads flag. Start loads the stored coin count and disables the ads button if no-ads was already
 * bought. OnPurchaseCompleted rereads the coins, adds the product's reward, saves it, and asks
 * CoinsAndUpdates to recalculate.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour
{
    public int CoinCount;
    public CoinsAndUpdates CoinAndUpgrade;

    int Ads;
    public GameObject PanelNoAds;
    public Button AdsButton;

    void Start()
    {
        // Initialization must happen before the reads below and before any purchase callback
        // touches ZPlayerPrefs.
        ZPlayerPrefs.Initialize("PASSWORD_PLACEHOLDER", "SALT_PLACEHOLDER");

        CoinCount = ZPlayerPrefs.GetInt("Coin", 0);
        Ads = ZPlayerPrefs.GetInt("Ads", 0);
        if (Ads == 1)
        {
            AdsButton.enabled = false;
            PanelNoAds.SetActive(true);
        }
    }
    public void OnPurchaseCompleted(Product product)
    {
        // Rereading from storage picks up coin changes made since Start rather than trusting the
        // cached field.
        CoinCount = ZPlayerPrefs.GetInt("Coin", 0);
        if (product != null)
        {
            switch (product.definition.id)
            {
                case "gold.500.":
                    // The += updates the field and passes the new total, so 200 stored coins
                    // become 700 saved.
                    ZPlayerPrefs.SetInt("Coin", CoinCount += 500);
                    CoinAndUpgrade.CalculCoin();
                    break;
                case "gold.1500":
                    ZPlayerPrefs.SetInt("Coin", CoinCount += 1500);
                    CoinAndUpgrade.CalculCoin();
                    break;
                case "gold.3000":
                    ZPlayerPrefs.SetInt("Coin", CoinCount += 3000);
                    CoinAndUpgrade.CalculCoin();
                    break;
                case "gold.20000":
                    ZPlayerPrefs.SetInt("Coin", CoinCount += 20000);
                    CoinAndUpgrade.CalculCoin();
                    break;
                // The no-ads purchase is stored as 1, which Start checks on later runs.
                case "no.ads":
                    ZPlayerPrefs.SetInt("Ads", 1);
                    AdsButton.enabled = false;
                    PanelNoAds.SetActive(true);
                    break;
                // Unrecognized product ids grant nothing and only log.
                default:
                    Debug.Log("null");
                    break;
            }
        }
    }
}
