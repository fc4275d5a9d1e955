/*
 * A knife shop that keeps the base selection bookkeeping and also shows the chosen knife's model
 * at playerKnifePos.
 */
using UnityEngine;

public class KnifeShopManager : ShopManager
{
    [SerializeField] private Transform playerKnifePos;

    GameObject currentKnife;

    public override void SelectSkin(Skin skin, Transform itemTransform)
    {
        base.SelectSkin(skin, itemTransform); 

        // Only one knife model exists at a time. The old one is destroyed before the new prefab is
        // parented under playerKnifePos. This also runs during the base CreateShop for the saved
        // skin.
        if (currentKnife != null)
        {
            Destroy(currentKnife);
        }

        currentKnife = Instantiate(skin.Prefab, playerKnifePos);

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
