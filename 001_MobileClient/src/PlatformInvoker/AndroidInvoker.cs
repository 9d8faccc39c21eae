/*
 * Thin static bridge from C# to the Android channel plugin. Each method writes a log line through
 * PublicHolder.Instance.GlobalData.Logger, then invokes a Java method by its string name on
 * PublishChannelHandler.Singleton.AnrdoidPlguinInstance. Arguments pass through unchanged, and the
 * getters return the plugin's result as it comes back. Nothing here keeps state or checks
 * arguments, and every method dereferences the plugin instance directly, so that instance must be
 * ready before any call.
 */
using System;
using System.Security.Permissions;
using UnityEngine;

namespace PlatformInvoker {
    /// <summary>
    /// Derives from UnityEngine.Object yet declares only static members, so callers use it without
    /// ever creating an instance.
    /// </summary>
    internal class AndroidInvoker : UnityEngine.Object {

        /// <summary>
        /// 登陆接口
        /// </summary>
		public static void ntLogin() {
			PublicHolder.Instance.GlobalData.Logger (string.Format ("ntLogin"));
            // The Java method is looked up by name and argument types only at run time, so a typo
            // or a renamed Java method fails when this line runs, not at compile time; the same
            // holds for every call in this class.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoLogin");
        }

        /// <summary>
        /// 注册渠道商品的兑换列表
        /// </summary>
        /// <param name="pId">商品id</param>
        /// <param name="pName">商品名</param>
        /// <param name="pPrice">商品价格</param>
        /// <param name="eRatio">兑换比例</param>
        public static void regProduct(string pId,string pName,float pPrice,int eRatio)
        {
            PublicHolder.Instance.GlobalData.Logger (string.Format ("regProduct: id: {0}, name: {1}, price: {2}, ratio: {3}", pId, pName, pPrice, eRatio));
            // pPrice goes over as a Java float and eRatio as a Java int, so the Java RegistProduct
            // must declare exactly those parameter types or the lookup fails at run time.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call ("RegistProduct", pId, pName, pPrice, eRatio);
        }

        /// <summary>
        /// 注册渠道商品的兑换列表
        /// </summary>
        /// <param name="pId">商品id</param>
        /// <param name="pName">商品名</param>
        /// <param name="pPrice">商品价格</param>
        /// <param name="eRatio">兑换比例</param>
        public static void regProduct(string pId,string pName,float pPrice,int eRatio,string mm_10086_pid,string play_telecom_pid,string wo_app_pid)
        {
            PublicHolder.Instance.GlobalData.Logger (string.Format ("regProduct: id: {0}, name: {1}, price: {2}, ratio: {3},"
                +" mm_10086: {4}, play_telecom: {5}, wo_app: {6}", pId, pName, pPrice, eRatio, mm_10086_pid, play_telecom_pid,wo_app_pid));
            // Same Java method name as the four-argument overload, but the three extra strings
            // make a seven-argument signature, so the plugin needs a matching RegistProduct
            // overload for this call to resolve.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call ("RegistProduct", pId, pName, pPrice, eRatio,mm_10086_pid,play_telecom_pid,wo_app_pid);
        }

