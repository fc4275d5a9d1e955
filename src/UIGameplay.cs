/*
 * Drives the gameplay UI's animator for lose, revive and win. On a win it first fills in the score
 * and money texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameplay : MonoBehaviour
{
    [SerializeField] private Animator anim;

    [SerializeField] private Text currentScore;
    [SerializeField] private Text bestScore;

    [SerializeField] private Text moneyEarned;

    public void Lost()
    {
        anim.SetTrigger("Lost");
    }
    public void Revive()
    {
        anim.SetTrigger("Revive");
    }

    public void Win(int money, int score, int bestScore)
    {
        currentScore.text = score.ToString();
        // this.bestScore is the Text field, and the bare bestScore is the int parameter.
        this.bestScore.text = "BEST " + bestScore;

        moneyEarned.text = "+" + money;

        anim.SetTrigger("Win");
    }
}
