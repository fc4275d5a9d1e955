/*
 * Moves the knife forward on its rigidbody each physics step and reacts to trigger contacts by
 * tag. A "Slice" contact cuts food, "Desk" is a hit that resets the combo, "Metal" breaks the
 * knife and ends the run, and "Finish" wins. Cutting adds ScoreManager.Combo to the score and
 * credits LevelAim with the food. Rage events from ScoreManager raise the animator's "Slicing
 * Speed" from 0.8 to 1.2 and show the blur. Break and Finish set speed to 0, and Revive restores
 * the knife, the animator and maxSpeed.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public enum DeathType { Animation, BreakKnife }

    [SerializeField]
    private float maxSpeed = 3f;
    [SerializeField]
    private DeathType deathType;
    [SerializeField]
    private ParticleSystem sliceParticles = new ParticleSystem();
    [SerializeField]
    private SpriteRenderer blurEffect;

    [Header("Components")]
    [SerializeField]
    private Knife myKnife;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Collider knifeCollider;
    [SerializeField]
    private Rigidbody rb;

    private float speed;
    private bool isSlicing;
    private SliceableData lastSliceData;
    /// <summary>
    /// Tracks whether rage is currently applied, so repeated events with the same value change
    /// nothing.
    /// </summary>
    private bool rage;

    private void Start()
    {
        speed = maxSpeed;
        anim.SetFloat("Slicing Speed", 0.8f);

        if (blurEffect != null)
        {
            blurEffect.enabled = false;
        }
        
        ScoreManager.Instance.OnRageMode += RageModeHandle;
    }

    private void Update()
    {
        // The F key takes the same win path as touching the "Finish" trigger.
        if (Input.GetKeyDown(KeyCode.F))
        {
            Finish();
            GameManager.Instance.GameOver(true);
        }
    }

    private void FixedUpdate()
    {
        // With a 0.02 s step and speed 3, the knife moves 0.06 units per step; a speed of 0 holds
        // it in place.
        rb.MovePosition(transform.position + Vector3.forward * speed * Time.fixedDeltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {

        // Tags are checked in order and the first match returns.
        if(other.tag == "Slice")
        {

            Cut(other.gameObject);
            return;
        }

        if (other.tag == "Desk")
        {

            Hit();
            return;
        }

        if (other.tag == "Metal")
        {
            Break();
            return;
        }

        if (other.tag == "Finish")
        {

            Finish();
            GameManager.Instance.GameOver(true);
            // Disabling the finish object stops it from triggering a second win.
            other.gameObject.SetActive(false);
        }

    }

    private void RageModeHandle(bool active)
    {

        if (active)
        {

            if (!rage)
            {
                anim.SetFloat("Slicing Speed", 1.2f);
                if (blurEffect != null)
                {
                    blurEffect.enabled = true;
                }
                rage = true;
            }

        }
        else
        {

            if (rage)
            {
                if (blurEffect != null)
                {
                    blurEffect.enabled = false;
                }
                anim.SetFloat("Slicing Speed", 0.8f);
                rage = false;
            }
        }

    }

    private void Cut(GameObject slice)
    {

        if (Settings.Instance.Haptic)
        {
            Vibration.Vibrate(1);
        }

        // Retagging means a falling piece that touches the knife again is not cut twice, since
        // only "Slice" is handled.
        slice.tag = "Sliced";

        Rigidbody rb = slice.GetComponent<Rigidbody>();
        // The Sliceable sits on the parent, so each cuttable piece must be a direct child of an
        // object that carries it.
        Sliceable sliceable = slice.transform.parent.GetComponent<Sliceable>();

        rb.isKinematic = false;
        rb.useGravity = true;
        rb.velocity = Vector3.up * Random.Range(3f, 10f);
        rb.angularVelocity = new Vector3(Random.Range(-60f, 60f), Random.Range(-60f, 60f), Random.Range(-60f, 60f));

        // The particle colours are rewritten only when the food changes from the previous cut.
        if (lastSliceData == null || lastSliceData != sliceable.Data)
        {
            var main = sliceParticles.main;
            main.startColor = new ParticleSystem.MinMaxGradient(sliceable.Data.colorA, sliceable.Data.colorB);
        }

        lastSliceData = sliceable.Data;

        sliceParticles.Play();

        // The Score setter adds combo − 1 again, so at combo 3 the score rises by 5, and at combo
        // 1 by 1.
        ScoreManager.Instance.Score += ScoreManager.Instance.Combo;
        LevelAim.Instance.AddPoints(sliceable.Data);

    }

    private void Hit()
    {
        anim.SetTrigger("Hit");
        CameraShake.Instance.Shake(0.5f);
        if (blurEffect != null)
        {
            blurEffect.enabled = false;
        }
        ScoreManager.Instance.ResetCombo();
        SoundManager.Instance.PlayHit();
    }

    private void Break()
    {
        speed = 0;
        anim.SetTrigger("Hit");
        CameraShake.Instance.Shake(0.5f);

        if (deathType == DeathType.BreakKnife)
        {

            // In BreakKnife mode the animator is switched off; Revive turns it back on.
            anim.enabled = false;

            if (myKnife == null)
            {
                myKnife = GetComponentInChildren<Knife>();
            }

            myKnife.Break();

            if (blurEffect != null)
            {
                blurEffect.enabled = false;
            }
        }
        else
        {

            anim.SetBool("Alive", false);
        }

        GameManager.Instance.GameOver(false);
        SoundManager.Instance.PlayLose();
    }

    private void DeactivateKnife()
    {

        knifeCollider.enabled = false;

    }

    public void ActivateKnife()
    {

        knifeCollider.enabled = true;

        // Opens the collider for 0.1 s; each call schedules its own deactivation.
        Invoke("DeactivateKnife", 0.1f);
    }

    public void Revive()
    {

        if (myKnife == null)
        {
            myKnife = GetComponentInChildren<Knife>();
        }

        myKnife.Revive();

        anim.enabled = true;

        speed = maxSpeed;
        anim.SetBool("Alive", true);
    }


    public void Finish()
    {
        anim.SetTrigger("Finish");
        speed = 0;
    }

    public void FinishShake()
    {
        CameraShake.Instance.Shake(0.2f);
    }

    public void KnifeDown()
    {
        isSlicing = true;
        anim.SetBool("Slice", isSlicing);

        // Blur is shown during a downstroke only while rage is on; KnifeUp hides it again.
        if (ScoreManager.Instance.Rage)
        {
            if (blurEffect != null)
            {
                blurEffect.enabled = true;
            }
        }
    }

    public void KnifeUp()
    {
        isSlicing = false;
        anim.SetBool("Slice", isSlicing);

        if (blurEffect != null)
        {
            blurEffect.enabled = false;
        }
    }



}
