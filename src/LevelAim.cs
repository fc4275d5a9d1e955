/*
 * At Start, creates three aim slots, each with a random unlocked food and a goal scaled by level.
 * Each slice then adds one point to the first matching slot that is not full. Complete is true
 * once every slot has reached the goal. Start relies on ScoreManager and Assets having set their
 * instances in their own Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelAim : Singleton<LevelAim>
{

    public int aimBase = 10;

    private List<AimHolder> aimHolders = new List<AimHolder>();
    private int goal;
    [SerializeField]
    private Transform aimHolderPanel;
    [SerializeField]
    private GameObject aimHolderPrefab;

    public bool Complete
    {

        get
        {

            foreach(AimHolder aimHolder in aimHolders)
            {

                // With no slots the loop is skipped and Complete returns true.
                if (aimHolder.Points < goal)
                    return false;

            }

            return true;
        }

    }

    protected override void Awake()
    {
        base.Awake();

    }

    private void Start()
    {

        // The goal is 10 × level + 20, clamped to 20–160: level 3 gives 50, and level 14 or above
        // gives 160.
        goal = Mathf.Clamp(aimBase * ScoreManager.Instance.Level + 20, 20, 160);

        for(int i = 0; i < 3; i++)
        {

            AimHolder aimHolder = Instantiate(aimHolderPrefab, aimHolderPanel).GetComponent<AimHolder>();
            // Needs at least one unlocked skin, and each one must be a SliceableData for the cast
            // to succeed; random picks may repeat the same food in several slots.
            aimHolder.SetAimData((SliceableData)Assets.Instance.UnlockedFood[Random.Range(0, Assets.Instance.UnlockedFood.Count)], goal);
            aimHolders.Add(aimHolder);
        }
    }

    public void AddPoints(SliceableData sliceableData)
    {

        foreach(AimHolder aimHolder in aimHolders)
        {

            if (aimHolder.MatchAndReady(sliceableData))
            {
                aimHolder.Points++;
                // Stopping at the first match gives exactly one point per slice.
                break;
            }
        }

    }

}
