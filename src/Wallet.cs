/*
 * A singleton coin balance. Setting Money also refreshes the on-screen text. The value is loaded
 * from PlayerPrefs "money" in Awake and saved back in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wallet : Singleton<Wallet>
{
    [SerializeField] private Text moneyText;

    private int money;
    public int Money{ get { return money; } 
                      set { moneyText.text = value.ToString(); money = value; } }

    public bool CanBuy(int cost)
    {
        // A cost equal to the balance is allowed and leaves 0.
        if (cost <= Money)
        {
            Money -= cost;
            return true;
        }
        else
        {
            SoundManager.Instance.PlayNotEnoughtMoney();
            return false;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Money = PlayerPrefs.GetInt("money", 0);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();

        PlayerPrefs.SetInt("money", Money);
    }

    public void ClaimMoney()
    {
        Money += 30;
    }
    public void ClaimDouble()
    {
        // This only records the request. The 60 coins are added in BrireVioAds.VideoAdsCallBack
        // when AdTypes contains "ClaimDouble".
        AdManager.instance.AdTypes = "ClaimDouble";
    }
}
