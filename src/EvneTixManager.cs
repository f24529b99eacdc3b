/*
 * Keeps one persistent object that wraps the channel SDK for payments, ads, tips and platform
 * pages, and forwards calls from the game to a single ChannelClient. Awake creates that client and
 * subscribes to its purchase events; both fresh and resumed purchases end in ProcessResult, which
 * hands the product to IAPManager. Start then builds four ad clients: banner, interstitial, full
 * video and reward video. Each ad client rebuilds itself by name through Invoke after a failed
 * load or a close. Update shows ads on fixed timers and reports online-time milestones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataCenter;
using UnityEngine;
using EvneTix.Channel;
using EvneTix.ChannelAds.Common;
using EvneTix.ChannelSDK.Common;
using HedgehogTeam.EasyTouch;
using EvneTix.ChannelLogin.Common;
using WelbeVel;
using WelbeVel.IAP;
using WelbeVel.IAP.Products;
public partial class EvneTixManager : MonoBehaviour
    {
    /// <summary>
    /// Singleton reference set by the first instance to wake; any later copy destroys its own
    /// GameObject in Awake.
    /// </summary>
    public static EvneTixManager instance;
    private ChannelClient channelClient;
    private ChannelAdsClient banner;
    private ChannelAdsClient interstitial;
    private ChannelAdsClient rewardVideo;
    private ChannelAdsClient fullVideo;
    /// <summary>
    /// Set by WatchRewardVideo and cleared by RewardVideoCallback after one use, so each request's
    /// callbacks run at most once.
    /// </summary>
    private Action rewardVideoWatchSuccessCallback;
    private Action rewardVideoFailLoadCallback;
    /// <summary>
    /// Seconds since the last automatic show; Update adds Time.deltaTime and resets at 120 s (full
    /// video), 180 s (interstitial) or 300 s (reward video).
    /// </summary>
    private float ShowfullVideoTime;
    private float ShowinterstitialTime;
    private float ShowrewardVideoTime;
    /// <summary>
    /// Total seconds since this component began updating; compared against the 5, 10, 20, 30 and 60
    /// minute milestones.
    /// </summary>
    private float runTime;
    /// <summary>
    /// Each isNMin flag stops its milestone event from being reported more than once per run.
    /// </summary>
    private bool is5Min;
    private bool is10Min;
    private bool is20Min;
    private bool is30Min;
    private bool is60Min;

    private void Start()
    {
        StartCoroutine(LoadAds());
    }
    private void Awake()  
    {
        // channelClient is created only in this branch, so every call forwarded to it relies on
        // the surviving instance.
        if (instance == null)
        {
            instance = this;
            // Unity keeps the component's GameObject across scene loads, so the SDK client and its
            // event handlers stay alive.
            DontDestroyOnLoad(this);
            Debug.Log("已经挂载EvneTixManager脚本");
            InitEvneTix();
        }
        else Destroy(gameObject);
    }
    public void JumpGameCenter()
    {
        channelClient.JumpGameCenter();
    }
    /// <summary>  
    /// 初始化SDK  
    /// </summary>  
    private void InitEvneTix()
    {
        // Handlers are attached after InitStoreClient, so an event raised inside that call would
        // not reach them.
        channelClient = new ChannelClient();
        channelClient.InitStoreClient();
        channelClient.OnInitializeFailed += (sender, args) =>
        {
            GarletraUtils.Log($"初始化支付SDK失败：{args.Message}");
        };
        // The SDK's message is used as the product ID and passed to ProcessResult.
        channelClient.OnPurchaseSuccess += (sender, args) =>
        {
            GarletraUtils.Log($"购买商品成功：{args.Message}");   
            PaySuccess(args.Message);
        };
        channelClient.OnPurchaseFailed += (sender, args) =>
        {

            GarletraUtils.Log($"购买商品失败：{args.Message}");
        };
        // Resumed purchases found by CheckPay go through the same product handling as fresh ones.
        channelClient.OnResumePurchase += (sender, args) =>
        {
            GarletraUtils.Log($"检查漏单ID：{args.Message}");
            CheckPaySuccess(args.Message);
        };
    }
    public void CheckPay()
    {
        channelClient.CheckPay();
    }
    /// <summary>
    /// 调用SDK支付接口
    /// </summary>
    public void Pay(string productID)
    {
        channelClient.InitiatePurchase(productID);
    }
    /// <summary>
    /// 支付成功回调
    /// </summary>
    /// <param name="productID"></param>
    private void PaySuccess(string productID)
    {
        ProcessResult(productID);
    }
    private void CheckPaySuccess(string productID)
    {
        ProcessResult(productID);
    }
    /// <summary>
    /// 显示退出游戏广告
    /// </summary>
    public void OnExit()
    {
        channelClient.OnExit();
    }
    #region 插屏广告

    /// <summary>
    /// interstitial is assigned in LoadAds from Start, so calls before Start have no ad client to
    /// show.
    /// </summary>
    public void ShowInterstitial()
    { 
        interstitial.ShowChannelAds();
        Debug.Log("播放插屏视频");
    }
    /// <summary>
    /// Overload that sends the full product details instead of only the ID.
    /// </summary>
    public void Pay(string productID, string name, string description, string price)
    {
        // 发起购买逻辑
        channelClient.InitiatePurchase(new ProductInfo(productID, name, description, price));
    }
    /// <summary>
    /// 加载广告
    /// </summary>
    private IEnumerator LoadAds()
    {
        // yield break comes right after these requests, so all four ad clients are built in the
        // coroutine's first step.
        RequestLevelWinInterstital();
        RequestFullVideo();
        RequestFreeCoinRewardVideo();
        RequestBanner();
        yield break;
    }
    /// <summary>
    /// 是否拥有视频播放
    /// </summary>
    public bool IsLoadReviveRewardVideo()
    {
        // Starts a load if none is ready, then reports the loaded state right after that request.
        if (!rewardVideo.IsLoaded())
            rewardVideo.LoadChannelAds();

        return rewardVideo.IsLoaded();
    }
    /// <summary>
    /// 调用toast
    /// </summary>
    public void ShowTips(string msg)
    {
        channelClient.ShowTips(msg);
    }
    public void ShowMsg(string msg)
    {
        channelClient.ShowMsg(msg);
    }
    private void RequestBanner()
    {
        // Node "1" is the banner slot; the other ad types use "2" to "4".
        var nodeIndex = "1";

        PostEvent("插播广告", "请求");
        TrackEvent("Banner", "request");
        banner = new ChannelAdsClient();
        banner.OnAdLoaded += (sender, args) =>
        {
            GarletraUtils.Log($"加载广告成功:{nodeIndex}");
            PostEvent("插播广告", "拉取成功");
            TrackEvent("Banner", "load_success");
        };
        banner.OnAdFailedToLoad += (sender, args) =>
        {
            GarletraUtils.Log($"加载节点广告失败:{nodeIndex} error:{args.Message}");

            PostEvent("插播广告", "拉取失败");
            TrackEvent("Banner", "load_fail");
            // Invoke calls RequestBanner by name, which replaces banner with a new client and new
            // handlers; a failed load is retried after 60 s.
            this.Invoke("RequestBanner", 60);

        };
        banner.OnAdOpening += (sender, args) =>
        {
            GarletraUtils.Log($"显示节点广告:{nodeIndex}");
            PostEvent("插播广告", "展示");
            TrackEvent("Banner", "open");
        };
        banner.OnAdClosed += (sender, args) =>
        {
            GarletraUtils.Log($"关闭节点广告:{nodeIndex}");
            // A closed banner is reloaded after 60 s, so a fresh ad is ready for the next
            // ShowBanner.
            this.Invoke("RequestBanner", 60);
        };
        banner.CreateChannelAds(nodeIndex);
    }
    private void RequestFullVideo()
    {
        PostEvent("视频广告", "请求");
        TrackEvent("FullVideo", "request");
        var nodeIndex = "4";
        fullVideo = new ChannelAdsClient();
        fullVideo.OnAdLoaded += (sender, args) =>
        {
            GarletraUtils.Log($"加载节点广告成功:{args}");
            PostEvent("视频广告", "拉取成功");
            TrackEvent("FullVideo", "load_success");
        };
        fullVideo.OnAdFailedToLoad += (sender, args) =>
        {
            GarletraUtils.Log($"加载节点广告失败:{args.Message} error:{args.Message}");
            PostEvent("视频广告", "拉取失败");
            TrackEvent("FullVideo", "load_fail");
            // Full video retries or reloads after 3 s, either on failure or on close.
            this.Invoke("RequestFullVideo", 3);
        };
        fullVideo.OnAdOpening += (sender, args) =>
        {
            GarletraUtils.Log($"显示节点广告:{args}");
            PostEvent("视频广告", "展示");
            TrackEvent("FullVideo", "open");
        };
        fullVideo.OnAdClosed += (sender, args) =>
        {
            GarletraUtils.Log($"关闭广告节点:{args}");
            this.Invoke("RequestFullVideo", 3);
        };
        fullVideo.CreateChannelAds(nodeIndex);
    }
    /// <summary>
    /// 请求回合游戏回合插屏广告
    /// </summary>
    private void RequestLevelWinInterstital()
    {
        var nodeIndex = "2";
        PostEvent("插屏广告", "请求");
        TrackEvent("Interstital", "request");
        interstitial = new ChannelAdsClient();
        interstitial.OnAdLoaded += (sender, args) =>
        {
            GarletraUtils.Log($"加载节点广告成功:{nodeIndex}");
            PostEvent("插屏广告", "拉取成功");
            TrackEvent("Interstital", "load_success");
        };
        interstitial.OnAdFailedToLoad += (sender, args) =>
        {
            GarletraUtils.Log($"加载节点广告失败:{nodeIndex} error:{args.Message}");

            PostEvent("插屏广告", "拉取失败");
            TrackEvent("Interstital", "load_fail");
            // Interstitial uses the same 3-second rebuild as full video, on both failure and
            // close.
            this.Invoke("RequestLevelWinInterstital", 3);


        };
        interstitial.OnAdOpening += (sender, args) =>
        {
            GarletraUtils.Log($"显示节点广告:{nodeIndex}");
            PostEvent("插屏广告", "展示");
            TrackEvent("Interstital", "open");
        };
        interstitial.OnAdClosed += (sender, args) =>
        {
            GarletraUtils.Log($"关闭广告节点:{nodeIndex}");
            this.Invoke("RequestLevelWinInterstital", 3);
        };
        interstitial.CreateChannelAds(nodeIndex);
    }
    /// <summary>
    /// 免费领取金币
    /// </summary>
    private void RequestFreeCoinRewardVideo()
    {
        PostEvent("激励视频", "请求");
        TrackEvent("RewardVideo", "request");
        var nodeIndex = "3";
        rewardVideo = new ChannelAdsClient();

        rewardVideo.OnAdLoaded += (sender, args) =>
        {
            GarletraUtils.Log($"加载节点广告成功:{args}");
            PostEvent("激励视频", "拉取成功");
            TrackEvent("RewardVideo", "load_success");
        };
        rewardVideo.OnAdFailedToLoad += (sender, args) =>
        {
            GarletraUtils.Log($"加载节点广告失败:{args.Message}");

            PostEvent("激励视频", "拉取失败");
            TrackEvent("RewardVideo", "load_fail");
            // Schedules a fresh reward client in 3 s, then fails any pending request at once
            // through its fail callback.
            Invoke("RequestFreeCoinRewardVideo", 3);
            RewardVideoCallback(false);
        };
        rewardVideo.OnAdOpening += (sender, args) =>
        {
            GarletraUtils.Log($"显示节点广告:{args}");
            PostEvent("激励视频", "展示");
            TrackEvent("RewardVideo", "open");
        };
        rewardVideo.OnAdClosed += (sender, args) =>
        {
            GarletraUtils.Log($"关闭广告节点:{args}");
            this.Invoke("RequestFreeCoinRewardVideo", 3);
        };
        
        // Only this event reports success; closing without a reward raises no callback here.
        rewardVideo.OnAdRewarded += (sender, args) =>
        {
            GarletraUtils.Log($"给奖励:{args.Message}");
            RewardVideoCallback(true);
        };
        rewardVideo.CreateChannelAds(nodeIndex);
    }
    /// <summary>
    /// Example: isSuccess true but no success callback and a fail callback set, so the else branch
    /// runs the fail callback. With isSuccess false, only the fail callback can run.
    /// </summary>
    private void RewardVideoCallback(bool isSuccess)
    {
        if (isSuccess && rewardVideoWatchSuccessCallback != null)
        {
            //奖励
            rewardVideoWatchSuccessCallback();
        }
        else if (rewardVideoFailLoadCallback != null)
        {
            //失败回调
            rewardVideoFailLoadCallback();
        }
        // Both fields are cleared on every call, whatever the outcome, so a later event cannot
        // fire callbacks left from an earlier request.
        rewardVideoFailLoadCallback = null;
        rewardVideoWatchSuccessCallback = null;
    }

    /**
    * 上报头条session_start的数据
    * 仅限渠道为头条，否则无效
    */
    public void SetToutiaoRegister()
    {
        channelClient.SetToutiaoRegister();
    }

    public void TrackEvent(string event_name, string event_type)
    {
    }
    public void PostEvent(string event_name, string event_type)
    {
    }
    public void WatchFullVideo(int nodeIndex)
    {
        StartCoroutine(DelayShowDoubleInterstitial());
        // The nodeIndex argument is not used; the show always passes "9".
        fullVideo.ShowChannelAds("9");

    }
    /// <summary>
    /// 显示banner
    /// </summary>
    public void ShowBanner()
    {
        banner.ShowChannelAds();
        Debug.Log("播放Banner广告");
    }
    /// <summary>
    /// 关闭banner
    /// </summary>
    public void DestroyBanner()
    {
    }
    /// <summary>
    /// 展示激励视频
    /// </summary>
    public void WatchRewardVideo(Action onSuccess, Action onFail, int nodeIndex)
    {
        // Stored before showing, so the OnAdRewarded or OnAdFailedToLoad handler can find them
        // later through RewardVideoCallback.
        rewardVideoWatchSuccessCallback = onSuccess;
        rewardVideoFailLoadCallback = onFail;
        ShowRewardVideo(nodeIndex);
    }
    public void ShowRewardVideo(int nodeIndex)
    {
        Debug.Log("播放概率广告:" + nodeIndex);
        // Each case 0 to 10 passes its own number as a string; any other value shows nothing and
        // leaves the stored callbacks pending.
        switch (nodeIndex)
        {
            case 0:
                rewardVideo.ShowChannelAds("0");
                break;
            case 1:
                rewardVideo.ShowChannelAds("1");
                break;
            case 2:
                rewardVideo.ShowChannelAds("2");
                break;
            case 3:
                rewardVideo.ShowChannelAds("3");
                break;
            case 4:
                rewardVideo.ShowChannelAds("4");
                break;
            case 5:
                rewardVideo.ShowChannelAds("5");
                break;
            case 6:
                rewardVideo.ShowChannelAds("6");
                break;
            case 7:
                rewardVideo.ShowChannelAds("7");
                break;
            case 8:
                rewardVideo.ShowChannelAds("8");
                break;
            case 9:
                rewardVideo.ShowChannelAds("9");
                break;
            case 10:
                rewardVideo.ShowChannelAds("10");
                break;
        }
    }
    

    private IEnumerator DelayShowDoubleInterstitial()
    {
        yield return new WaitForSeconds(3);
    }

    void Update()
    {
        
        // Either key calls OnExit, which the SDK handles as the exit-game ad.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            //按下Home键退出游戏
            this.OnExit();
        }
        // The three timers run on their own clocks: after 360 s of play, full video has shown
        // three times, the interstitial twice and the reward video not yet.
        ShowfullVideoTime += Time.deltaTime;
        if (ShowfullVideoTime >= 120f)
        {
            ShowfullVideo();
            ShowfullVideoTime = 0;
        }
        ShowinterstitialTime += Time.deltaTime;
        if (ShowinterstitialTime >= 180f)
        {
            ShowInterstitial();
            ShowinterstitialTime = 0;
        }
        ShowrewardVideoTime += Time.deltaTime;
        if (ShowrewardVideoTime >= 300f)
        {
            ShowrewardVideo();
            ShowrewardVideoTime = 0;
        }
        // Only one milestone can fire per frame because of the else-if chain. If runTime first
        // passes 600 with neither flag set, 5 minutes is reported on this frame and 10 minutes on
        // the next.
        runTime += Time.deltaTime;
        if (runTime >= 5*60 && !is5Min)
        {
            is5Min = true;
            PostEvent("玩家活跃", "在线5分钟");
            TrackEvent("Player_Info", "OnLineTime_" + 5);
        } else if (runTime >= 10 * 60 && !is10Min)
        {
            is10Min = true;
            PostEvent("玩家活跃", "在线10分钟");
            TrackEvent("Player_Info", "OnLineTime_" + 10);
        }
        else if (runTime >= 20 * 60 && !is20Min)
        {
            is20Min = true;
            PostEvent("玩家活跃", "在线20分钟");
            TrackEvent("Player_Info", "OnLineTime_" + 20);
        }
        else if (runTime >= 30 * 60 && !is30Min)
        {
            is30Min = true;
            PostEvent("玩家活跃", "在线30分钟");
            TrackEvent("Player_Info", "OnLineTime_" + 30);
        }
        else if (runTime >= 60 * 60 && !is60Min)
        {
            is60Min = true;
            PostEvent("玩家活跃", "在线60分钟");
            TrackEvent("Player_Info", "OnLineTime_" + 60);
        }
    }
    #endregion
    #region 处理购买回调的商品信息
    /// <summary>
    /// 根据购买的商品类型处理不同的逻辑
    /// </summary>
    /// <param name="productID"></param>
    private void ProcessResult(string productID)
    {
        // Unknown product IDs return null and are ignored, so nothing is granted and no error is
        // raised.
        IAPProduct product = Singleton<IAPManager>.Instance.GetProduct(productID);
        if (product != null)
        {
            product.OnProductPurchase();
            // The product's own purchase step runs first, then IAPManager's OnPurchase listeners
            // receive it.
            Singleton<IAPManager>.Instance.OnPurchase.Invoke(product);
        }
    }
    #endregion
    /// <summary>
    /// 检查版本更新
    /// </summary>
    public void CheckVersionUpdate()
    {
        channelClient.CheckVersionUpdate();
    }
    public int GetGGint()
    {
        return channelClient.GetGGint();
    }
    public int GetVolumn()
    {
        return channelClient.GetCurrentVolumn();
    }
    public void SetVolumn(string volumn)
    {
        channelClient.SetVolumn(volumn);
    }
    public void MoreGame()
    {
        channelClient.MoreGame();
    }
    /// <summary>
    /// 查看隐私政策
    /// </summary>
    public void showPrivacy()
    {
        channelClient.showPrivacy();
    }
    /// <summary>
    /// 查看联系我们
    /// </summary>
    public void showFeedback()
    {
        channelClient.showFeedback();
    }
     /// <summary>
     /// 播放激励视频
     /// </summary>
    public void ShowrewardVideo()
    {
        // Unlike WatchRewardVideo, this shows without a node argument and sets no callbacks, so a
        // reward from this show finds nothing to run.
        rewardVideo.ShowChannelAds();
        Debug.Log("播放激励视频");
    }
    /// <summary>
    /// 播放全屏视频
    /// </summary>
    public void ShowfullVideo()
    {
        fullVideo.ShowChannelAds();
        Debug.Log("播放信息流广告");
        
    }
    }
