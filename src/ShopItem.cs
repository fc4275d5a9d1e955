/*
 * Shows one shop entry: ShopManager passes in a skin and itself through Instantiate; UpdateItem
 * shows the locker or the display according to IsUnlocked, and Select sends the skin and this
 * transform back to the manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{

    [SerializeField]
    private GameObject display;
    [SerializeField]
    private GameObject locker;
    [SerializeField]
    private Image iconImage;

    private Skin skin;

    private ShopManager myManager;

    public Skin Skin { get => skin; }

    //UI Button
    public void Select()
    {

        myManager.SelectSkin(skin, transform);

    }

    public void Instantiate(Skin skin, ShopManager myManager)
    {

        this.myManager = myManager;
        this.skin = skin;

        UpdateItem();

    }

    public void UpdateItem()
    {

        locker.SetActive(!skin.IsUnlocked);
        display.SetActive(skin.IsUnlocked);

        // A skin without an icon keeps the sprite the prefab already has.
        if (skin.Icon != null)
        {
            iconImage.sprite = skin.Icon;
        }

    }

}
