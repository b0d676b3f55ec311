/*
 * Receives MiSDK result messages as JSON text and acts on them by ReturnType. Login results clear
 * MMSDKBrige's pending-login flag and set its SDKUserName, and successful Pay results ask the game
 * server to check the order. It registers itself with SDKBridge only when the channel is MiSDK.
 */
using UnityEngine;
using JsonOrg;
using IxdeZo;
using LitJson;

public class SDKMessageManager : MonoBehaviour
{
    private static SDKMessageManager instance;

    private float timer; 

    public static SDKMessageManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                // Found by GameObject name, so an object named exactly SDKMessageManager, carrying
                // this component, must exist in the scene when this is first read.
                instance = GameObject.Find("SDKMessageManager").GetComponent<SDKMessageManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// MMSDKBrige sets this when a MiSDK login starts, and it is cleared here on either Login
    /// result.
    /// </summary>
    public bool IsTryingSDKLogin { get; set; }

    void Start()
    {
        if (MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            SDKBridge.SetMessageReceiver("SDKMessageManager", "SDKMessageReceiver");
        }
        timer = 0;
    }

    public void SDKMessageReceiver(string message)
    {
        var jObject = new JsonObject(message);
        switch (jObject.GetString("ReturnType"))
        {
            case "Login":
                {
                    bool isSucceed = jObject.GetBoolean("Success");
                    if (isSucceed)
                    {
                        //登陆小米SDK返回数据
                        IsTryingSDKLogin = false;
                        timer = 0;
                        // An AccountUID of 12345 gives the name mi12345.
                        MMSDKBrige.Instance.SDKUserName = "mi"+jObject.GetLong("AccountUID").ToString();
                    }
                    else
                    {
                        IsTryingSDKLogin = false;
                        string erroInfo = jObject.GetString("ErrorDesc");
                        MessageHelper.ShowShortMessage(new string[] { "小米账号登录失败" + erroInfo });
                    }
                    break;
                }
            case "Pay":
                {
                    Debug.Log("获得支付返回值");
                    bool isSucceed = jObject.GetBoolean("Success");
                    if (isSucceed)
                    {
                        //向SDK查询充值结果

                        MessageHelper.ShowShortMessage(new string[] { "支付成功，等待返回结果" });
                        // The server's queryOrder reply is handled in MMSDKBrige.OnServerMessage;
                        // a failed payment sends nothing and shows no message.
                        JsonData queryOrderRequest = new JsonData();
                        queryOrderRequest["userID"] = MMSDKBrige.Instance.SDKUserName;
                        queryOrderRequest["cpOrderId"] = jObject.GetString("cpOrderId");
                        queryOrderRequest["heroUUID"] = User.Me.CurHero.HeroUUID;
                        ServerManager.Instance.Send("queryOrder", queryOrderRequest, "queryOrder");
                    }
                    break;
                }
            case "OneKeyShare":
                {
                    bool isSucceed = jObject.GetBoolean("Success");
                    if (isSucceed)
                    {
                    }
                    break;
                }
        }
    }

}
