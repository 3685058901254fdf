/*
 * Bridges the Unity game to the Android host activity for ads, toasts, payment and logout. Each
 * static method looks up the current activity through UnityPlayer and calls a named Java method on
 * it. Interstitial and full-video requests are first gated by percentage rates held in shared
 * static fields. GetOpen fills those fields from the host five seconds after Start.
 * AndroidSdkResult takes the host's string callback and runs the pending static action.
 */
using System;
using UnityEngine;

public class YAdsController : MonoBehaviour
{
    public static int openAd;
    public static int gold_video;
    public static float time_video;

    /// <summary>
    /// Default to 0, so Rate rejects every draw until GetOpen sets them; drivebtn_InsertRate starts
    /// at 100, so type 3 interstitials pass before config.
    /// </summary>
    public static int winlost_instertRate;
    public static int pause_instertRate;
    public static int mainpanel_intsertRate;
    public static int drivebtn_InsertRate = 100;

    //按钮控制插屏最长展示时间
    public static float time_intsert;
    //定时器控制插屏最长展示时间
    public static float time_full;

    //游戏内全屏概率
    public static int winlost_fullRate = 0;

    public static float current_time_video;
    public static float current_time_intsert;
    public static float current_time_full;
    /// <summary>
    /// Run and cleared by AndroidSdkResult when a success result arrives, so each assigned action
    /// runs at most once.
    /// </summary>
    public static Action action;

    public static int ingame_fullRate = 0;
    public static int shop_fullRate = 0;
   

    void Start()
    {
        Debug.LogError("yyy YAdsController  " + gameObject.name);
        // The object survives scene loads only if a GameObject named AndroidCallUnity exists when
        // Start runs; otherwise it is destroyed with its scene.
        if (GameObject.Find("AndroidCallUnity"))
        {
            DontDestroyOnLoad(gameObject);
        }

        // Delayed five seconds before reading host config; until then every rate field keeps its
        // default, so types 1, 2 and 4 interstitials and types 2 to 4 full videos never pass.
        Invoke("GetOpen", 5f);

        // Requested right away, since banners have no rate gate and need no host config.
        ShowBanner("TOP");

    }
    /// <summary>
    /// Like the other bridge methods, it builds UnityPlayer and currentActivity handles that the
    /// using declarations dispose when the method returns.
    /// </summary>
    public static void ShowToast(string message)
    {
        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("ShowToast", message);
        Debug.Log("YAdsController ShowToast " + message);
    }
    /// <summary>
    /// 广告开关关闭需要重启应用
    /// </summary>
    public static void Exit()
    {
        Debug.Log("YAdsController Exit ");
        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("logout");
    }
    /// <summary>
    /// Only types 1 to 4 are gated, each by its own rate field; any other type, such as the 0 used
    /// by the test buttons, always reaches the host.
    /// </summary>
    public static void ShowInsert(int type, string desc)
    {
        Debug.Log("YAdsController ShowInsert" + type);
        if (type == 1)
        {
            if (!Rate(winlost_instertRate))
            {
                return;
            }
        }
        if (type == 2)
        {
            if (!Rate(pause_instertRate))
            {
                return;
            }
        }
        if (type == 4)
        {
            if (!Rate(mainpanel_intsertRate))
            {
                return;
            }
        }
        if (type == 3)
        {
            if (!Rate(drivebtn_InsertRate))
            {
                return;
            }
        }
        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The type and desc are passed to the host unchanged after the gate passes.
        currentActivity.Call("showInteractionAD", type, desc);
    }


    /// <summary>
    /// Has no rate gate, so every call reaches showRewardVideo.
    /// </summary>
    public static void ShowVideo(int type, string desc)
    {
        Debug.Log("YAdsController ShowVideo" + type);
        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("showRewardVideo", type, desc);

    }



    /// <summary>
    /// 关闭横幅广告
    /// </summary>
    public static void CloseBanner()
    {
        Debug.Log("YAdsController CloseBanner");
        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("closeBannerAD");
    }