        /// <summary>
        /// 购买接口
        /// </summary>
        /// <param name="pid">商品id</param>
        /// <param name="orderId">服务器订单号</param>
        /// <param name="orderEtc">订单额外信息，如果不是官方客户端，可以留空，统一传非null值</param>
        public static void ntCheckOrder(string pid, string orderId, string orderEtc)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format ("ntCheckOrder: pid: {0}, orderId: {1}, orderEtc: {2}", pid, orderId, orderEtc));
            // Sends three strings to DoCheckOrder, the same Java signature ntCheckOrderNoUniSdk
            // uses. The plugin therefore gets pid, orderId and orderEtc in the positions where
            // that method puts serialID, payUrl and accToken, and cannot tell the two calls apart
            // by signature.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoCheckOrder", pid, orderId, orderEtc);
        }
        /// <summary>
        /// 购买接口(非uniSDK支付方式)
        /// </summary>
        /// <param name="serialID">sdk唯一标识，回调时传给控制器</param>
        /// <param name="payUrl">向sdk请求的支付URL</param>
        /// <param name="accToken">token</param>
        public static void ntCheckOrderNoUniSdk(string serialID, string payUrl, string accToken)
        {
            // accToken is left out of the log line and is only handed to the plugin as the third
            // argument.
            PublicHolder.Instance.GlobalData.Logger(string.Format("ntCheckOrder: serialID: {0}, payUrl: {1}", serialID, payUrl));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoCheckOrder", serialID, payUrl, accToken);
        }
        /// <summary>
        /// Four-string variant of DoCheckOrder that adds an order description. ntCheckOrderNetEase
        /// sends the same four-string signature, so the plugin sees both identically, and the C#
        /// choice only decides what each position holds.
        /// </summary>
        public static void ntCheckOrderVivo(string pid, string orderId, string orderEtc, string orderDesc)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("ntCheckOrderVivo: pid: {0}, orderId: {1}, orderEtc: {2}, orderDesc: {3}", pid, orderId, orderEtc, orderDesc));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoCheckOrder", pid, orderId, orderEtc, orderDesc);
        }
        /// <summary>
        /// Five-string overload of ntCheckOrder that carries a serial id and a trade URL in
        /// addition to the usual order fields.
        /// </summary>
        public static void ntCheckOrder(string serialId, string tradeUrl, string pid, string orderId, string orderEtc)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("ntCheckOrder: pid: {0}, orderId: {1}, orderEtc: {2}, serialId: {3}, tradeUrl: {4}", pid, orderId, orderEtc, serialId, tradeUrl));
            // The plugin receives serialId and tradeUrl first, then pid, orderId and orderEtc,
            // which differs from the order the log line prints them in; the Java side reads them
            // by position, so this order must stay as sent.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoCheckOrder", serialId, tradeUrl, pid, orderId, orderEtc);
        }

        /// <summary>
        /// 开启debug模式，打印额外log
        /// </summary>
        /// <param name="v">true打开false关闭</param>
        public static void setDebugMode(bool v)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("setDebugMode: {0}", v));
            // v is passed as a Java boolean.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetDebugMode", v);
        }

        /// <summary>
        /// 登出接口
        /// </summary>
		public static void ntLogout()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("ntLogout"));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoLogout");
        }

        /// <summary>
        /// 退出客户端
        /// </summary>
        public static void exit()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("exit"));
            // Only asks the plugin to exit; this method itself does not quit. Application.Quit is
            // called by SdkU3dCallbackMessage.OnExitView, which runs when the plugin reports an
            // OnExitView message.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoExit");
        }

        /// <summary>
        /// 打开渠道中心
        /// </summary>
        public static void ntOpenManager()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("ntOpenManager"));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoOpenManager");

        }

        /// <summary>
        /// 打开暂停窗口
        /// </summary>
        public static void ntOpenPauseView()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("ntOpenPauseView"));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoOpenPauseView");
        }

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="prop">属性名</param>
        public static string getPropStr(string prop)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("GetPropStr: prop: {0}", prop));
			// Returns the plugin's string for prop as is; no fallback is applied on this side.
			return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetPropStr", prop);
        }

        /// <summary>
        /// 隐藏浮动按钮
        /// </summary>
        public static void HideFloatBtn()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("HideFloatBtn"));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("HideFloatBtn");
        }

        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="prop">属性名</param>
        /// <param name="val">属性值</param>
        public static void setPropStr(string prop, string val)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("setPropStr: prop: {0}, value: {1}", prop, val));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetPropStr", prop, val);
        }

        /// <summary>
        /// 设置回调函数所在的类的名字
        /// </summary>
        /// <param name="module">类名</param>
        public static void setCallbackModule(string module)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("setCallbackModule: module: {0}", module));
            // Only forwards the name; nothing here checks that a receiver with that name exists.
            // SdkU3dCallbackMessage.OnSdkMsgCallback is the shown entry point for messages coming
            // back from the plugin.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetCallbackModule", module);
        }

        /// <summary>
        /// 获取属性
        /// </summary>
        /// <param name="prop">属性名</param>
        /// <param name="defaultVal">默认值</param>
        public static int getPropInt(string prop, int defaultVal)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("getPropInt: prop: {0}, defaultVal: {1}", prop, defaultVal));
            // defaultVal is handed to the plugin rather than applied here, so the C# side never
            // substitutes it itself; the returned int is whatever the Java GetPropInt gives back.
            return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<int>("GetPropInt", prop, defaultVal);
        }
        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="prop">属性名</param>
        /// <param name="val">属性值</param>
        public static void setPropInt(string prop, int val)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("setPropInt: prop: {0}, value: {1}", prop, val));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetPropInt", prop, val);
        }

        /// <summary>
        /// 重置SDK属性
        /// </summary>
        public static void resetCommonProp()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("resetCommonProp"));
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("ResetCommonProp");
        }

        /// <summary>
        /// 是否已经登陆
        /// </summary>
        public static bool hasLogin()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("hasLogin"));
            // Returns the Java boolean directly. Nothing is cached, so each call crosses into the
            // plugin again.
            return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<bool>("HasLogin");
        }

        /// <summary>
        /// 获取渠道名
        /// </summary>
        public static string getChannel()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("getChannel"));
			return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetChannel");
        }

        /// <summary>
        /// 获取平台
        /// </summary>
        public static string getPlatform()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("getPlatform"));
			return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetPlatform");
        }

        /// <summary>
        /// 上传角色信息
        /// </summary>
        /// <param name="roleId">角色id</param>
        /// <param name="roleName">角色昵称</param>
        /// <param name="roleLv">角色等级</param>
        /// <param name="zoneId">区服id</param>
        /// <param name="zoneName">区服名</param>
        public static void SetUserInfo(string roleId, string roleName, string roleLv, string zoneId, string zoneName)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("SetUserInfo: roleId: {0}, roleName: {1}, roleLv: {2}, zoneId: {3}, zoneName: {4}", roleId, roleName, roleLv, zoneId, zoneName));
			// All five values, including roleLv, go over as strings, so callers must convert a
			// numeric level to text before calling.
			PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("SetUserInfo", roleId, roleName, roleLv, zoneId, zoneName);
        }

        /// <summary>
        /// 检测支付功能是否支持
        /// </summary>
        public static bool IsSDKSupport()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("IsSDKSupport"));
            // The Java method returns an int flag, and only exactly 1 maps to true, so 0, -1 or
            // any other value reads as unsupported.
            return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<int>("IsYxAppInstalledEx") == 1;
        }

        /// <summary>
        /// 登录
        /// </summary>
        public static void Login()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("Login"));
            // Calls the Java method named Login, which is separate from the DoLogin method ntLogin
            // calls.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("Login");
        }

        /// <summary>
        /// 获取游戏版本名
        /// </summary>
        public static string getAppVersionName()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("getAppVersionName"));
			return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetAppVersionName");
        }

        /// <summary>
        /// 获取MAC地址
        /// </summary>
        public static string getDeviceMacAddress()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("getDeviceMacAddress"));
			return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetDeviceMacAddress");
        }

        /// <summary>
        /// 获取IMEI
        /// </summary>
        public static string getDeviceIMEI()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("getDeviceIMEI"));
			return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetDeviceIMEI");
        }

        /// <summary>
        /// 获取IMSI
        /// </summary>
        public static string getIMsiType()
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("getIMsiType"));
            // Calls the Java GetSMSOperatorTypeByImsi and returns its string unchanged.
            return PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call<string>("GetSMSOperatorTypeByImsi");
        }

        /// <summary>
        /// 发送SDK的GameLoginSuccess接口
        /// </summary>
        /// <param name="externalChannel">externalChannel</param>
        /// <param name="uid">uid</param>
        /// <param name="username">username</param>
        public static void ntGameLoginSuccess(string externalChannel, string uid, string username)
        {
            // Unlike every other method in this class, this one writes no log line before the
            // call.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoGameLoginSuccess", externalChannel, uid, username);
        }

        /// <summary>
        /// 购买接口
        /// NetEase UniSDK 产品支付透传字段,  与 UniSDK 定义的 CP 字段的区别在于：CP 字段在支付平台侧保存后，不可修改，一直传给游戏服务器；而扩展数据支持 CP 修改 ( UniSDK SDK 上报对 应的 CP 扩展字段，支付平台侧更新覆盖)
        /// </summary>
        /// <param name="pid">商品ID</param>
        /// <param name="orderId">CP 侧生成的该笔订单的唯一订单号</param>
        /// <param name="orderEtc">订单额外信息，如果不是官方客户端，可以留空，统一传非 null 值{扩展字段不大于256 字符}</param>
        /// <param name="orderChannel">CP侧，透明传递给payserver方，payserver方根据具体情况处理（预留字段，CP可以大写8位字母渠道号，SDK暂时不使用，SDK渠道已经统一, 会导致自己补单失败）</param>
        public static void ntCheckOrderNetEase(string pid, string orderId, string orderEtc, string orderChannel)
        {
            PublicHolder.Instance.GlobalData.Logger(string.Format("ntCheckOrderNetEase: pid: {0}, orderId: {1}, orderEtc: {2}, orderChannel: {3}", pid, orderId, orderEtc, orderChannel));
            // Sends four strings to DoCheckOrder, the same signature ntCheckOrderVivo uses;
            // orderChannel is passed through untouched in the fourth position.
            PublishChannelHandler.Singleton.AnrdoidPlguinInstance.Call("DoCheckOrder", pid, orderId, orderEtc, orderChannel);
        }
    }
}
