/*
 * A food-skin shop that adds nothing of its own, so the base ShopManager's Start, shop creation
 * and skin selection do all the work.
 */
using UnityEngine;

public class FoodShopManager : ShopManager
{
    private void SelectSkin(Skin skin, Transform itemTransform)
    {

    }

    public void showAd()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    void didCompleteRewardedVideo(int reward)
    {
    }
}
