/*
 * A skin asset type for food, created from the Shop/Skin editor menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Food", menuName = "Shop/Skin/Create Food")]
public class FoodSkin : Skin
{
}
