/*
 * Bridges Unity to a Java-side channel object: each outgoing method calls channelClient with a
 * fixed Java method name and returns its result, covering purchases, store products, analytics, ad
 * and reward settings, cross-promotion lists, volume and prompts. As an AndroidJavaProxy, the
 * class also receives calls from Java through the lowercase on... methods, which wrap a string or
 * amount in PurchaseResultEventArgs and raise the matching C# event. Java resolves the calls by
 * name and argument types at runtime, so names, spelling and argument order must match the Java
 * side exactly. Proxy callbacks run on the calling Java thread, not necessarily Unity's main
 * thread.
 */
using UnityEngine;
using EvneTix.Channel;
using System;
using EvneTix.ChannelSDK.Common;

namespace EvneTix.ChannelSDK.Common
{
    /// <summary>
    /// 支付
    /// </summary>
    public partial class ChannelClient : AndroidJavaProxy
    {
        private AndroidJavaObject channelClient;

        public ChannelClient() : base(GarletraUtils.ChannelListenerName)
        {
            AndroidJavaObject activity = new AndroidJavaClass(GarletraUtils.UnityActivityClassName).GetStatic<AndroidJavaObject>("currentActivity");
            channelClient = new AndroidJavaObject(GarletraUtils.ChannelClassName, activity, this);
        }

        /// <summary>
        /// 支付初始化失败回调
        /// </summary>
        public event EventHandler<PurchaseResultEventArgs> OnInitializeFailed;

        /// <summary>
        /// 支付失败回调
        /// </summary>
        public event EventHandler<PurchaseResultEventArgs> OnPurchaseFailed;

        /// <summary>
        /// 支付成功回调
        /// </summary>
        public event EventHandler<PurchaseResultEventArgs> OnPurchaseSuccess;

        /// <summary>
        /// 检查补单回调
        /// </summary>
        public event EventHandler<PurchaseResultEventArgs> OnResumePurchase;

        /// <summary>
        /// 提现回调
        /// </summary>
        public event EventHandler<PurchaseResultEventArgs> OnTixianSuccess;

        /// <summary>
        /// 退出
        /// </summary>
        public void OnExit()
        {
            // Despite its name, this is an outgoing call to Java "OnExit", not a callback. The
            // incoming callbacks are the lowercase on... methods below.
            channelClient.Call("OnExit");
            
        }

        /// <summary>
        /// 是否是debugmode
        /// </summary>
        /// <returns></returns>
        public bool IsDebugMode()
        {
            // Java's boolean is returned as a C# bool. If the Java method throws, Unity raises an
            // AndroidJavaException here.
            return channelClient.Call<bool>("IsDebugMode");
        }

        /// <summary>
        /// toast文字提示内容
        /// </summary>
        /// <param name="msg"></param>
        public void ShowTips(string msg)
        {
            channelClient.Call("ShowTips",msg);
        }

        /// <summary>
        /// 更新检查
        /// </summary>
        public void CheckVersionUpdate()
        {
            // The C# name differs from the Java name "CheckUpdate", so renaming this method must
            // not change the string.
            channelClient.Call("CheckUpdate");
        }

        /// <summary>
        /// 获取复活控制率
        /// </summary>
        /// <returns></returns>
        public int GetReviveControlRate()
        {
            // The raw int is returned unchanged; any range or meaning is decided on the Java side.
            return channelClient.Call<int>("GetReviveControlRate");
        }

        /// <summary>
        /// 获取普通推送广告的时间
        /// </summary>
        /// <returns></returns>
        public int GetServiceTimeWithAd()
        {
            return channelClient.Call<int>("GetServiceTimeWithAd");
        }

        /// <summary>
        /// 是否打开自动失败红包
        /// </summary>
        /// <returns></returns>
        public bool GetFaiHongBaoRate()
        {
            // Like the other Get...Rate methods here, this returns a Java-side yes/no decision as
            // a bool rather than a number.
            return channelClient.Call<bool>("GetFaiHongBaoRate");
        }

        /// <summary>
        /// 是否打开自动胜利红包
        /// </summary>
        /// <returns></returns>
        public bool GetWinHongBaoRate()
        {
            return channelClient.Call<bool>("GetWinHongBaoRate");
        }

        /// <summary>
        /// 是否开启红包自动点击模式
        /// </summary>
        /// <returns></returns>
        public bool GetHongBaoAutoClickRate()
        {
            return channelClient.Call<bool>("GetHongBaoAutoClickRate");
        }

