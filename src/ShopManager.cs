/*
 * Builds a shop UI from Skin assets. At Start it loads every Skin under the Resources path
 * itemsAdrese and creates one ShopItem per skin under itemHolder. It then re-selects the skin
 * whose name is saved in PlayerPrefs under the key shopName. Subclasses override SelectSkin to add
 * their own effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Other scripts such as RandomSkin read this list to find locked items.
    /// </summary>
    [HideInInspector] public List<ShopItem> shopItems = new List<ShopItem>();

    [SerializeField] private string shopName;
    [SerializeField] private string itemsAdrese;
    [SerializeField] private GameObject shopItemPrefab;
    [Tooltip("The selection indicator. It switches betweeen selected items.")]
    [SerializeField] private Transform selector;
    [Tooltip("The parent of Shop Items.")]
    [SerializeField] private Transform itemHolder;

    Skin[] skins;

    void Start()
    {
        skins = Resources.LoadAll<Skin>(itemsAdrese);

        CreateShop();
    }

    void CreateShop()
    {
        for (int i = 0; i < skins.Length; i++)
        {
            ShopItem shopItem = Instantiate(shopItemPrefab, itemHolder).GetComponent<ShopItem>();
            shopItem.Instantiate(skins[i], this);

            shopItems.Add(shopItem);

            // The fallback is the literal "Default", so on a first run only a skin asset with that
            // name is selected.
            if (PlayerPrefs.GetString(shopName, "Default") == skins[i].name)
            {
                SelectSkin(skins[i], shopItem.transform);
            }
        }
    }

    public virtual void SelectSkin(Skin skin, Transform itemTransform)
    {
        selector.transform.position = itemTransform.position;
        // Making the selector a child of the item keeps it moving with that item afterwards.
        selector.parent = itemTransform;

        // Saving the name here lets CreateShop restore the selection on the next start.
        PlayerPrefs.SetString(shopName, skin.name);
    }
}
