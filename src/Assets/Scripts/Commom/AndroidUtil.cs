/*
 * Bridges the game to the Android-side Java class JniUtil, whose static util object receives ad,
 * rating, banner and remote-config calls. Each bridge call is made only when running on Android,
 * so elsewhere the methods just log, return defaults or report failure. One persistent instance,
 * kept by Awake, can schedule a banner and show the in-game rating dialog. Rewarded video works in
 * two steps: callPay stores the caller's WatchingVedio in a static field, and ReceiverResult later
 * answers it once and clears it. Remote config reads through getIntValue, getBoolValue and
 * getStringValue fall back to the caller's defaults.
 */
using Assets.Scripts.Commom;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Commom
{
    public class AndroidUtil : MonoBehaviour
    {
        /// <summary>
        /// While true, Awake schedules no banner. In this class it is read only in Awake, so it
        /// must be false before the first instance wakes for the banner to appear.
        /// </summary>
        public static bool _isAudit = true;
  
        public delegate void OnInterfaceEven(AdType type);

        /// <summary>
        /// Raised with Active_showRate when the player presses Yes on a rating dialog. The
        /// null-conditional call means no subscriber is required.
        /// </summary>
        public event OnInterfaceEven _eventInterface;

        // 暂停
        static int STATE_PAUSE = 10;
        // 返回
        static int STATE_RESUME = 20;
        // 结束
        static int STATE_FINISH = 30;

        /// <summary>
        /// Action codes passed to callAndroid or callPay. The number is sent unchanged, and its
        /// meaning is decided on the Android side.
        /// </summary>
        public static int ACTION_SHARE = 1100;
        public static int ACTION_SHARE_SUCCESS = 1101;
        public static int ACTION_SHARE_FAIL = 1102;

        public static int ACTION_FEEDBACK = 1110;

        public static int ACTION_RATE = 1201;
        public static int ACTION_RATE_SYS = 1202;

        public static int ACTION_EXIT = 1301;
        public static int ACTION_EXIT_BACK = 1302;

        // 广告
        public static int ACTION_AD_PAUSE = 2000;
        public static int ACTION_AD_PAUSE_CLOSE = 2106;

        public static int ACTION_AD_RESULT = 2001;

        public static int ACTION_MORE = 2002;

        /// <summary>
        /// This is the only code ReceiverResult accepts as a successful rewarded video, so a
        /// callPay made with any other code can only end in failure.
        /// </summary>
        public static int ACTION_AD_WATCH = 2200;
        //预约成功视频
        public static int ACTION_AD_WATCH_NEW = 1999;

        public static int ACTION_TO_APP = 2003;

        public static int ACTION_TO_APP_RANDOM = 2008;
        public static int ACTION_TO_WECHAT = 2004;

        public static int ACTION_TO_WECHAT_AUTO = 2005;

        public static int ACTION_ATTENTION_WECHAT = 2006;

        public static int ACTION_EXCHANGE_CODE = 2007;

        // 排行榜
        public static int ACTION_RANKS = 3000;
        // 请求登录
        public static int ACTION_RANKS_LOGIN = 3001;
        // 请求提交
        public static int ACTION_RANKS_SUBMIT = 3002;

        // Banner 广告
        public static int ACTION_BANNER_SHOW = 2102;
        public static int ACTION_BANNER_HIDE = 2103;
        /// <summary>
        /// Default ShowRate schedule. With both at 3, the dialog is considered when the request
        /// count, read before its increment, is above 3 and leaves remainder 1 when divided by 3:
        /// counts 4, 7, 10 and so on.
        /// </summary>
        public static int rate_interval = 3;
        public static int rate_index = 3;

        public static string isOpenVideo = "isOpenVideo";

        private void Awake()
        {
            // Keeps a single instance: a copy that wakes while another already exists destroys its
            // own GameObject, and the first one survives scene loads.
            if (FindObjectsOfType(typeof(AndroidUtil)).Length > 1)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                if (!_isAudit)
                {
                    // The banner is requested 4.3 seconds later through Invoke, which finds
                    // ShowBanner on this component by name.
                    Invoke(nameof(ShowBanner), 4.3f);
                }
            }
        }
        private void ShowBanner()
        {
            ShowBannerAd();
        }
        /// <summary>
        /// Sends a bare action code to jniCall. Unlike most bridge methods here it has no try
        /// block, so a failing Java call throws to the caller; ShowBannerAd catches that,
        /// hideBannerAd does not.
        /// </summary>
        public static void callAndroid(int actionCode)
        {
            Debug.Log("事件码 >>> callAndroid actionCode:" + actionCode);
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                jc.GetStatic<AndroidJavaObject>("util").Call("jniCall", new object[] { actionCode });

            }
        }

        /// <summary>
        /// Asks the Android side to show a native ad at the given top offset. The screen size is
        /// only logged, and a failed bridge call is logged and swallowed.
        /// </summary>
        public static void showNativeView(float top)
        {
            Debug.Log("原生广告 >>> showNativeView :" + top);
            Debug.Log(String.Format("Screen.width:{0},Screen.height:{1}", Screen.width, Screen.height));
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                    jc.GetStatic<AndroidJavaObject>("util").Call("showNativeView", new object[] { top });
                    Debug.Log("===showNativeView--succeeded");
                }
                catch
                {
                    Debug.Log("广告调用失败---------showNativeView----------原生广告");
                }
            }
        }

        /// <summary>
        /// Interstitial pause ad. Both arguments are forwarded unchanged, and the defaults ask for
        /// no native content at offset 0.
        /// </summary>
        public static void showPauseAd(bool isSupportNative = false, float top = 0)
        {
            Debug.Log("暂停广告(插屏) >>> showPauseAd:" + isSupportNative + " top:" + top);
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                    jc.GetStatic<AndroidJavaObject>("util").Call("showPauseAd", new object[] { isSupportNative, top });
                    Debug.Log("===showPauseAd--succeeded");
                }
                catch
                {
                    Debug.Log("广告调用失败---------showPauseAd----------暂停广告");
                }
            }
        }
        /// <summary>
        /// Decides whether to open the in-game rating dialog, and on every call advances the
        /// persistent counter rate_reqcount, even when the dialog does not show. Three PlayerPrefs
        /// keys drive it: rate_reqcount counts calls, showRateCount counts qualifying turns, and
        /// isShow retires the dialog once it is nonzero. It returns true only when the dialog was
        /// made visible. comment must have children Mask, Comment/Yes and Comment/No.
        /// </summary>
        public bool ShowRate(Transform comment)
        {
            bool flag = false;
            int showRateCount = PlayerPrefs.GetInt("showRateCount", 0);
            int reqCount = PlayerPrefs.GetInt("rate_reqcount", 0);
            int isshow = PlayerPrefs.GetInt("isShow", 0);
            Debug.Log("广告》》getBoolValue" + AndroidUtil.getBoolValue("isShowRate", true));
            if (AndroidUtil.getBoolValue("isShowRate", true))
            {
                // Remote values override the static fields of the same name, which are the
                // defaults.
                int rate_index = AndroidUtil.getIntValue("rate_index", AndroidUtil.rate_index);
                int rate_interval = AndroidUtil.getIntValue("rate_interval", AndroidUtil.rate_interval);
                // reqCount is the value before this call's increment, so with the defaults the
                // fifth call (count 4) is the first that can show the dialog. The remote values
                // are fetched again on each call.
                if (reqCount > rate_index && reqCount % rate_interval == (rate_interval - 2))
                {
                    Debug.Log("广告页面是否显示：" + isshow);
                    // Once isShow is nonzero the dialog never opens again here, because nothing in
                    // this class resets it.
                    if (isshow == 0)
                    {
                        showRateCount++;
                        PlayerPrefs.SetInt("showRateCount", showRateCount);
                        // The sixth qualifying turn retires the dialog instead of showing it. So
                        // unless Yes is pressed, the dialog appears at most five times.
                        if (showRateCount > 5)
                        {
                            isshow++;
                            PlayerPrefs.SetInt("isShow", isshow);
                            flag = false;
                        }
                        else
                        {
                            flag = true;
                            comment.gameObject.SetActive(true);
                            comment.Find("Mask").gameObject.SetActive(true);
                            // Earlier showings' listeners are removed, so one click runs one
                            // callback.
                            comment.Find("Comment/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                            comment.Find("Comment/No").GetComponent<Button>().onClick.RemoveAllListeners();
                            comment.Find("Comment/Yes").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                Debug.Log("用户给了好评");
                                AndroidUtil.callAndroid(AndroidUtil.ACTION_RATE);
                                _eventInterface?.Invoke(AdType.Active_showRate);
                                comment.gameObject.SetActive(false);
                                comment.Find("Mask").gameObject.SetActive(false);
                                // isshow is the value captured when the dialog opened, so Yes
                                // stores it plus one and retires the dialog. No leaves the key
                                // untouched, so the dialog can return on a later turn.
                                isshow++;
                                PlayerPrefs.SetInt("isShow", isshow);
                            });
                            comment.Find("Comment/No").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                Debug.Log("用户取消了好评广告");
                                comment.gameObject.SetActive(false);
                                comment.Find("Mask").gameObject.SetActive(false);
                            });
                        }
                    }
                    else
                    {
                        flag = false;
                    }
                }
            }
            reqCount++;
            PlayerPrefs.SetInt("rate_reqcount", reqCount);
            Debug.Log("reqCount：" + reqCount);

            return flag;
        }
        /// <summary>
        /// Runs ShowRate first, which counts the request on every platform and may open the rating
        /// dialog. If the dialog opened, the result ad is requested without native content at
        /// offset 0. Otherwise the caller's native flag and offset are passed through.
        /// </summary>
        public void showResultAd(Transform comment, bool isSupportNative, float top)
        {

            bool isShowRate = ShowRate(comment);
            Debug.Log("好评广告 >>> showResultAd:" + isSupportNative + " top:" + top + "  isShowRate:" + isShowRate);
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("util");

                    Debug.Log("广告flag>>>>>>>>>>>>>>" + isShowRate);
                    if (isShowRate)
                    {
                        jo.Call("showResultAd", new object[] { false, 0 });
                        Debug.Log("广告===showResultAd--Succeeded");

                    }
                    else
                    {
                        jo.Call("showResultAd", new object[] { isSupportNative, top });
                        Debug.Log("广告===isSupportNative--Succeeded");
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("好评广告调用失败--showResultAd：" + e);
                }
            }
        }
        /// <summary>
        /// Opens the rating dialog at once, without ShowRate's counters, and its Yes button does
        /// not set isShow. It expects the dialog one level deeper than ShowRate does, under a child
        /// named Comment, with the mask at Comment/Mask. The result ad request then depends only on
        /// isSupportNative.
        /// </summary>
        public void showResultAdDirectly(Transform comment, bool isSupportNative, float top)
        {
            comment.gameObject.SetActive(true);
            comment.Find("Comment/Mask").gameObject.SetActive(true);
            comment.Find("Comment/Comment/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
            comment.Find("Comment/Comment/No").GetComponent<Button>().onClick.RemoveAllListeners();
            comment.Find("Comment/Comment/Yes").GetComponent<Button>().onClick.AddListener(() =>
            {
                Debug.Log("用户给了好评");
                AndroidUtil.callAndroid(AndroidUtil.ACTION_RATE);
                _eventInterface?.Invoke(AdType.Active_showRate);
                comment.gameObject.SetActive(false);
                comment.Find("Comment/Mask").gameObject.SetActive(false);
            });
            comment.Find("Comment/Comment/No").GetComponent<Button>().onClick.AddListener(() =>
            {
                Debug.Log("用户取消了好评广告");
                comment.gameObject.SetActive(false);
                comment.Find("Comment/Mask").gameObject.SetActive(false);
            });

            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("util");
                    if (!isSupportNative)
                    {
                        Debug.Log("调了不支持原生的好评广告");
                        jo.Call("showResultAd", new object[] { false, 0 });
                        Debug.Log("===showResultAd--Succeeded");
                    }
                    else
                    {
                        Debug.Log("调了支持原生好评广告");
                        jo.Call("showResultAd", new object[] { isSupportNative, top });
                    }
                }
                catch (Exception e)
                {
                    Debug.Log("好评广告调用失败--showResultAd：" + e);
                }
            }
        }
        public static void ShowBannerAd()
        {
            try
            {
                Debug.Log("展示Banner >>> showBannerAd");
                // Any exception from callAndroid is caught and logged here, so a failed banner
                // request never reaches the caller.
                callAndroid(AndroidUtil.ACTION_BANNER_SHOW);

            }
            catch
            {
                Debug.Log("广告调用失败---------callPay----------视频广告");
            }

        }
        public static void hideBannerAd()
        {
            // No try block here, so an exception from callAndroid reaches the caller.
            callAndroid(AndroidUtil.ACTION_BANNER_HIDE);
            Debug.Log("===hideBannerAd--");

        }

        public static void closeNativeView()
        {
            Debug.Log("关闭原生广告 >>> closeNativeView");
            // Also has no try block, so a bridge failure propagates to the caller.
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                jc.GetStatic<AndroidJavaObject>("util").Call("closeNativeView");
            }
        }
        //获取广告开关
        public static int getIntValue(string key, int defaultV)
        {
            // Returns the Android side's value for key. Off Android, or when the call throws,
            // defaultV is returned and the exception is dropped without a log.
            try
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                    return jc.GetStatic<AndroidJavaObject>("util").Call<int>("getIntValue", new object[] { key });
                }
            }
            catch (Exception)
            {
            }
            return defaultV;
        }

        /// <summary>
        /// Same fallback rule as getIntValue; a failed call logs and returns the given default.
        /// </summary>
        public static bool getBoolValue(string key, bool defaultV)
        {
            try
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                    return jc.GetStatic<AndroidJavaObject>("util").Call<bool>("getBoolValue", new object[] { key });
                }
            }
            catch (Exception)
            {
                Debug.Log("广告获取Bool失败");
            }
            return defaultV;
        }

        public static string getStringValue(string key, string defaultV)
        {
            // Same fallback as getIntValue: defaultV is returned off Android or on any exception,
            // with nothing logged.
            try
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                    return jc.GetStatic<AndroidJavaObject>("util").Call<string>("getStringValue", new object[] { key });
                }
            }
            catch (Exception)
            {


            }
            return defaultV;
        }

        public static void Vibrate(int s)
        {
            // Calls a Vibrate method on the current Unity activity rather than on JniUtil, passing
            // s unchanged as an int. A failure is logged with its message.
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").
                        GetStatic<AndroidJavaObject>("currentActivity");
                    jo.Call("Vibrate", new object[] { s });
                    Debug.Log("震动成功");
                }
                catch (Exception e)
                {
                    Debug.Log("震动失败 : " + e.Message);
                }
            }
        }

        public static void callPay(int actionCode, WatchingVedio watch)
        {
            // The watcher is stored before the request so the answer can reach it. A second
            // callPay before the answer replaces it, and only the latest watcher is answered. On
            // Android a successful call leaves the answer to a later ReceiverResult; otherwise the
            // failure JSON for this code is delivered at once.
            _mWatchi = watch;
            Debug.Log("视频广告 >>> callAndroid actionCode:" + actionCode);
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    Debug.Log("广告进来-----callPay----------视频广告");
                    AndroidJavaClass jc = new AndroidJavaClass("com.util.JniUtil");
                    jc.GetStatic<AndroidJavaObject>("util").Call("callPay", new object[] { actionCode });
                    Debug.Log("===callPay--Succeeded");
                }
                catch (Exception e)
                {
                    Debug.Log("callPay视频广告调用失败：" + e);
                    // A request that could not be made is answered as a failure.
                    new AndroidUtil().ReceiverResult("{\"code\":" + actionCode + ",\"flag\":0}");
                }
            }
            else
            {
                new AndroidUtil().ReceiverResult("{\"code\":" + actionCode + ",\"flag\":0}");

            }
        }
        /// <summary>
        /// The single pending watcher, shared by callPay and ReceiverResult. It is static so the
        /// freshly created AndroidUtil used for immediate failures sees the same one.
        /// </summary>
        private static WatchingVedio _mWatchi;
        /// <summary>
        /// Only the exact text {"code":2200,"flag":1} counts as success, so any other code, flag,
        /// spacing or field order is a failure. The watcher is cleared even when none was set, so a
        /// duplicate result is only logged.
        /// </summary>
        public void ReceiverResult(string json)
        {
            Debug.Log("===android call data:" + json);
            if (_mWatchi != null)
            {
                if (("{\"code\":2200,\"flag\":1}").Equals(json))
                {
                    _mWatchi._mPlaySuccess();
                }
                else
                {
                    _mWatchi._mPlayFailure();
                }

            }
            _mWatchi = null;
        }

    }
}