        //是否每次插屏到激励视频替换控制，每次规则变化
        public bool GetFullVideoToRewardVideoRate()
        {
            return channelClient.Call<bool>("GetFullVideoToRewardVideoRate");
        }

        /// <summary>
        /// Android原生吐司提示
        /// </summary>
        /// <param name="msg"></param>
        public void ShowMsg(string msg)
        {
            // Same string argument as ShowTips, but sent to a different Java method, "ShowMsg".
            channelClient.Call("ShowMsg",msg);
        }

        /**Android Sdk Store**/
        /// <summary>
        /// 初始化商品列表
        /// </summary>
        public void InitStoreClient()
        {
            channelClient.Call("InitStoreClient");
        }

        /// <summary>
        /// 构建物品详情
        /// </summary>
        /// <param name="product"></param>
        public void ConstructItem(ProductInfo product)
        {
			// Builds a Java product object from the four ProductInfo strings via
			// ConstructProductInfo, then passes that object rather than the C# instance to
			// ConstructItem. The same conversion is repeated in both InitiatePurchase overloads.
			AndroidJavaObject productInfo = channelClient.Call<AndroidJavaObject>("ConstructProductInfo", product.getProductID(), product.getProductName(), product.getProductDes(), product.getProductPrice());
            channelClient.Call("ConstructItem", productInfo);
        }
        /// <summary>
        /// 构建物品详情
        /// </summary>
        /// <param name="_info"></param>
        public void ConstructItem(ProductInfo[] _info)
        {
            foreach (ProductInfo product in _info) ConstructItem(product);
        }

        /// <summary>
        /// 获取商品详情
        /// </summary>
		/// <param name="_itemID">商品ID</param>
        /// <returns></returns>
        public ProductInfo GetProductInfo(string _itemID)
        {
            // A null Java result, for example for an ID the store does not know, is returned as
            // null rather than an empty ProductInfo.
            AndroidJavaObject product = channelClient.Call<AndroidJavaObject>("GetProductInfo", _itemID);
            if (product == null)
                return null;
            // The C# ProductInfo is built from the four string getters, read in the same order as
            // the constructor arguments used by ConstructProductInfo.
            return new ProductInfo(product.Call<string>("getProductID"), product.Call<string>("getProductName"), product.Call<string>("getProductDes"), product.Call<string>("getProductPrice"));
        }

        /// <summary>
        /// 获取商品详情列表
        /// </summary>
        /// <returns></returns>
        public ProductInfo[] GetProductInfos()
        {
            AndroidJavaObject[] _productInfos = channelClient.Call<AndroidJavaObject[]>("GetProductInfos");
            // A null Java array gives null here, while an empty Java array gives an empty C#
            // array.
            if (_productInfos == null) return null;

            ProductInfo[] products = new ProductInfo[_productInfos.Length];
            for (int i = 0; i < _productInfos.Length; i++)
            {
                // Keeps Java's order and length: each index i is filled from the Java object at
                // the same index through its four getters.
                products[i] = new ProductInfo(_productInfos[i].Call<string>("getProductID"), _productInfos[i].Call<string>("getProductName"), _productInfos[i].Call<string>("getProductDes"), _productInfos[i].Call<string>("getProductPrice"));
            }
            return products;
        }

        /// <summary>
        /// 发起支付
        /// </summary>
        /// <param name="ID">商品ID</param>
        public void InitiatePurchase(string ID)
        {
            // Three purchase paths exist: by ID string, by product object, and by product object
            // through InitiatePurchaseDialog. Each one sends a different Java argument.
            channelClient.Call("InitiatePurchase", ID);
        }

        /// <summary>
        /// 发起支付
        /// </summary>
        /// <param name="product"></param>
        public void InitiatePurchase(ProductInfo product)
        {
			AndroidJavaObject productInfo = channelClient.Call<AndroidJavaObject>("ConstructProductInfo", product.getProductID(), product.getProductName(), product.getProductDes(), product.getProductPrice());
            channelClient.Call("InitiatePurchase", productInfo);
        }

        /// <summary>
        /// 发起支付
        /// </summary>
        /// <param name="product"></param>
        public void InitiatePurchaseDialog(ProductInfo product)
        {
			AndroidJavaObject productInfo=channelClient.Call<AndroidJavaObject>("ConstructProductInfo",product.getProductID(),product.getProductName(),product.getProductDes(),product.getProductPrice());
            channelClient.Call("InitiatePurchaseDialog", productInfo);
        }

