/*
 * Unlocks a random locked skin from the linked shop at a fixed price of 500, then rebuilds the
 * list of unlocked food.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomSkin : MonoBehaviour
{
    [SerializeField] private ShopManager shopManager;

    public void GetRandomSkin()
    {
        List<ShopItem> lockedItems = new List<ShopItem>();

        foreach (ShopItem shopItem in shopManager.shopItems)
        {
            if (!shopItem.Skin.IsUnlocked)
            {
                lockedItems.Add(shopItem);
            }
        }

        // When every skin is already unlocked, the method returns early, so no charge is made and
        // no refresh happens.
        if (lockedItems.Count == 0)
        {
            Debug.Log("There are no more locked items in: " + shopManager.name);
            return;
        }

        int cost = 500;
        int randomIndex = Random.Range(0, lockedItems.Count);
        // CanBuy takes the cost from the wallet itself when it returns true. When it returns
        // false, it plays the not-enough-money sound.
        if (Wallet.Instance.CanBuy(cost))
        {
            lockedItems[randomIndex].Skin.IsUnlocked = true;
            lockedItems[randomIndex].UpdateItem();
        }
        else
            Debug.Log("Not enough money  (" + Wallet.Instance.Money + " out of " + cost + ") to buy '" + lockedItems[randomIndex].Skin.name + "' from '" + shopManager.name + "'");

        // This refresh runs whether or not the purchase succeeded.
        Assets.Instance.UpdateUnlockedFood();
    }
}
