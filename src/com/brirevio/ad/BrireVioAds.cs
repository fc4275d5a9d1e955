/*
 * Bridges Unity to an Android Java ad manager through AndroidJavaClass calls. It also handles
 * reward callbacks in Unity. getInstance lazily creates one persistent GameObject holding this
 * component. init, setlistener and the ad methods then ask the Java manager's singleton to act on
 * the current Unity activity. VideoAdsCallBack reads AdManager.instance.AdTypes to decide which
 * reward to grant.
 */
using com.brirevio.ad;
using System;
using UnityEngine;

namespace com.brirevio.ad
{
    /// <summary>
    /// Each Java call fetches the activity from UnityPlayer.currentActivity and the manager from
    /// its static getInstance. The public calls do nothing off Android.
    /// </summary>
    public class BrireVioAds : MonoBehaviour
    {
        /// <summary>
        /// getInstance is the only method that sets this field.
        /// </summary>
        static BrireVioAds instance;

        public void VideoAdsLoadSuccess()
        {
            Debug.Log("VideoAdsLoadSuccess");
        }

        public void VideoAdsCallBack()
        {
            // These are separate substring tests, so an AdTypes value that contains several
            // keywords grants each matching reward. "Food" or "Knife" add 250 each, and
            // "ClaimDouble" adds 60.
            if (AdManager.instance.AdTypes.Contains("Food"))
                Wallet.Instance.Money += 250;
            if (AdManager.instance.AdTypes.Contains("Knife"))
                Wallet.Instance.Money += 250;
            if (AdManager.instance.AdTypes.Contains("ClaimDouble"))
                Wallet.Instance.Money += 60;
            if (AdManager.instance.AdTypes.Contains("Revive"))
            {
                // Moves the "Trigger" object 1 unit back along z, then plays the UI revive
                // animation and revives the Player.
                GameObject.Find("Trigger").transform.position = new Vector3(GameObject.Find("Trigger").transform.position.x, GameObject.Find("Trigger").transform.position.y, GameObject.Find("Trigger").transform.position.z - 1);

                AdManager.instance.UIGameplay.Revive();
                FindObjectOfType<Player>().Revive();
            }
            Debug.Log("VideoAdsCallBack");
        }
        public void DisableADButton()
        {
            // Hides the revive, food-reward and knife-reward buttons that AdManager holds.
            AdManager.instance.revive_b4.SetActive(false);
            AdManager.instance.rewarded_food_b1.SetActive(false);
            AdManager.instance.rewarded_knife_b2.SetActive(false);
            Debug.Log("DisableADButton");
        }
        void OnApplicationQuit()
        {
            // Resets the PlayerPrefs key "Interface" to 0 when the app quits.
            PlayerPrefs.SetInt("Interface", 0);
            Debug.Log("Application ending after " + Time.time + " seconds");
        }
        public static BrireVioAds getInstance()
        {
            // Unity's bool check on an object also treats a destroyed instance as missing, so a
            // new one is built in that case.
            if (!instance)
            {
                GameObject obj = new GameObject("SuperADSDK");
                // DontDestroyOnLoad keeps the object and this component alive across scene loads.
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<BrireVioAds>();
                Debug.Log("SuperADSDK-Version 6.0");
            }
            return instance;
        }
        /// <summary>
        /// Forwards app pause and resume to the SDK with the current activity, on Android only.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            // The pause hooks reach Java classes, so they run only on Android.
            if (Application.platform != RuntimePlatform.Android)
                return;
            if (pauseStatus == true)
            {
                instance.onPause();
            }
            else
            {
                instance.onResume();
            }
        }
        private void onPause()
        {
            Debug.Log("onpause");
            // Each using block disposes its JNI wrapper at the end, releasing the Java reference.
            // The activity is passed to the manager's onPause.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaClass jo = new AndroidJavaClass("com.brirevio.ad.ADManager"))
            using (AndroidJavaObject jobj = jo.CallStatic<AndroidJavaObject>("getInstance"))
                jobj.Call("onPause", currentActivity);
        }

        private void onResume()
        {
            Debug.Log("onresume");
            // This follows the same chain as onPause but calls the manager's onResume.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaClass jo = new AndroidJavaClass("com.brirevio.ad.ADManager"))
            using (AndroidJavaObject jobj = jo.CallStatic<AndroidJavaObject>("getInstance"))
                jobj.Call("onResume", currentActivity);
        }
        public void init()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject jobj = new AndroidJavaClass("com.brirevio.ad.ADManager").CallStatic<AndroidJavaObject>("getInstance"))
                        {
                            Debug.Log("Init");
                            // Passes the activity to the Java manager's initWithUnity.
                            jobj.Call("initWithUnity", currentActivity);
                        }
                    }
                }
            }
        }

        public void setlistener()
        {
            // A transform's name is its GameObject's name, so the Java side receives this object's
            // name through setListener.
            SetListener(transform.name);
        }

        private void SetListener(string m_gameObject)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject jobj = new AndroidJavaClass("com.brirevio.ad.ADManager").CallStatic<AndroidJavaObject>("getInstance"))
                        {
                            Debug.Log("setListener");
                            jobj.Call("setListener", currentActivity, m_gameObject);
                        }
                    }
                }
            }
        }
        public void videoAds()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject jobj = new AndroidJavaClass("com.brirevio.ad.ADManager").CallStatic<AndroidJavaObject>("getInstance"))
                        {
                            Debug.Log("load Video");
                            // Calls the Java manager's "video" method with the activity.
                            jobj.Call("video", currentActivity);
                        }
                    }
                }
            }
        }
        public void interstitialAds() //Show Interstitial ad
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject jobj = new AndroidJavaClass("com.brirevio.ad.ADManager").CallStatic<AndroidJavaObject>("getInstance"))
                        {
                            Debug.Log("load Ins");
                            // Calls the Java manager's "Insvideo" method.
                            jobj.Call("Insvideo", currentActivity);
                        }
                    }
                }
            }
        }
        public void BannerAds() //Show Banner ad
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject jobj = new AndroidJavaClass("com.brirevio.ad.ADManager").CallStatic<AndroidJavaObject>("getInstance"))
                        {
                            Debug.Log("show Banner");
                            // Calls the Java manager's "BannerAds" method.
                            jobj.Call("BannerAds", currentActivity);
                        }
                    }
                }
            }
        }


    }
}