        public void onInitializeFailed(string error)
        {
            // Logs before raising the event, so the log appears even when no handler is attached.
            GarletraUtils.Log("onInitializeFailed");

            if (OnInitializeFailed != null)
            {
                PurchaseResultEventArgs e = new PurchaseResultEventArgs();
                e.Message = error;
                // The Java error text travels in Message; Amount is left unset for this event.
                OnInitializeFailed(this, e);
            }
               
        }

        /// <summary>
        /// 调用此回调后可以发放物品
        /// </summary>
        public void onPurchaseSuccess(string error)
        {
            if (OnPurchaseSuccess != null)
            {
                PurchaseResultEventArgs e = new PurchaseResultEventArgs();
                // Despite the parameter name, this is the success payload from Java and is passed
                // through unchanged as Message.
                e.Message = error;
                OnPurchaseSuccess(this, e);
            }
        
			// Logs after raising the event, so a handler that throws skips this log line.
			GarletraUtils.Log("onPurchaseSuccess" );
        }

        public void onPurchaseFailed(string error)
        {
            GarletraUtils.Log("onPurchaseFailed" );

            if (OnPurchaseFailed != null)
            {
                PurchaseResultEventArgs e = new PurchaseResultEventArgs();
                e.Message = error;
                OnPurchaseFailed(this, e);
            }
            
        }

        public void onResumePurchase(string ProductId)
        {
            GarletraUtils.Log("onResumePurchase" );

            if (OnResumePurchase != null)
            {
                PurchaseResultEventArgs e = new PurchaseResultEventArgs();
                // The product ID to resume is carried in Message, not in a dedicated field, so
                // handlers must read it from there.
                e.Message = ProductId;
                OnResumePurchase(this, e);
            }
        }

        public void onTixianSuccess(float amount)
        {
            if (OnTixianSuccess != null)
            {
                PurchaseResultEventArgs e = new PurchaseResultEventArgs();
                // Only Amount is set for this event; Message keeps its default value.
                e.Amount = amount;
                OnTixianSuccess(this, e);
            }
        
            GarletraUtils.Log("onTixianSuccess" );
        }

        /** 调用各种channel的方法  **/
        public T Call<T>(string _methodName)
        {
            // The zero-argument overload passes an empty array so that one path handles every
            // generic call.
            return this.Call<T>(_methodName, new object[0]);
        }

        /// <summary>
        /// 复杂类型的调用
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_methodName"></param>
        /// <param name="_content"></param>
        /// <returns></returns>
        public T Call<T>(string _methodName, object[] _content)
        {
            // Each element of _content becomes one Java argument, so a Java method taking two
            // strings needs a two-element array.
            return channelClient.Call<T>(_methodName, _content);
        }

        public void Call(string _methodName)
        {
            Call(_methodName, new object[0]);
        }

        public void Call(string _methodName, object[] _content)
        {
            channelClient.Call(_methodName, _content);
        }

        /// <summary>
        /// 检测订单
        /// </summary>
        public void CheckPay()
        {
            // The Java method name is lowercase "checkPay", unlike most names in this class.
            channelClient.Call("checkPay");
        }

        /// <summary>
        /// 跳转手机助手
        /// </summary>
        public void JumpGameCenter()
        {
            channelClient.Call("JumpGameCenter");
        }

        /// <summary>
        /// track event
        /// </summary>
        /// <param name="event_name"></param>
        /// <param name="event_type"></param>
        public void TrackEvent(string event_name, string event_type)
        {
            // All Track... methods take the same two strings and differ only in the Java method
            // they call. An event is recorded only by the methods that are actually called.
            channelClient.Call("trackEvent",event_name,event_type);
        }

        public void SetToutiaoRegister()
        {
            // Sends a fixed register string; no caller input reaches Java here.
            channelClient.Call("SetRegister","Creator_Role_Register");
        }

        public void TrackEventUMeng(string event_name, string event_type)
        {
            channelClient.Call("trackEventUMeng", event_name, event_type);
        }

        /// <summary>
        /// track reyun
        /// </summary>
        /// <param name="event_name">Event name.</param>
        /// <param name="event_type">Event type.</param>
        public void TrackEventReyun(string event_name,string event_type)
        {
            channelClient.Call("trackEventReYun",event_name,event_type);
        }

