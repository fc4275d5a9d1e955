/*
 * Connects game UI buttons to the BrireVioAds SDK. Start wires the food and knife reward buttons
 * to video-ad requests that first record a kind in AdTypes, and wires both interstitial buttons to
 * InsVideo. The PlayerPrefs key "Interface" becomes 1 when the SDK is initialised and is reset to
 * 0 on Escape, exit, ExitWindows, ExitGame and application quit. Other scripts reach the live copy
 * through the static instance; GameManager calls InsVideo after a win and after NextLevel. The
 * revive button does not request an ad; Reward_Revive restores the player directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using com.brirevio.ad;






/// <summary>
/// Ad bridge kept across scene loads; each scene brings its own copy, whose Awake destroys the
/// copy kept from the scene before and points the static instance at itself.
/// </summary>
public class AdManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so calls made after the current scene's Awake reach this scene's buttons and
    /// UIGameplay rather than the previous copy's.
    /// </summary>
    public static AdManager instance;
    public GameObject rewarded_food_b1;
    public GameObject rewarded_knife_b2;
    public GameObject revive_b4;
    public GameObject ins_failed;
    public GameObject ins_complete;
    /// <summary>
    /// Holds "Food", "Knife" or "ClaimDouble", written just before the matching videoAds request.
    /// </summary>
    public string AdTypes;
    public UIGameplay UIGameplay;

    public float update;
    void Awake()
    {
        if (instance != null)
            Destroy(instance.gameObject);
        DontDestroyOnLoad(gameObject);
        instance = this;  
    }

    void Start()
    {
        gameObject.name = "AdManager";
        // Every scene load brings new buttons, so each copy wires its own.
        rewarded_food_b1.GetComponent<Button>().onClick.AddListener(Reward_Food_500);
        rewarded_knife_b2.GetComponent<Button>().onClick.AddListener(Reward_Knife_500);
        revive_b4.GetComponent<Button>().onClick.AddListener(Reward_Revive);

        ins_failed.GetComponent<Button>().onClick.AddListener(InsVideo);
        ins_complete.GetComponent<Button>().onClick.AddListener(InsVideo);

        // Time.time below 1 second limits SDK init to app launch, so a copy created by a later
        // scene load skips it.
        if (Time.time < 1)
        {
            PlayerPrefs.SetInt("Interface", 1);
            Debug.Log("Init Sdk");

            BrireVioAds.getInstance().setlistener();
            BrireVioAds.getInstance().init();
        }
        Debug.Log("Application Start after " + Time.time + " seconds");
    }

    public void Reward_Food_500()
    {
        AdTypes = "Food";
        Debug.Log("loadVideoAds");
        BrireVioAds.getInstance().videoAds();
    }

    public void Reward_Knife_500()
    {
        AdTypes = "Knife";
        Debug.Log("loadVideoAds(1)");
        BrireVioAds.getInstance().videoAds();
    }
    public void Reward_Claim()
    {
        AdTypes = "ClaimDouble";
        Debug.Log("loadVideoAds(2)");
        BrireVioAds.getInstance().videoAds();
    }
    public void Reward_Revive()
    {
        // Moves the object named "Trigger" one unit back along z (a z of 12 becomes 11), then
        // revives the gameplay UI and the player; each of the four Find calls looks the object up
        // again by name.
        GameObject.Find("Trigger").transform.position = new Vector3(GameObject.Find("Trigger").transform.position.x, GameObject.Find("Trigger").transform.position.y, GameObject.Find("Trigger").transform.position.z - 1);

        // Goes through the static instance, which is this object once Awake has run.
        instance.UIGameplay.Revive();
        FindObjectOfType<Player>().Revive();
    }

    public void InsVideo()
    {
        BrireVioAds.getInstance().interstitialAds();
    }

    public void exit()
    {
        PlayerPrefs.SetInt("Interface", 0);
    }

    public void video()
    {
        BrireVioAds.getInstance().videoAds();
    }

    public void VideoAdsLoadSuccess()
    {
        // A load-success notice immediately asks the SDK for a video ad again.
        video();
        Debug.Log("VideoLoadSuccess");
    }

    public void VideoAdsCallBack()
    {
        Debug.Log("VideoAdsCallBack");
    }

    void ShowPopUP()
    {

    }

    public void ExitWindows()
    {
        PlayerPrefs.SetInt("Interface", 0);
        Debug.Log("ExitWindows");
    }

    public void DisableShare()
    {
        Debug.Log("DisableShare");
    }

    public void DisableADBbutton()
    {
        Debug.Log("DisableADBbutton");
    }

        
    void Update()
    {

        // Escape writes "Interface" as 0 here, and exit() writes the same value again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PlayerPrefs.SetInt("Interface", 0);
            exit();
        }

    }

    public void ExitPanelGame()
    {

    }

    public void ExitGame()
    {
        PlayerPrefs.SetInt("Interface", 0);
        // Writes "Interface" as 0 before quitting; OnApplicationQuit writes it once more.
        Application.Quit();
        
    }

    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("Interface", 0);
        Debug.Log("Application ending after " + Time.time + " seconds");
    }

}
