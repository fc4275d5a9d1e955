using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WalletTests
{
    [Fact]
    public void PurchaseThatTheBalanceCannotCoverIsRefusedAndCostsNothing()
    {
        Engine.Reset();
        PlayerPrefs.Load("none");
        PlayerPrefs.SetInt("money", 120);
        Wallet wallet = null;
        AudioSource source = null;
        Engine.Build(() =>
        {
            var sounds = new GameObject("SoundManager");
            source = sounds.AddComponent<AudioSource>();
            typeof(SoundManager).GetField("audioSource", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(sounds.AddComponent<SoundManager>(), source);
            var money = new GameObject("Money").AddComponent<Text>();
            wallet = new GameObject("Wallet").AddComponent<Wallet>();
            typeof(Wallet).GetField("moneyText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(wallet, money);
        }, false);
        Assert.False(wallet.CanBuy(500));
        Assert.Equal(120, wallet.Money);
        Assert.Single(source.played);
    }
}
