/*
 * Connects the game to the Android activity it runs in. Start keeps this object alive across scene
 * loads and stores the current activity, and the static LoadButton, RunButtonAction, ShowAd and
 * isAdReady calls invoke methods on it by name; each does nothing, or returns false, while that
 * object is null. The public string handlers MessageHandler, ButtonReceiver and PushReceiver raise
 * the matching static events, and ButtonReceiver also replaces the shared SeeAlsoButton. OnGUI
 * draws a placeholder panel while DummyAdShow is set, and its Close button raises AdClosed just as
 * the "ad_closed" message does.
 */
using UnityEngine;
using System;

namespace Dordevel
{
    public class RenvanexButton
    {
        public Texture2D Texture;
        public string Text;
    }

    public class DordevelAds : MonoBehaviour
    {
        public static RenvanexButton SeeAlsoButton;

        /// <summary>
        /// Each event starts with an empty handler, so raising it with no subscribers does not
        /// throw a NullReferenceException.
        /// </summary>
        public static event Action AdClosed = ()=>{};
        public static event Action AdLeftApplication = ()=>{};
        public static event Action ButtonLoaded = ()=>{};
        public static event Action PushReceived = ()=>{};

        static DordevelAds instance;
        /// <summary>
        /// Stays null until InitRenvanexSDK runs in Start, so SDK calls made before then are
        /// skipped.
        /// </summary>
        static AndroidJavaObject DordevelSDKObject;

        static bool DummyAdShow;

        public bool isAdReady
        {
            get
            {
                if (DordevelSDKObject != null)
                    return DordevelSDKObject.Call<bool>("isAdReady");
                else
                    return false;
            }
        }

        public DordevelAds Instance
        {
            get
            {
                if (instance == null)
                    instance = this;
                return instance;
            }
        }

        void Start()
        {
            DontDestroyOnLoad(gameObject);

            InitRenvanexSDK();
        }

        void InitRenvanexSDK()
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The object held here is the activity, and isAdReady, LoadButton, RunButtonAction and
            // ShowAd are Java methods called on it.
            DordevelSDKObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        public void MessageHandler(string message)
        {
            switch(message){
            // Only "ad_closed" raises an event; any other message is logged as an error.
            case "ad_closed":AdClosed();
                    break;
            default :Debug.LogError("Unhandled message : " +message);
                    break;
            }
        }

        public void ButtonReceiver(string buttonData)
        {
            var dict = MiniJSON.Json.Deserialize(buttonData) as System.Collections.Generic.Dictionary<string, System.Object>;
            if (dict == null)
            {
                Debug.LogError("Error decode json");
                return;
            }
            // The button is built before its fields are checked, so a missing "text" or "image"
            // key returns early, leaving the previous SeeAlsoButton in place and ButtonLoaded not
            // raised.
            RenvanexButton button = new RenvanexButton();
            {
                object obj = string.Empty;
                if (dict.TryGetValue("text", out obj))
                    button.Text = obj as string;
                else
                {
                    Debug.LogError("ButtonText Parse Error");
                    return;
                }

                obj = string.Empty;
                if (dict.TryGetValue("image", out obj))
                {
                    byte[] data = Convert.FromBase64String(obj as string);
                    // A 1x1 texture as a start; LoadImage resizes it to the decoded image, and if
                    // decoding fails the texture is still assigned.
                    Texture2D tex = new Texture2D(1 , 1, TextureFormat.ARGB32, false);
                    if (data != null)
                    {
                        if (!tex.LoadImage(data))
                            Debug.LogError("ButtonImage Load Error");
                    }
                    button.Texture = tex;
                }
                else
                {
                    Debug.LogError("ButtonImage Parse Error");
                    return;
                }
            }

            // Replaces any earlier button, releasing its texture, before notifying listeners.
            if (SeeAlsoButton != null)
                Destroy(SeeAlsoButton.Texture);
            SeeAlsoButton = button;

            ButtonLoaded();

        }

        public void PushReceiver(string message)
        {
            Debug.Log("PushReceived : " + message);

            PushReceived();
        }

        public static void LoadButton()
        {
            if (DordevelSDKObject != null)
                DordevelSDKObject.Call("LoadButton");
        }

        public static void RunButtonAction()
        {
            if (DordevelSDKObject != null)
                DordevelSDKObject.Call("RunButtonAction");
        }

        public static void ShowAd()
        {
            if (DordevelSDKObject != null)
                DordevelSDKObject.Call("ShowAd");
        }

        public void OnGUI()
        {
            if (DummyAdShow)
            {
                // Covers the central 80% of the screen: on 1920x1080 it starts at (192, 108) and
                // is 1536x864.
                GUI.Box(new Rect(Screen.width/10,Screen.height/10,0.8f*Screen.width,0.8f*Screen.height),"Dordevel waz here");
                // Close button is 60% wide and 10% tall, placed 20% from the left and 60% down.
                if (GUI.Button(new Rect(Screen.width/5,3*Screen.height/5,0.6f*Screen.width,0.1f*Screen.height),"Close"))
                {
                    DummyAdShow = false;
                    AdClosed();
                }
            }
        }

    }
}
