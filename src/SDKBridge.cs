/*
 * Forwards calls from C# to Java methods on the current Unity activity, each named by a string and
 * given its arguments as an object array. Every public method does nothing off Android. The
 * MiStatistics methods also require MMSDKBrige's AndroidSdkType to be MiSDK and pack their
 * arguments into one JSON string. Login, Pay, share and SIM queries pass their string through
 * unchanged.
 */
using UnityEngine;
using System.Collections;
using IxdeZo;

public class SDKBridge
{
    /// <summary>
    /// Does no platform check itself, so callers must reach it only on Android; the using blocks
    /// release both Java handles after the call.
    /// </summary>
    private static void innerCall(string strFunction, object[] inParams)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        { 

            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(strFunction, inParams);  //调用java层的strFunction方法，并传递inParams 
            }
        }
    }

    //发送消息给游戏客户端
    public static void SetMessageReceiver(string strObjName, string strMethodName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The object name goes first and the method name second, as two separate Java
            // arguments; SDKMessageManager passes its own object name and SDKMessageReceiver.
            ArrayList inParams = new ArrayList();
            inParams.Add(strObjName);
            inParams.Add(strMethodName);
            innerCall("_FromUnity_SetMessageReceiver", inParams.ToArray());
        }
    }

    /*********登陆验证参数*******/
    public static void Login(string strParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ArrayList inParams = new ArrayList();

            inParams.Add(strParams);
            innerCall("_FromUnity_Login", inParams.ToArray());
        }
    }

    /*********支付参数*******/
    public static void Pay(string strParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ArrayList inParams = new ArrayList();

            inParams.Add(strParams);
            innerCall("_FromUnity_Pay", inParams.ToArray());
        }
    }

    public static void GetSimCardType(string strParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ArrayList inParams = new ArrayList();

            inParams.Add(strParams);
            innerCall("_FromUnity_GetSimCardType", inParams.ToArray());
        }
    }

    /*********分享参数*******/
    public static void OneKeyShare(string strParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ArrayList inParams = new ArrayList();

            inParams.Add(strParams);
            innerCall("_FromUnity_OneKeyShare", inParams.ToArray());
        }
    }


    //小米统计模块
    public static void MiStatistics_Login(string roleId, string level)
    {
        // Both values travel as strings inside one JSON text argument rather than as separate Java
        // arguments.
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            JsonOrg.JsonObject jData = new JsonOrg.JsonObject();
            jData.Put("RoleId", roleId);
            jData.Put("Level", level);
            ArrayList inParams = new ArrayList();
            inParams.Add(jData.ToString());
            innerCall("_MiStatistics_Login", inParams.ToArray());
        }
    }

    public static void MiStatistics_Register(string roleId)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            JsonOrg.JsonObject jData = new JsonOrg.JsonObject();
            jData.Put("RoleId", roleId);
            ArrayList inParams = new ArrayList();
            inParams.Add(jData.ToString());
            innerCall("_MiStatistics_Register", inParams.ToArray());
        }
    }

    /// <summary>
    /// BeforeRecharge and AfterRecharge send the same fields, RoleId, Level and Cent, and differ
    /// only in the Java method they name.
    /// </summary>
    public static void MiStatistics_BeforeRecharge(string roleId, string level, string cent)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            JsonOrg.JsonObject jData = new JsonOrg.JsonObject();
            jData.Put("RoleId", roleId);
            jData.Put("Level", level);
            jData.Put("Cent", cent);
            ArrayList inParams = new ArrayList();
            inParams.Add(jData.ToString());
            innerCall("_MiStatistics_BeforeRecharge", inParams.ToArray());
        }
    }

    public static void MiStatistics_AfterRecharge(string roleId, string level, string cent)
    {
        if (Application.platform == RuntimePlatform.Android && MMSDKBrige.Instance.AndroidSdkType == MMSDKBrige.AndroidSDKType.MiSDK)
        {
            JsonOrg.JsonObject jData = new JsonOrg.JsonObject();
            jData.Put("RoleId", roleId);
            jData.Put("Level", level);
            jData.Put("Cent", cent);
            ArrayList inParams = new ArrayList();
            inParams.Add(jData.ToString());
            innerCall("_MiStatistics_AfterRecharge", inParams.ToArray());
        }
    }
}
