/*
 * Shows Admob ads and resizes the game view to make room for the banner. Initialization sets up
 * the ad units, preloads an interstitial and, outside the "MainMenu" scene, starts a coroutine
 * through CoroutineExecuter, so that executer must already be initialized. The coroutine polls
 * network reachability, showing or removing a bottom banner and switching the main camera viewport
 * between newRect and full screen. It raises onAdjusting with scale factors that listeners can
 * pass to the Adjust overloads. Unloading a scene shows the interstitial, and RemoveAds clears the
 * static switch that stops the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using admob;

public class AdvertiesmentManager : MonoBehaviour, IInitialiazable
{
    /// <summary>
    /// Static, so these are shared by every instance and survive scene changes; only adsAllowed is
    /// written in this class, and only to false, by RemoveAds.
    /// </summary>
    private static bool showInterstitialGlobal = true;
    private static bool showBannerGlobal = true;
    private static bool adsAllowed = true;

    public delegate void AdjustHandler(Vector2 size);
    /// <summary>
    /// Both events start with empty handlers so they can be raised without a null check.
    /// </summary>
    public event AdjustHandler onAdjusting = (a)=>{};

    public event EventHandler updateEvent = (a,b)=>{};

    /// <summary>
    /// Viewport applied to the main camera while the banner shows; its size also becomes
    /// CameraWHMultipliers.
    /// </summary>
    [SerializeField]
    private Rect newRect;

    [Space(10)]
    public bool showInterstitial = true;
    public bool showBanner = true;

    [Space(10)]
    public float firstConnectionCheckingTimeDelay = 1f;
    public float connectionCheckingTimeDelay = 20f;

    private string bannerID = "YOUR_BANNER_AD_UNIT_ID";
    private string interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";


    private bool isBannerShown = false;
    /// <summary>
    /// True while the banner is up and the camera is shrunk, so the loop neither re-shows nor
    /// re-removes it on every pass.
    /// </summary>
    private bool isAdjusted = false;

    private Admob ad;

    public static AdvertiesmentManager Instance { get; private set;}

    public Vector2 CameraWHMultipliers { 
        get; 
        private set; 
    }

    private bool isInitialiazed;

    /// <summary>
    /// Returns early once ads are removed or after a first successful run; Instance stays null
    /// until the end of a successful run.
    /// </summary>
    void IInitialiazable.Initialize(){
        if (!adsAllowed || isInitialiazed)
            return;

        ad = Admob.Instance();

        ad.initAdmob(bannerID,interstitialID);

        CameraWHMultipliers = newRect.size;
        ad.loadInterstitial();

        if (showBannerGlobal && showBanner)
            if (SceneManager.GetActiveScene().name != "MainMenu")
                CoroutineExecuter.Instance.Execute(AdvertismentLoop(connectionCheckingTimeDelay,firstConnectionCheckingTimeDelay));

        Instance = this;
        isInitialiazed = true;
    }

    public void OnSceneUnloaded(){
        OnSceneUnLoadedHandler(SceneManager.GetActiveScene());
    }

    private void OnSceneUnLoadedHandler(Scene scene)
    {
        if (adsAllowed && showInterstitial)
            ad.showInterstitial();

        // Exceptions are swallowed so a missing banner or absent handler cannot stop unloading.
        try{
            ad.removeBanner("defaultBanner");
        }catch{}


        try{
            SceneManager.sceneUnloaded -= OnSceneUnLoadedHandler;
        }catch{}
    }

    IEnumerator Show(){
        yield return new WaitForSeconds(3);
        Console.Instance.WriteLine("showInterstitialGlobal: " + showInterstitialGlobal);
        Console.Instance.WriteLine("ad.isInterstitialReady(): " + ad.isInterstitialReady());
    }

    void Update(){
        updateEvent(this,null);
    }

    IEnumerator AdvertismentLoop(float loopDelayTime,float startDelayTime){
        yield return new WaitForSeconds(startDelayTime);
        do{
            // With no network and the banner up, listeners get the reciprocal scale to undo the
            // shrink: a size of (1, 0.9) gives (1, about 1.111).
            if (Application.internetReachability == NetworkReachability.NotReachable){
                if (isAdjusted){
                    onAdjusting(new Vector2(1f/CameraWHMultipliers.x,1f/CameraWHMultipliers.y));
                    ad.removeBanner("defaultBanner");
                    isAdjusted = false;
                    AdjustCamera(new Rect(0,0,1,1));
                }
            }
            else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork && !isAdjusted){
                onAdjusting(CameraWHMultipliers);
                ad.showBannerRelative(AdSize.SmartBanner, AdPosition.BOTTOM_CENTER,0,"defaultBanner");
                isAdjusted = true;
                AdjustCamera(newRect);
            }
            yield return new WaitForSeconds(loopDelayTime);
        }while(adsAllowed);

        ad.removeBanner("defaultBanner");
    }

    void AdjustCamera(Rect rect){
        Camera.main.rect = rect;
    }

    #region Adjusting Functions

    /// <summary>
    /// A box collider has only its width scaled; each polygon point is scaled on both axes; the
    /// offset is scaled for any collider type.
    /// </summary>
    public void Adjust(Collider2D collider,Vector2 newSize){
        if (collider is BoxCollider2D){
            var coll = (BoxCollider2D)collider;
            coll.size = new Vector2(newSize.x * coll.size.x,coll.size.y);
        }
        else if(collider is PolygonCollider2D){
            var coll = (PolygonCollider2D)collider;
            for (int i = 0;i < coll.pathCount;i++){
                Vector2[] newVector = new Vector2[coll.GetPath(i).Length];
                for (int j = 0;j < newVector.Length;j++){
                    newVector[j] = new Vector2(coll.GetPath(i)[j].x * newSize.x,coll.GetPath(i)[j].y * newSize.y);
                }
                coll.SetPath(i,newVector);
            }
        }
        collider.offset = new Vector2(newSize.x * collider.offset.x,newSize.y * collider.offset.y);
    }

    public void Adjust(Transform transform,Vector2 newSize){
        transform.position = new Vector3(transform.position.x * newSize.x,transform.position.y * newSize.y,transform.position.z);
    }
    public void Adjust(ref Vector3 value,Vector2 newSize){
        value = new Vector3(value.x * newSize.x,value.y * newSize.y,value.z);
    }
    public void Adjust(UIWidget widget,Vector2 newSize){
        // Results are truncated to int: width 101 at 0.9 gives 90, so shrinking and then growing
        // back can drift.
        widget.width = (int)(newSize.x * widget.width);
        widget.height = (int)(newSize.y * widget.height);
    }
    #endregion

    [ContextMenu("Remove ads")]
    public void RemoveAds(){
        Debug.Log("showInterstitialGlobal : " + showInterstitialGlobal + " showBannerGlobal : " + showBannerGlobal);
        adsAllowed = false;
        if (isAdjusted){
            try{
            ad.removeBanner("defaultBanner");
            }catch{}
            isAdjusted = false;
        }
        try{
            SceneManager.sceneUnloaded -= OnSceneUnLoadedHandler;
        }catch{}
    }
}
