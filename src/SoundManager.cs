/*
 * A singleton that plays the game's fixed sound effects through one AudioSource.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    [SerializeField] private AudioSource audioSource;

    [Header("Audioclips")]
    [SerializeField] private AudioClip buttonSound;
    [SerializeField] private AudioClip winSound;
    [SerializeField] private AudioClip loseSound;
    [SerializeField] private AudioClip buySound;
    [SerializeField] private AudioClip notEnoughMoneySound;
    [SerializeField] private AudioClip hitSound;


    /// <summary>
    /// PlayOneShot lets a new clip overlap clips already playing instead of cutting them off. This
    /// method takes any clip, and the methods below each play one of the assigned fields.
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    public void PlayButton()
    {
        audioSource.PlayOneShot(buttonSound);
    }
    public void PlayWin()
    {
        audioSource.PlayOneShot(winSound);
    }
    public void PlayLose()
    {
        audioSource.PlayOneShot(loseSound);
    }
    public void PlayBuy()
    {
        audioSource.PlayOneShot(buySound);
    }
    /// <summary>
    /// Wallet.CanBuy calls this when a purchase fails.
    /// </summary>
    public void PlayNotEnoughtMoney()
    {
        audioSource.PlayOneShot(notEnoughMoneySound);
    }
    public void PlayHit()
    {
        audioSource.PlayOneShot(hitSound);
    }
}
