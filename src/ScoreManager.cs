/*
 * Tracks score, combo, level and best score, and shows them in the UI. Each score change resets
 * comboWaitTimer. While the last cut is recent, UpdateCombo fills comboCounter and raises the
 * combo by one each time the counter reaches 1, up to 5. After comboWaitTime without a cut, or as
 * soon as the mouse is released, the counter drains and the combo falls one step each time it
 * empties. A combo of 5 turns rage mode on and a lower combo turns it off, with each change
 * announced through OnRageMode. OnDestroy saves the level and the best score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : Singleton<ScoreManager>
{
    public delegate void OnRageModeAction(bool active);
    public event OnRageModeAction OnRageMode;

    [Header("UI")]
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text comboText;

    [SerializeField]
    private Image comboFill;
    [SerializeField]
    private float comboDecreaseSpeed = 0.5f;
    [SerializeField]
    private float comboIncreaseSpeed = 0.3f;
    [SerializeField]
    private float comboWaitTime = 0.5f;
    [SerializeField]
    private Color[] comboColors;

    [Header("Animators")]
    [SerializeField]
    private Animator scoreAnim;
    [SerializeField]
    private Animator comboAnim;

    private int score;
    private int level;
    private int combo = 1;
    private float comboDecreaseTimer = 1;
    private float comboCounter;
    private float comboWaitTimer;
    private bool rageMode;
    private int bestScore;

    public bool Rage { get { return rageMode; } }
    public int Score
    {

        get { return score; }

        set
        {

            comboWaitTimer = 0;
            // At combo 1 the value is stored as given; Awake's Score = 0 runs while the field is
            // still 1, which gives 0.
            score = value + combo - 1;
            scoreText.text = Score.ToString();

            scoreAnim.SetTrigger("Up");
        }
    }

    public int BestScore
    {

        get { 

            // Reading the best score reloads it from PlayerPrefs and, when the current score is
            // higher, saves the current score as the new best.
            bestScore = PlayerPrefs.GetInt("bestScore", 0);

            if(Score > bestScore)
            {
                BestScore = Score;
            }

            return bestScore;
        }

        private set
        {

            bestScore = value;
            PlayerPrefs.SetInt("bestScore", bestScore);
        }
    }

    public int Combo
    {

        get { return combo; }

        private set
        {
                combo = value;
                comboText.text = "x" + combo.ToString();



            // Rage is raised again on every assignment of 5 or more; Player ignores the repeats
            // through its rage flag.
            if(combo >= 5)
            {
                ActivateRage();
            }
            else if (rageMode)
            {
                StopRage();
            }

            // Colours are indexed by combo value; a combo past the end of the array keeps the
            // previous colour.
            if (combo < comboColors.Length)
            {
                comboFill.color = comboColors[combo];
                comboText.color = comboColors[combo];
            }

                comboAnim.SetTrigger("Up");
            
        }
    }

    public int Level
    {

        get { return level; }

        set
        {
                level = value;
                levelText.text = "关卡 " + level.ToString();
            
        }
    }

    protected override void Awake()
    {
        base.Awake();

        Score = 0;
        Combo = 1;
        Level = PlayerPrefs.GetInt("level", 1);

        comboCounter = 0;
        // Starting the timer at the wait time puts the combo into drain mode until the first cut
        // resets it.
        comboWaitTimer = comboWaitTime;
    }

    private void Update()
    {
        // Releasing the mouse moves the timer straight to the wait time, so draining starts at
        // once.
        if (Input.GetMouseButtonUp(0)) comboWaitTimer = comboWaitTime;
        UpdateCombo();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        PlayerPrefs.SetInt("level", level);
        // Reading BestScore already saves the current score when it is a new record.
        if (Score > BestScore) BestScore = Score;
    }

    private void UpdateCombo()
    {
        comboWaitTimer += Time.deltaTime;

        if(comboWaitTimer >= comboWaitTime)
        {

                if (comboCounter > 0)
                {

                    // With comboDecreaseSpeed 0.5, a full counter drains in 2 s, and then the
                    // combo drops one step and the counter refills to 1 to keep draining.
                    comboCounter -= Time.deltaTime * comboDecreaseSpeed;

                    if (comboCounter <= 0)
                    {
                        comboCounter = 0;

                        if (Combo > 1)
                        {
                            Combo--;
                            if (Combo >= 1)
                            {
                                comboCounter = 1;
                            }
                        }
                    }
                }

           
        }
        else if(Combo <= 5)
        {
            
                if (comboCounter < 1f)
                {
                    // With comboIncreaseSpeed 0.3, steady cutting fills the counter in about 3.3 s
                    // per step, so reaching combo 5 from 1 takes about 13 s.
                    comboCounter += Time.deltaTime * comboIncreaseSpeed;
                }

                if (comboCounter >= 1f && Combo < 5)
                {
                    comboCounter = 0;
                    Combo++;
                }
            

        }

        // Moves the fill 20% of the way toward the clamped counter each frame, which smooths the
        // bar.
        comboFill.fillAmount = Mathf.Lerp(comboFill.fillAmount, Mathf.Clamp(comboCounter, 0, 1f), 0.2f);
    }

    private void ActivateRage()
    {
        rageMode = true;
        OnRageMode?.Invoke(true);
    }

    private void StopRage()
    {
        rageMode = false;
        OnRageMode?.Invoke(false);
    }

    public void ResetCombo()
    {
        // OnRageMode(false) is raised even when rage was already off; the Combo = 1 that follows
        // does not raise it again.
        StopRage();
        Combo = 1;
        comboCounter = 0;
    }
}
