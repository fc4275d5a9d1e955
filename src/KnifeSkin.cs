using UnityEngine;

/// <summary>
/// Data-only asset type for knife items, created from the asset menu.
/// </summary>
[CreateAssetMenu(fileName = "New Knife", menuName = "Shop/Skin/Create Knife")]
public class KnifeSkin : Skin
{
}
