/*
 * Connects the game to a login and payment channel chosen by AndroidSdkType or IOSSdkType. Awake
 * subscribes to server messages and, on Android with U8, sets up the U8 callbacks; Start waits for
 * SplashSceneManager.SplashEnd before logging in. A purchase first asks the game server for an
 * order id, and OnServerMessage passes a successful reply to the U8 interface or, for MiSDK, to
 * SDKBridge.Pay. On iPhone, where only IOSSDKType.None exists, login and purchase return at once,
 * and on other non-Android platforms they do nothing. SDKUserName holds the channel account id,
 * filled by login callbacks including SDKMessageManager for MiSDK.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;
using LitJson;

public class MMSDKBrige : MonoSingleton<MMSDKBrige>
{
    public enum IOSSDKType
    {
        None,
    }

    public enum AndroidSDKType
    {
        None,
        U8 = 10,
        MiSDK = 11,
    }

    public IOSSDKType IOSSdkType = IOSSDKType.None;

    public string SDKUserName = string.Empty;

    /// <summary>
    /// Defaults to U8. With MiSDK, login goes through SDKBridge, and SDKMessageManager and the
    /// SDKBridge statistics calls check this value.
    /// </summary>
    public AndroidSDKType AndroidSdkType = AndroidSDKType.U8;

    #region 初始化和登录过程

    private void Awake()
    {
        InitializeSDK();
    }

    private void Start()
    {
        StartCoroutine(WaitToLogin());
    }

    /// <summary>
    /// Polls once per frame until SplashSceneManager.SplashEnd is true, then logs in once.
    /// </summary>
    private IEnumerator WaitToLogin()
    {
        while (!SplashSceneManager.SplashEnd)
        {
            yield return null;
        }
        SDKLogin();
    }

    public void InitializeSDK()
    {
        // Each call adds another handler, and every handler answers each server message; Awake
        // calls this once.
        ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            switch (IOSSdkType)
            {
                case IOSSDKType.None:
                    return;
            }
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            switch (AndroidSdkType)
            {
                case AndroidSDKType.U8:
                    InitializeU8SDK();
                    break;
            }
        }
    }

    public void SDKLogin()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            switch (IOSSdkType)
            {
                case IOSSDKType.None:
                    return;
            }
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            switch (AndroidSdkType)
            {
                case AndroidSDKType.U8:
                    U8SDKInterface.Instance.Login();
                    break;
                case AndroidSDKType.MiSDK:
                    // IsTryingSDKLogin blocks a second MiSDK login until SDKMessageManager
                    // receives a Login result and clears it; until then, repeat calls only show a
                    // message.
                    if (!SDKMessageManager.SharedInstance.IsTryingSDKLogin)
                    {
                        SDKBridge.Login(string.Empty);
                        SDKMessageManager.SharedInstance.IsTryingSDKLogin = true;
                    }
                    else
                    {
                        MessageHelper.ShowShortMessage("SDK登录中，请稍后");
                    }
                    break;
            }
        }
    }

    public void ShowUserCenter()
    {
    }

    public void SwithUser()
    {
    }

    #endregion

    #region 支付过程

    //生成订单（获取产品编号，名称，描述，价格）
    public void Purchase(string productId, string orderId, string productName, string productDesc, int price)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            switch (IOSSdkType)
            {
                case IOSSDKType.None:
                    return;
            }
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            switch (AndroidSdkType)
            {
                case AndroidSDKType.U8:
                    // Both channels send the same order fields: the price goes in as the integer
                    // money, serverID and serverName are fixed, and extension is a JSON string
                    // holding HeroUUID, nested as text inside the request. The reply arrives in
                    // OnServerMessage under the same event name.
                    JsonData orderRequest = new JsonData();
                    JsonData extraData = new JsonData();
                    orderRequest["userID"] = SDKUserName;
                    orderRequest["productID"] = productId;
                    orderRequest["productName"] = productName;
                    orderRequest["productDesc"] = productDesc;
                    orderRequest["money"] = price;
                    orderRequest["roleID"] = User.Me.CurHero.HeroUUID;
                    orderRequest["roleName"] = User.Me.CurHero.UserHeroName;
                    orderRequest["serverID"] = "1";
                    orderRequest["serverName"] = "世界";
                    extraData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    orderRequest["extension"] = extraData.ToJson();

                    ServerManager.Instance.Send("getOrderID", orderRequest, "getOrderID");

                    Debug.Log("send get orderId request");
                    break;
                case AndroidSDKType.MiSDK:
                    JsonData miNewOrderRequest = new JsonData();
                    JsonData miExraData = new JsonData();
                    miNewOrderRequest["userID"] = SDKUserName;
                    miNewOrderRequest["productID"] = productId;
                    miNewOrderRequest["productName"] = productName;
                    miNewOrderRequest["productDesc"] = productDesc;
                    miNewOrderRequest["money"] = price;
                    miNewOrderRequest["roleID"] = User.Me.CurHero.HeroUUID;
                    miNewOrderRequest["roleName"] = User.Me.CurHero.UserHeroName;
                    miNewOrderRequest["serverID"] = "1";
                    miNewOrderRequest["serverName"] = "世界";
                    miExraData["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    miNewOrderRequest["extension"] = miExraData.ToJson();

                    // Sends the same request under getMiOrderID, whose reply is routed to
                    // HandleMiGetOrderID instead.
                    ServerManager.Instance.Send("getMiOrderID", miNewOrderRequest, "getMiOrderID");
                    break;
            }
        }
    }

    /// <summary>
    /// Inspector button that sends a fixed MiSDK order request for the current hero; a successful
    /// reply also goes through HandleMiGetOrderID.
    /// </summary>
    [com.alriro.lib.core.Button]
    public void TestPurchase()
    {
        JsonData orderRequest = new JsonData();
        JsonData extraData = new JsonData();
        orderRequest["userID"] = "test001";
        orderRequest["productID"] = "dsdsddd";
        orderRequest["productName"] = "钻石包";
        orderRequest["productDesc"] = "钻石礼包";
        orderRequest["money"] = 10000;
        orderRequest["roleID"] = User.Me.CurHero.HeroUUID;
        orderRequest["roleName"] = User.Me.CurHero.UserHeroName;
        orderRequest["serverID"] = "1";
        orderRequest["serverName"] = "世界";
        extraData["HeroUUID"] = User.Me.CurHero.HeroUUID;
        orderRequest["extension"] = extraData.ToJson();

        ServerManager.Instance.Send("getMiOrderID", orderRequest, "getMiOrderID");

        Debug.Log("send get orderId request");
    }

    [com.alriro.lib.core.Button]
    public void TestVerifyAccount()
    {
    }

    private void LoginResult(string result)
    {
        SDKUserName = result;
    }

    /// <summary>
    /// Clears the account, fades the screen and logs out of the game server, then on Android or
    /// iPhone starts login again through SDKLogin.
    /// </summary>
    private void Logout()
    {
        SDKUserName = string.Empty;
        AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);
        GameManager.Instance.SendLogoutRequest();
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            SDKLogin();
        }
    }

    public static void LogoutCharacter()
    {
        GameManager.Instance.SendLogoutRequest();
    }

    private void PurchaseResult(string result)
    {
        SDKPayMentManager.Instance.GetMsgFromSDK(result);
    }

    #endregion

    #region U8专用

    /// <summary>
    /// Assigns rather than adds the callbacks, so calling this again replaces the earlier login and
    /// logout handlers.
    /// </summary>
    public void InitializeU8SDK()
    {
        U8SDKCallback.InitCallback();
        U8SDKInterface.Instance.OnLoginSuc = delegate(U8LoginResult result)
        {
            OnU8SDKLoginSuc(result);
        };

        U8SDKInterface.Instance.OnLogout = delegate()
        {
            OnU8SDKLogout();
        };
    }

    /// <summary>
    /// On failure only a message is shown, and no verification is sent. A switched account first
    /// logs the old one out of the game server. Both success paths store userID and send userID,
    /// sdkUserID and token to the server as verifyAccount, whose reply only shows a message.
    /// </summary>
    private void OnU8SDKLoginSuc(U8LoginResult result)
    {
        if (!result.isSuc)
        {
            MessageHelper.ShowShortMessage("SDK登录失败");
            return;
        }

        if (result.isSwitchAccount)
        {
            GameManager.Instance.SendLogoutRequest();
            SDKUserName = result.userID;
        }
        else
        {
            SDKUserName = result.userID;
            if (U8SDKInterface.Instance.IsSupportAccountCenter())
                U8SDKInterface.Instance.ShowAccountCenter();
        }

        JsonData verifyAccountRequest = new JsonData();
        verifyAccountRequest["userID"] = result.userID;
        verifyAccountRequest["sdkUserID"] = result.sdkUserID;
        verifyAccountRequest["token"] = result.token;

        ServerManager.Instance.Send("verifyAccount", verifyAccountRequest, "verifyAccount");
    }

    private void OnU8SDKLogout()
    {
        SDKUserName = string.Empty;
        GameManager.Instance.SendLogoutRequest();
    }

    #endregion

    #region 客户端和渠道服务器通讯

    /// <summary>
    /// Events are checked one after another, not exclusively, and each reads isSuccess as a
    /// boolean, so every reply under these names must carry that field. A failed order reply shows
    /// a message and starts no payment.
    /// </summary>
    public void OnServerMessage(string eventName, JsonData data)
    {
        if (eventName == "getOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleU8GetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage("获取订单失败");
            }
        }

        if (eventName == "getMiOrderID")
        {
            if ((bool)data["isSuccess"])
            {
                HandleMiGetOrderID(data);
            }
            else
            {
                MessageHelper.ShowShortMessage("获取订单失败");
            }
        }

        if (eventName == "verifyAccount")
        {
            if ((bool)data["isSuccess"])
            {
                MessageHelper.ShowShortMessage("验证账号成功");
            }
            else
            {
                MessageHelper.ShowShortMessage("验证账号失败");
            }
        }

        if (eventName == "queryOrder")
        {
            if ((bool)data["isSuccess"])
            {
            }
        }
    }

    private void HandleU8VerifyAccount(JsonData _data)
    {
        SDKUserName = _data["userID"].ToString();
        if (U8SDKInterface.Instance.IsSupportAccountCenter())
            U8SDKInterface.Instance.ShowAccountCenter();

        MessageHelper.ShowShortMessage("验证账号成功");
    }

    /// <summary>
    /// Builds the U8 payment from the server's order reply, so product, price, server and extension
    /// come back from the server. buyNum 1 and coinNum 300 are fixed, and vip is "v" plus the
    /// privilege, so privilege 3 gives v3.
    /// </summary>
    private void HandleU8GetOrderID(JsonData _data)
    {
        U8PayParams payParams = new U8PayParams();
        payParams.productId = _data["productID"].ToString();
        payParams.productName = _data["productName"].ToString();
        payParams.productDesc = _data["productDesc"].ToString();
        payParams.price = (int)_data["money"];
        payParams.buyNum = 1;
        payParams.coinNum = 300;
        payParams.serverId = _data["serverID"].ToString();
        payParams.serverName = _data["serverName"].ToString();
        payParams.roleId = User.Me.CurHero.HeroUUID;
        payParams.roleName = User.Me.CurHero.UserHeroName;
        payParams.roleLevel = User.Me.CurHero.RoleLevel;
        payParams.vip = "v" + PrivilegeManager.Instance.UserPrivilege;
        payParams.orderID = _data["orderID"].ToString();
        payParams.extension = _data["extension"].ToString();

        U8SDKInterface.Instance.Pay(payParams);
    }

    /// <summary>
    /// Packs the server's order id and extension with the hero's name, level and id into a JSON
    /// string for SDKBridge.Pay. userBalance is a fixed 1000, and price comes from money; the
    /// result is handled by SDKMessageManager under ReturnType Pay.
    /// </summary>
    private void HandleMiGetOrderID(JsonData _data)
    {
        var miPayData = new JsonOrg.JsonObject();
        miPayData.Put("orderId", _data["orderID"].ToString());
        miPayData.Put("cpUserInfo", _data["extension"].ToString());
        miPayData.Put("userBalance", "1000");
        miPayData.Put("vipLevel","v" + PrivilegeManager.Instance.UserPrivilege);
        miPayData.Put("userLevel", User.Me.CurHero.RoleLevel.ToString());
        miPayData.Put("userName", User.Me.CurHero.UserHeroName);
        miPayData.Put("serverName", _data["serverName"].ToString());
        miPayData.Put("userId", User.Me.CurHero.HeroUUID);
        miPayData.Put("price", (int)_data["money"]);
        var jsonParam = miPayData.ToString();//获得JSon信息
        SDKBridge.Pay(jsonParam);
    }
    #endregion
}