        /// <summary>
        /// track garletra
        /// </summary>
        /// <param name="event_name">Event name.</param>
        /// <param name="event_type">Event type.</param>
        public void TrackEventGarletra(string event_name, string event_type)
        {
            channelClient.Call("trackEventGarletra", event_name, event_type);
        }

        public void TrackEventTouTiao(string event_name, string event_type)
        {
            channelClient.Call("trackEventTouTiao", event_name, event_type);
        }

        /// <summary>
        /// 获取朋友转1元红包限制参数1
        /// </summary>
        /// <returns></returns>
        public int Get1YuanLimit()
        {
            // Both limit getters return Java's raw int. How the limits are applied is decided by
            // whoever reads them.
            return channelClient.Call<int>("Get1YuanLimit");
        }

        /// <summary>
        /// 获取朋友转5元红包限制参数2
        /// </summary>
        /// <returns></returns>
        public int Get5YuanLimit()
        {
            return channelClient.Call<int>("Get5YuanLimit");
        }

        /// <summary>
        /// 获取红包限制
        /// </summary>
        /// <returns></returns>
        public float GetHonbaoMoneyLimit()
        {
            // Unlike the two int limits above, this value is read as a Java float.
            return channelClient.Call<float>("GetHonbaoMoneyLimit");
        }

        /// <summary>
        /// 获取广告获得朋友转方式
        /// </summary>
        /// <returns></returns>
        public bool GetFriendGameListShowRate()
        {
            return channelClient.Call<bool>("GetFriendGameListShowRate");
        }

        /// <summary>
        /// 发送一定数量的微信红包
        /// </summary>
        /// <param name="amount">红包金额，整数，以分为单位，比如1元传入100</param>
        public void PostWxRedPack(int amount)
        {
            // The int is sent as a Java int without conversion, so the caller must already pass
            // the unit Java expects.
            channelClient.Call("postWxRedPack", amount);
        }

        /// <summary>
        /// 展示好友游戏列表
        /// </summary>
        public void ShowFriendGameList()
        {
            channelClient.Call("showFriendGameList");
        }

        /// <summary>
        /// 关闭好友游戏列表
        /// </summary>
        public void HideFriendGameList()
        {
            channelClient.Call("hideFriendGameList");
            
        }

        /// <summary>
        /// 展示游戏列表
        /// </summary>
        public void ShowMoreGameVerticalList()
        {
            channelClient.Call("showMoreGameVList");
        }

        /// <summary>
        /// 关闭游戏列表
        /// </summary>
        public void HideMoreGameVerticalList()
        {
            channelClient.Call("hideMoreGameVList");
        }

        /// <summary>
        /// 展示游戏列表
        /// </summary>
        public void ShowMoreGameHorizontalList(int position)
        {
            // position is forwarded as-is; its valid values are defined on the Java side.
            channelClient.Call("showMoreGameHList",position);
        }

        /// <summary>
        /// 关闭游戏列表
        /// </summary>
        public void HideMoreGameHorizontalList()
        {
            channelClient.Call("hideMoreGameHList");
        }

        public void ShowHorizontalCecycleList(int position)
        {
            // The Java name "showHorizontalCecycleList" must be kept with this exact spelling for
            // the call to resolve.
            channelClient.Call("showHorizontalCecycleList",position);
        }

        public void HideHorizontalCecycleList()
        {
            channelClient.Call("hideHorizontalCecycleList");
        }

        public void MoreGame()
        {
            channelClient.Call("MoreGame");
        }

        public int  GetGGint()
        {
           // Returns Java's "getGGint" int unchanged, without interpretation.
           return channelClient.Call<int>("getGGint");
        }

        public int GetCurrentVolumn()
        {
           // The volume is read as an int, but SetVolumn below sends a string.
           return channelClient.Call<int>("GetCurrentVolumn");
            
        }
        
        //gm指令设置游戏音量
        public void SetVolumn(string volumn)
        {
            // The value is passed as a string, so Java receives text rather than a number.
            channelClient.Call("setVolumn", volumn);
        }

        public void showPrivacy()
        {
            // The lowercase C# names match the Java names exactly.
            channelClient.Call("showPrivacy");
        }

        public void showFeedback()
        {
            channelClient.Call("showFeedback");
        }
    }
}
