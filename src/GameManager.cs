/*
 * Holds the saved level and handles the end of a level. Player calls GameOver, which waits one
 * second and then shows the loss screen or the win screen on UIGameplay. A win also plays the win
 * sound, raises ScoreManager.Level and requests an interstitial. NextLevel saves the level and
 * reloads scene 0. Revive and WatchAd store "0" or "1" in adType, and didCompleteRewardedVideo
 * later uses that value to choose between reviving the player and adding 250 money.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.brirevio.ad;

public class GameManager : Singleton<GameManager>
{
    public delegate void OnGameStateChangeAction(GameState previous, GameState current);
    public OnGameStateChangeAction OnGameStateChange;

    [SerializeField]
    private LevelType levelType;

    [SerializeField]
    private Animator loadingScreen;
    [SerializeField]
    private UIGameplay UIGameplay;

    private Player player;

    private GameState currentGameState;
    public GameState CurrentGameState
    {
        get => currentGameState;
        private set
        {
            // Assigning the same state returns early, so handlers fire only on a real change and
            // receive the old value as previous before it is overwritten.
            if (currentGameState == value) return;
            OnGameStateChange?.Invoke(currentGameState, value);
            currentGameState = value;
        }
    }

    private int level;
    public int Level { get => level; set => level = value; }
    private string adType;


    protected override void Awake()
    {
        base.Awake();
        // Uses level 1 when no "level" key has been saved yet.
        level = PlayerPrefs.GetInt("level", 1);
    }

    private void Start()
    {
        player = FindObjectOfType<Player>();
    }

    public void NextLevel()
    {
        // ScoreManager writes the same "level" key in its OnDestroy when this scene unloads, so
        // its own value is the one the next load reads.
        PlayerPrefs.SetInt("level", level);
        SceneManager.LoadScene(0);
        // LoadScene finishes after this frame, so the interstitial is requested while the current
        // scene is still loaded; the AdManager is kept across the load.
        AdManager.instance.InsVideo();
    }

    // Called by player when finishes
    public void GameOver(bool playerWon)
    {

        if (playerWon)
        {
            StartCoroutine(Win());
        }
        else
        {
            StartCoroutine(Lost());
        }

    }

    private IEnumerator Lost()
    {
        yield return new WaitForSeconds(1f);
        UIGameplay.Lost();
    }

    private IEnumerator Win()
    {

        SoundManager.Instance.PlayWin();

        yield return new WaitForSeconds(1f);
        // Win reward is 30 on Default levels and 70 otherwise.
        UIGameplay.Win(levelType == LevelType.Default ? 30 : 70, ScoreManager.Instance.Score, ScoreManager.Instance.BestScore);
        // The increment comes after the win screen gets the score; ScoreManager saves the new
        // level when it is destroyed.
        ScoreManager.Instance.Level++;
        AdManager.instance.InsVideo();

    }

    public void Revive()
    {
        adType = "0";
    }
    public void WatchAd()
    {
        adType = "1";
    }


    private void CompleteMethod2(bool completed, string advertiser)
    {
        Debug.Log("Closed rewarded from: " + advertiser + " -> Completed " + completed);

        // A completed video revives the player: the "Trigger" object moves one unit back on z,
        // then the UI and the player are revived.
        if (completed)
        {
            GameObject.Find("Trigger").transform.position = new Vector3(GameObject.Find("Trigger").transform.position.x, GameObject.Find("Trigger").transform.position.y, GameObject.Find("Trigger").transform.position.z - 1);

            UIGameplay.Revive();
            player.Revive();
        }
    }
    private void CompleteMethod(bool completed, string advertiser)
    {
        Debug.Log("Closed rewarded from: " + advertiser + " -> Completed " + completed);

        if (completed)
        {
            // Only a completed video adds 250 money; a skipped one only logs.
            Wallet.Instance.Money += 250;
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void didCompleteRewardedVideo()
    {
        // A value of "1", set by WatchAd, adds 250 money; any other value revives the player,
        // including null if neither Revive nor WatchAd was called.
        if (adType == "1")
        {
            Wallet.Instance.Money += 250;
        }
        else
        {
            GameObject.Find("Trigger").transform.position = new Vector3(GameObject.Find("Trigger").transform.position.x, GameObject.Find("Trigger").transform.position.y, GameObject.Find("Trigger").transform.position.z - 1);

            UIGameplay.Revive();
            player.Revive();

        }


    }

}
