/*
 * On Break, hides the whole knife model and shows a fresh clone of the broken model in its place;
 * Revive destroys the clone and shows the whole model again. Each new clone replaces any earlier
 * one, so at most one broken clone exists at a time.
 */
using UnityEngine;

public class Knife : MonoBehaviour
{
    [SerializeField]
    private GameObject broken;
    [SerializeField]
    private GameObject whole;

    private GameObject temporalBroken;

    public void Break()
    {

        whole.SetActive(false);

        if(temporalBroken != null)
        {
            Destroy(temporalBroken);
            temporalBroken = null;
        }

        // The clone is made at the template's position and rotation and parented here, so the
        // pieces sit where the broken model does; the template itself stays unchanged for the next
        // break.
        temporalBroken = Instantiate(broken, broken.transform.position, broken.transform.rotation, transform);

        temporalBroken.SetActive(true);
    }

    public void Revive()
    {
        if(temporalBroken != null)
        {
            Destroy(temporalBroken);
            temporalBroken = null;
        }

        whole.SetActive(true);
    }

}