    /// <summary>
    /// The application context is fetched from the activity and disposed with it by the nested
    /// using blocks.
    /// </summary>
    public static string GetPackageName()
    {
        string package_name;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject jo = currentActivity.Call<AndroidJavaObject>("getApplicationContext"))
                {
                    package_name = jo.Call<string>("getPackageName");
                }
            }
        }
        return package_name;
    }


    /// <summary>
    /// 概率
    /// </summary>
    public static bool Rate(int rate)
    {

        // Range(0, 100) yields 0..99, and rate > random passes, so 0 never shows and 100 always
        // shows; a rate of 50 passes 50 of 100 draws.
        int random = UnityEngine.Random.Range(0, 100);
        return rate > random;
    }

    //金币mallPanel
    public static int rewardgoldcount = 1000;

    /// <summary>
    /// 去除广告支付
    /// </summary>
    public static void Pay()
    {
        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("Pay");
    }


    /// <summary>
    /// 检测广告是否开启
    /// </summary>
    void GetOpen()
    {
        try
        {
            using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // Indexes 0 through 10 are read, so the array needs at least 11 entries. With fewer,
            // the index error is caught after the earlier fields are already assigned, and the
            // rest keep their old values.
            int[] adControl = currentActivity.Call<int[]>("GetCustomText");

            gold_video = adControl[0];       //激励视频奖励
            // Index 0 sets both reward fields to the same value.
            rewardgoldcount = adControl[0];
            // Minute-style host values are multiplied by 60 here and below; a value of 2 becomes
            // 120.
            time_video = adControl[1] * 60;  //激励视频间隔累计

            winlost_instertRate = adControl[2];     //opan胜利或者开宝箱
            pause_instertRate = adControl[3];       //暂停自动关闭
            mainpanel_intsertRate = adControl[4];   //主页面
            time_intsert = adControl[5] * 60;       //插屏时间

            time_full = adControl[6] * 60;          //全屏时间
            ingame_fullRate = adControl[7];
            shop_fullRate = adControl[8];
            winlost_fullRate = adControl[9];
            drivebtn_InsertRate = adControl[10];
        }
        catch (Exception e)
        {
            Debug.Log("后台配置数据解析错误=" + e.Message);
        }

    }

    /// <summary>
    /// 视频全屏，间接触发
    /// </summary>
    /// <param name="type"></param>
    /// <param name="desc"></param>
    public static void ShowFullVideo(int type, string desc)
    {
        Debug.LogError("YAdsController ShowFullVideo" + type);
        // Types 2, 3 and 4 are gated by ingame, shop and winlost rates. Any other type skips the
        // gate.
        if (type == 2)
        {
            if (!Rate(ingame_fullRate))
            {
                return;
            }
        }
        if (type == 3)
        {
            if (!Rate(shop_fullRate))
            {
                return;
            }
        }
        if (type == 4)
        {
            if (!Rate(winlost_fullRate))
            {
                return;
            }
        }
        try
        {
            using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            // The host call takes no arguments, so desc only appears in the log if the call
            // throws.
            currentActivity.Call("showFullRewardVideo");
        }
        catch (Exception)
        {
            Debug.Log(desc + "已经展示");
        }
    }

    /// <summary>
    /// 展示横幅广告
    /// </summary>
    /// <param name="pos"></param>
    public static void ShowBanner(string pos)
    {
        Debug.Log("YAdsController ShowBanner");
        using AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("showBannerAD", pos);
    }
    /// <summary>
    /// 看视频接收方法
    /// </summary>
    /// <param name="result"></param>
    public void AndroidSdkResult(string result)
    {
        Debug.Log(result + "返回值");

        // Matches substrings, so any result containing REWARD_VIDEO or success counts. Other
        // results leave action pending for a later success.
        if (result.Contains("REWARD_VIDEO") || result.Contains("success"))
        {
            if (action != null)
            {
                action();
            }
            // Cleared after running so a repeated success callback cannot run the same action
            // twice.
            action = null;
        }
        
    }

    /// <summary>
    /// 遍历获取游戏对象路径
    /// </summary>
    /// <param name="transform"></param>
    /// <returns></returns>
    public static string GetGameobjectPath(Transform transform)
    {
        string name = transform.name;
        // Walks up to the root, prepending each parent name; a Button under Panel under Canvas
        // gives "Canvas/Panel/Button".
        while (transform.parent != null)
        {
            transform = transform.parent;
            name = transform.name + @"/" + name;
        }
        return name;
    }
}
