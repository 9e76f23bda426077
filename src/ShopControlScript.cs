/*
 * Runs the shop screen: it shows the saved coin balance and the prices and buy buttons for two
 * item lists, fruit and mover, and lets the player buy or select items. Everything persists in
 * PlayerPrefs: the balance is under "Coin", ownership under "IsItem1{i}Purchased" and
 * "IsItem2{i}Purchased", and the selected index under "Item1" and "Item2". Rewarded videos come
 * from Chartboost or Unity Ads, and a finished video goes to the same reward logic either way. If
 * check_adcoin is set, the reward is 50 coins; otherwise the game refuels and resumes the current
 * run by resetting PlayerCollision, the camera, the player and the HUD. OnEnable subscribes to the
 * Chartboost completion event and OnDisable removes it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ChartboostSDK;

public class ShopControlScript : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to be enabled; both reward handlers go through it rather than
    /// through this.
    /// </summary>
    public static ShopControlScript instance;
    public Text CoinText;
    /// <summary>
    /// Panel offering coins for a video; it also opens when a purchase lacks coins.
    /// </summary>
    public GameObject WatchVideoPanel;
    /// <summary>
    /// Shows a short error when no Unity Ads video is ready; Errorhide clears it after 2 s.
    /// </summary>
    public Text rewardedvideoError;
    [HideInInspector]
    public bool CoinReward;

    /// <summary>
    /// Arrays within each list are parallel: index i of the button, price, price text, select mark
    /// and name arrays all describe the same item.
    /// </summary>
    [Header("[Fruit Text And Button]")]
    public Button[] FruitBuybtn;
    public int[] Fruitprice;
    public Text[] Fruitpricetext;
    public Image[] FruitSelectMark;
    public Text[] FruitName;

    [Header("[Mover Text And Button]")]
    public Button[] MoverBuybtn;
    public int[] Moverprice;
    public Text[] Moverpricetext;
    public Image[] MoverSelectMark;
    public Text[] MoverName;


    bool changeSprite;
    /// <summary>
    /// Tells the two rewards apart: WatchVideo sets it so a finished ad grants coins, and the coin
    /// branch clears it again. When it is false, a finished ad resumes the run.
    /// </summary>
    [HideInInspector]
    public bool check_adcoin;


    private void OnEnable()
    {
        if (instance == null)
        {
            instance = this;
        }
        // Creates the balance key with 0 on first launch so later reads and writes start from a
        // stored value.
        if (!PlayerPrefs.HasKey("Coin"))
        {

            PlayerPrefs.SetInt("Coin", 0);
        }
        // Index 0 of each list is marked owned on every enable, so the default items are always
        // available.
        PlayerPrefs.SetInt("IsItem1" + 0 + "Purchased", 1);
        PlayerPrefs.SetInt("IsItem2" + 0 + "Purchased", 1);
        CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
        // The loop runs over Fruitpricetext, so FruitBuybtn and Fruitprice must be at least as
        // long. Owned items and the default lose their price and buy button, and unowned ones show
        // their price.
        for (int i = 0; i < Fruitpricetext.Length; i++)
        {
            if (i == 0)
            {
                Fruitpricetext[i].text = string.Empty;
                FruitBuybtn[i].gameObject.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("IsItem1" + i + "Purchased") == 1)
            {
                Fruitpricetext[i].text = string.Empty;
                FruitBuybtn[i].gameObject.SetActive(false);
            }
            else
            {
                Fruitpricetext[i].text = Fruitprice[i].ToString();
            }

        }
        // Same pass for the mover list, driven by the length of Moverpricetext.
        for (int i = 0; i < Moverpricetext.Length; i++)
        {
            if (i == 0)
            {
                Moverpricetext[i].text = string.Empty;
                MoverBuybtn[i].gameObject.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("IsItem2" + i + "Purchased") == 1)
            {
                Moverpricetext[i].text = string.Empty;
                MoverBuybtn[i].gameObject.SetActive(false);
            }
            else
            {
                Moverpricetext[i].text = Moverprice[i].ToString();
            }

        }

        // Subscribing here and unsubscribing in OnDisable keeps one handler attached while the
        // shop is enabled.
        Chartboost.didCompleteRewardedVideo += Chartboost_didCompleteRewardedVideo;
    }
    void Start()
    {
        // Initializes Unity Ads with test mode off; ShowRewardedAd depends on this.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        // Preloads a Chartboost rewarded video so that hasRewardedVideo can report one ready when
        // WatchVideo runs.
        Chartboost.cacheRewardedVideo(CBLocation.Default);
    }
    /// <summary>
    /// Chartboost completion handler; the location and reward arguments are ignored. Its body
    /// repeats the Finished branch of HandleShowResult, so the two must be changed together.
    /// </summary>
    private void Chartboost_didCompleteRewardedVideo(CBLocation arg1, int arg2)
    {
        
        if (instance.check_adcoin)
        {
            instance.WatchVideoPanel.SetActive(false);
            // Adds a flat 50 coins and refreshes both coin labels; a balance of 120 becomes 170.
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 50);
            instance.CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
            GameManager.Instance.TotalCoin_text.text = PlayerPrefs.GetInt("Coin").ToString();
            instance.check_adcoin = false;
        }
        else
        {
            // Continue reward: fuel goes back to full and starts draining again, so the run can
            // resume.
            PlayerCollision.instance.fueltime = GameManager.Instance.FuelPower;
            PlayerCollision.instance.checkFuel = true;
            // Undoes the crash state: camera shake off, and the camera and player rigidbodies back
            // to kinematic with no gravity.
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraShake>().enabled = false;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().useGravity = false;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().isKinematic = true;
            // The camera goes back to a fixed local position, since it may have fallen under
            // gravity after the crash.
            GameObject.FindGameObjectWithTag("MainCamera").transform.localPosition = new Vector3(0, -0.02f, -0.31f);
            GameManager.Instance.Player.GetComponent<Rigidbody>().isKinematic = true;
            GameManager.Instance.Player.GetComponent<Rigidbody>().useGravity = false;
            if (GameObject.Find("FrontTyre").activeInHierarchy)
            {
                GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = true;
            }
            if (GameObject.Find("BackTyre").activeInHierarchy)
            {
                GameObject.Find("BackTyre").GetComponent<Animator>().enabled = true;
            }
            // Brings back the HUD that wait() hid and hides the continue button.
            GameManager.Instance.OutFueltext.text = string.Empty;
            GameManager.Instance.ContinueBtn.SetActive(false);
            GameManager.Instance.Distance_Text.transform.parent.gameObject.SetActive(true);
            GameManager.Instance.FuelBar.gameObject.SetActive(true);
            GameManager.Instance.Coin_text.transform.parent.gameObject.SetActive(true);
            // Clearing over lets the run continue, and the player is put back at local z -11.
            GameManager.over = false;
            GameManager.Instance.Player.transform.localPosition = new Vector3(0, 0, -11);
          

        }
    }
    private void OnDisable()
    {
        Chartboost.didCompleteRewardedVideo -= Chartboost_didCompleteRewardedVideo;
    }
    /// <summary>
    /// Each frame, only the mark whose index matches the saved selection is shown. A missing
    /// "Item1" or "Item2" key reads as 0, so the default item is marked.
    /// </summary>
    void Update()
    {
        for (int i = 0; i <= FruitSelectMark.Length - 1; i++)
        {
            if (i == PlayerPrefs.GetInt("Item1"))
            {
                FruitSelectMark[i].gameObject.SetActive(true);
            }
            else
            {
                FruitSelectMark[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i <= MoverSelectMark.Length - 1; i++)
        {
            if (i == PlayerPrefs.GetInt("Item2"))
            {
                MoverSelectMark[i].gameObject.SetActive(true);
            }
            else
            {
                MoverSelectMark[i].gameObject.SetActive(false);
            }
        }
    }
    public void GetCoinPanel()
    {
        WatchVideoPanel.SetActive(true);
    }

    public void CrossGetCoinPanel()
    {
        WatchVideoPanel.SetActive(false);
    }



    /// <summary>
    /// Flags the reward as coins, then uses Chartboost if it has a cached video and otherwise falls
    /// back to Unity Ads.
    /// </summary>
    public void WatchVideo()
    {
        check_adcoin = true;
        if(Chartboost.hasRewardedVideo(CBLocation.Default))
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
        }
        else
        {
            ShowRewardedAd();
        }

    }


    /// <summary>
    /// Buys or selects fruit item itemNo; only cases 0–3 exist, so any other index just plays the
    /// click. Case 0 is the free default and is simply selected.
    /// </summary>
    public void PurchasePizza(int itemNo)
    {
        switch (itemNo)
        {
            case 0:
                PlayerPrefs.SetInt("Item1", itemNo);
                FruitSelectMark[itemNo].gameObject.SetActive(true);
                changeSprite = true;
                break;

            case 1:
                // For an unowned item with enough coins, the price is deducted, the item is marked
                // owned and it is selected. With 300 coins and a price of 200, the balance becomes
                // 100. Too few coins opens the watch-video panel instead.
                if (PlayerPrefs.GetInt("IsItem1" + itemNo + "Purchased") == 0)
                {
                    if (PlayerPrefs.GetInt("Coin") >= Fruitprice[itemNo])
                    {
                        PlayerPrefs.SetInt("IsItem1" + itemNo + "Purchased", 1);
                        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Fruitprice[itemNo]);
                        CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
                        Fruitpricetext[itemNo].text = string.Empty;
                        FruitSelectMark[itemNo].gameObject.SetActive(true);
                        FruitBuybtn[itemNo].gameObject.SetActive(false);
                        PlayerPrefs.SetInt("Item1", itemNo);
                        changeSprite = true;

                    }
                    else
                    {
                        WatchVideoPanel.SetActive(true);

                    }

                }
                // Runs after the purchase branch, so an item just bought and one owned before are
                // selected the same way.
                if (PlayerPrefs.GetInt("IsItem1" + itemNo + "Purchased") == 1)
                {
                    PlayerPrefs.SetInt("Item1", itemNo);
                    changeSprite = true;
                    FruitSelectMark[itemNo].gameObject.SetActive(true);
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("IsItem1" + itemNo + "Purchased") == 0)
                {
                    if (PlayerPrefs.GetInt("Coin") >= Fruitprice[itemNo])
                    {
                        PlayerPrefs.SetInt("IsItem1" + itemNo + "Purchased", 1);
                        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Fruitprice[itemNo]);
                        CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
                        Fruitpricetext[itemNo].text = string.Empty;
                        FruitSelectMark[itemNo].gameObject.SetActive(true);
                        FruitBuybtn[itemNo].gameObject.SetActive(false);
                        PlayerPrefs.SetInt("Item1", itemNo);
                        changeSprite = true;

                    }
                    else
                    {
                        WatchVideoPanel.SetActive(true);

                    }

                }
                if (PlayerPrefs.GetInt("IsItem1" + itemNo + "Purchased") == 1)
                {
                    PlayerPrefs.SetInt("Item1", itemNo);
                    FruitSelectMark[itemNo].gameObject.SetActive(true);
                    changeSprite = true;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("IsItem1" + itemNo + "Purchased") == 0)
                {
                    if (PlayerPrefs.GetInt("Coin") >= Fruitprice[itemNo])
                    {
                        PlayerPrefs.SetInt("IsItem1" + itemNo + "Purchased", 1);
                        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Fruitprice[itemNo]);
                        CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
                        Fruitpricetext[itemNo].text = string.Empty;
                        FruitSelectMark[itemNo].gameObject.SetActive(true);
                        FruitBuybtn[itemNo].gameObject.SetActive(false);
                        PlayerPrefs.SetInt("Item1", itemNo);
                        FruitSelectMark[itemNo].gameObject.SetActive(true);
                        changeSprite = true;

                    }
                    else
                    {
                        WatchVideoPanel.SetActive(true);

                    }

                }
                if (PlayerPrefs.GetInt("IsItem1" + itemNo + "Purchased") == 1)
                {
                    PlayerPrefs.SetInt("Item1", itemNo);
                    FruitSelectMark[itemNo].gameObject.SetActive(true);
                    changeSprite = true;
                }
                break;

        }
        AudioManager.instance.play("Click");
    }
    /// <summary>
    /// Mover version of PurchasePizza; it uses the "IsItem2" keys, "Item2" and the Mover arrays,
    /// with the same case 0 to 3 layout and the same coin checks.
    /// </summary>
    public void PurchaseMover(int itemNo)
    {
        switch (itemNo)
        {
            case 0:
                PlayerPrefs.SetInt("Item2", itemNo);
                MoverSelectMark[itemNo].gameObject.SetActive(true);
                changeSprite = true;
                break;
            case 1:
                if (PlayerPrefs.GetInt("IsItem2" + itemNo + "Purchased") == 0)
                {
                    if (PlayerPrefs.GetInt("Coin") >= Moverprice[itemNo])
                    {
                        PlayerPrefs.SetInt("IsItem2" + itemNo + "Purchased", 1);
                        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Moverprice[itemNo]);
                        CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
                        Moverpricetext[itemNo].text = string.Empty;
                        MoverSelectMark[itemNo].gameObject.SetActive(true);
                        MoverBuybtn[itemNo].gameObject.SetActive(false);
                        PlayerPrefs.SetInt("Item2", itemNo);
                        changeSprite = true;

                    }
                    else
                    {
                        WatchVideoPanel.SetActive(true);

                    }

                }
                // Selects the mover if owned, including one bought just above.
                if (PlayerPrefs.GetInt("IsItem2" + itemNo + "Purchased") == 1)
                {
                    PlayerPrefs.SetInt("Item2", itemNo);
                    changeSprite = true;
                    MoverSelectMark[itemNo].gameObject.SetActive(true);
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("IsItem2" + itemNo + "Purchased") == 0)
                {
                    if (PlayerPrefs.GetInt("Coin") >= Moverprice[itemNo])
                    {
                        PlayerPrefs.SetInt("IsItem2" + itemNo + "Purchased", 1);
                        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Moverprice[itemNo]);
                        CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
                        Moverpricetext[itemNo].text = string.Empty;
                        MoverSelectMark[itemNo].gameObject.SetActive(true);
                        MoverBuybtn[itemNo].gameObject.SetActive(false);
                        PlayerPrefs.SetInt("Item2", itemNo);
                        changeSprite = true;

                    }
                    else
                    {
                        WatchVideoPanel.SetActive(true);

                    }

                }
                if (PlayerPrefs.GetInt("IsItem2" + itemNo + "Purchased") == 1)
                {
                    PlayerPrefs.SetInt("Item2", itemNo);
                    MoverSelectMark[itemNo].gameObject.SetActive(true);
                    changeSprite = true;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("IsItem2" + itemNo + "Purchased") == 0)
                {
                    if (PlayerPrefs.GetInt("Coin") >= Moverprice[itemNo])
                    {
                        PlayerPrefs.SetInt("IsItem2" + itemNo + "Purchased", 1);
                        PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") - Moverprice[itemNo]);
                        CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
                        Moverpricetext[itemNo].text = string.Empty;
                        MoverSelectMark[itemNo].gameObject.SetActive(true);
                        MoverBuybtn[itemNo].gameObject.SetActive(false);
                        PlayerPrefs.SetInt("Item2", itemNo);
                        MoverSelectMark[itemNo].gameObject.SetActive(true);
                        changeSprite = true;

                    }
                    else
                    {
                        WatchVideoPanel.SetActive(true);

                    }

                }
                if (PlayerPrefs.GetInt("IsItem2" + itemNo + "Purchased") == 1)
                {
                    PlayerPrefs.SetInt("Item2", itemNo);
                    MoverSelectMark[itemNo].gameObject.SetActive(true);
                    changeSprite = true;
                }
                break;
        }
        AudioManager.instance.play("Click");
    }
    /// <summary>
    /// Uses the Unity Ads "rewardedVideo" placement; the outcome arrives in HandleShowResult. If no
    /// ad is ready, an error shows for 2 s.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            rewardedvideoError.text = "Ad fail.Try again";
            StartCoroutine(Errorhide());
        }
    }

    /// <summary>
    /// Only Finished grants a reward, and it takes the same coin-or-continue branch as the
    /// Chartboost handler. Skipped and Failed do nothing, and check_adcoin stays as it was.
    /// </summary>
    public void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:

                if (instance.check_adcoin)
                {
                    instance.WatchVideoPanel.SetActive(false);
                    PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 50);
                    instance.CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
                    GameManager.Instance.TotalCoin_text.text = PlayerPrefs.GetInt("Coin").ToString();
                    instance.check_adcoin = false;
                }
                else
                {
                    PlayerCollision.instance.fueltime = GameManager.Instance.FuelPower;
                    PlayerCollision.instance.checkFuel = true;
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraShake>().enabled = false;
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().useGravity = false;
                    GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().isKinematic = true;
                    GameObject.FindGameObjectWithTag("MainCamera").transform.localPosition = new Vector3(0, -0.02f, -0.31f);
                    GameManager.Instance.Player.GetComponent<Rigidbody>().isKinematic = true;
                    GameManager.Instance.Player.GetComponent<Rigidbody>().useGravity = false;
                    if (GameObject.Find("FrontTyre").activeInHierarchy)
                    {
                        GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = true;
                    }
                    if (GameObject.Find("BackTyre").activeInHierarchy)
                    {
                        GameObject.Find("BackTyre").GetComponent<Animator>().enabled = true;
                    }
                    GameManager.Instance.OutFueltext.text = string.Empty;
                    GameManager.Instance.ContinueBtn.SetActive(false);
                    GameManager.Instance.Distance_Text.transform.parent.gameObject.SetActive(true);
                    GameManager.Instance.FuelBar.gameObject.SetActive(true);
                    GameManager.Instance.Coin_text.transform.parent.gameObject.SetActive(true);
                    GameManager.over = false;
                    GameManager.Instance.Player.transform.localPosition = new Vector3(0, 0, -11);
                }

                break;
            case ShowResult.Skipped:

                break;
            case ShowResult.Failed:

                break;
        }
    }
    /// <summary>
    /// Clears the ad error text two seconds after it was shown.
    /// </summary>
    IEnumerator Errorhide()
    {
        yield return new WaitForSeconds(2);
        rewardedvideoError.text= string.Empty;
    }
}
