/*
 * Shows one aim slot in the UI. SetAimData gives the slot a target food, a goal and an icon. The
 * Points setter redraws the fill as points divided by goal and sets the animator's "Complete" flag
 * once the goal is reached. LevelAim calls MatchAndReady to send each slice to the first matching
 * slot that is not yet full.
 */
using UnityEngine;
using UnityEngine.UI;

public class AimHolder : MonoBehaviour
{
    [SerializeField]
    private Image fill;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Image icon;

    private int fillGoal;
    private int points;

    private SliceableData sliceableData;
    public bool IsFull { get { return points >= fillGoal; } }

    public bool MatchAndReady(SliceableData sliceableData)
    {
        // Compares by reference and accepts only while the slot is below its goal, so a full slot
        // lets the point fall through to a later slot with the same food.
        return sliceableData == this.sliceableData && points < fillGoal;
    }

    public int Points
    {

        get { return points; }

        set
        {

            points = value;
            // The float cast prevents integer division: 7 points of a 20 goal gives 0.35, not 0.
            fill.fillAmount = points / (float)fillGoal;

            if (points >= fillGoal)
            {
                anim.SetBool("Complete", true);
            }

        }
    }

    public void SetAimData(SliceableData sliceableData, int goal)
    {

        fillGoal = goal;
        this.sliceableData = sliceableData;
        // The goal is stored before Points is reset, so the fill is computed against the new goal.
        Points = 0;
        icon.sprite = sliceableData.Icon;

    }

}
