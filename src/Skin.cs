/*
 * The base ScriptableObject for every shop skin, holding its icon, prefab and unlock state.
 */
using UnityEngine;

public abstract class Skin : ScriptableObject
{
    [SerializeField] private Sprite icon;
    [SerializeField] private bool isPreunlocked;
    [SerializeField] private GameObject skinPrefab;

    public GameObject Prefab => skinPrefab;
    public Sprite Icon => icon;
    /// <summary>
    /// Unlock state lives in PlayerPrefs under the asset name plus "IsUnlocked". The setter writes
    /// 1 whatever value is assigned.
    /// </summary>
    public bool IsUnlocked { get { return PlayerPrefs.GetInt(name + "IsUnlocked", isPreunlocked ? 1 : 0) == 1; } set { PlayerPrefs.SetInt(name + "IsUnlocked", 1); } }
}
