/*
 * Loads every Skin asset under the Resources path "Food" in Awake and keeps the ones whose
 * IsUnlocked is true in unlockedFood, which LevelAim draws random aims from.
 */
using System.Collections.Generic;
using UnityEngine;

public class Assets : Singleton<Assets>
{

    public Skin[] foodArray;
    public List<Skin> unlockedFood;


    public Skin[] FoodArray { get { return foodArray;} }
    public List<Skin> UnlockedFood { get { return unlockedFood; } }


    protected override void Awake()
    {
        base.Awake();
        foodArray = Resources.LoadAll<Skin>("Food");
        UpdateUnlockedFood();

    }

    public void UpdateUnlockedFood()
    {

        // Clearing first lets the method be called again without duplicating entries; it needs the
        // serialized list to be non-null.
        unlockedFood.Clear();
        foreach(Skin skin in foodArray)
        {

            if (skin.IsUnlocked)
            {
                unlockedFood.Add(skin);
            }

        }

    }

}
