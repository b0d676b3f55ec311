/*
 * Forwards game analytics to the TalkingDataGA SDK classes: session, account, virtual currency,
 * items, missions and custom events. Every SDK call except the one in SetCurrentMaxLevel runs only
 * on Android, so on other platforms these methods do nothing. A scene object named
 * DataAnalysisManager hosts the component, which starts the SDK session in Start and ends or
 * restarts it on quit and pause. SetAccount stores the account in a static field that SetLevel
 * reuses later, so SetAccount has to run first. Mission-style methods build a name from a fixed
 * prefix plus an ID, and a begin call pairs with the completed or failed call that builds the same
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataAnalysisManager : MonoBehaviour
{

    /// <summary>
    /// Cached by the first SharedInstance read and null until then.
    /// </summary>
    static DataAnalysisManager instance;
    public static DataAnalysisManager SharedInstance
    {
        get
        {
            // The lookup needs a live GameObject named exactly DataAnalysisManager that carries
            // this component. If none exists, Find returns null and the GetComponent call on it
            // throws.
            if (instance == null)
            {
                instance = GameObject.Find("DataAnalysisManager").GetComponent<DataAnalysisManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Static so the account set by SetAccount is shared by every caller. It stays null until
    /// SetAccount runs on Android, which is what SetLevel checks.
    /// </summary>
    public static TDGAAccount _Account = null;
    private string APP_ID = "YOUR_TALKINGDATA_APP_ID";

    void Start()
    {
        // Keeps this object across scene loads, so the session started below survives scene
        // changes and SharedInstance can still find it.
        DontDestroyOnLoad(gameObject);

        if (Application.platform == RuntimePlatform.Android)
        {
            // The second argument is a fixed channel string, passed to the SDK together with the
            // app ID.
            TalkingDataGA.OnStart(APP_ID, "xiaomi");
        }
    }

    void OnApplicationQuit()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TalkingDataGA.OnEnd();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Pausing ends the SDK session, and resuming calls OnStart again with the same ID and
        // channel used in Start.
        if (pauseStatus)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                TalkingDataGA.OnEnd();
            }
            
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                TalkingDataGA.OnStart(APP_ID, "xiaomi");
            }
        }
    }




    /// <summary>
    /// 设置数据统计平台玩家基本信息
    /// </summary>
    /// <param name="accountId">玩家游戏ID</param>
    /// <param name="accountName">玩家在游戏中的名字</param>
    /// <param name="level">等级</param>
    /// <param name="serverName">服务器名称</param>
    public void SetAccount(string accountId, string accountName, int level, string serverName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The account object returned here is filled in by the setters below. It is kept in
            // _Account so later SetLevel calls can update it.
            _Account = TDGAAccount.SetAccount(accountId);
            _Account.SetAccountName(accountName);
            _Account.SetLevel(level);
            _Account.SetGameServer(serverName);
        }
       
    }

    /// <summary>
    /// 设置玩家等级
    /// </summary>
    /// <param name="level"></param>
    public void SetLevel(int level)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Before SetAccount has run, or on other platforms, the level update is dropped.
            if (_Account != null)
            {
                _Account.SetLevel(level);
            }
        }
    }


    /// <summary>
    /// 请求充值
    /// </summary>
    /// <param name="orderId">订单ID</param>
    /// <param name="iapId">充值项目 比如 itentity 或 480元宝</param>
    /// <param name="currencyAmount">充值金额</param>
    /// <param name="currencyType">货币类型（币种类型 CNY）</param>
    /// <param name="virtualCurrencyAmount">虚拟币充值数量</param>
    /// <param name="paymentType">充值渠道，支付宝，易宝</param>
    public void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Records the request side of a purchase, keyed by orderId. OnChargeSuccess must later
            // receive the same orderId for the two to pair up.
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
       
    }
    /// <summary>
    /// 请求充值成功
    /// </summary>
    /// <param name="orderId"></param>
    public void OnChargeSuccess(string orderId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }
    }

    /// <summary>
    /// 玩家货币奖励
    /// </summary>
    /// <param name="virtualCurrencyAmount"></param>
    /// <param name="reason"></param>
    public void OnReward(double virtualCurrencyAmount, string reason)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAVirtualCurrency.OnReward(virtualCurrencyAmount, reason);
        }
    }

    //物品购买统计
    /// <summary>
    /// 物品购买统计
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="priceInVirutalCurrency"></param>
    public void OnPurchase(string itemName, int priceInVirutalCurrency)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Quantity is fixed at one, so each call records a single item at the given
            // virtual-currency price.
            TDGAItem.OnPurchase(itemName, 1, priceInVirutalCurrency);
        }
    }

    //使用物品统计
    /// <summary>
    /// 使用物品统计
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="itemNum"></param>
    public void OnUse(string itemName, int itemNum)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAItem.OnUse(itemName, itemNum);
        }
    }


    //任务开始
    /// <summary>
    /// 任务开始
    /// </summary>
    /// <param name="missionName"></param>
    public void OnMissionBegin(string missionName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnBegin(missionName);
        }
    }
    /// <summary>
    /// 关卡开始
    /// </summary>
    /// <param name="levelID"></param>
    public void OnLevelBegin(int levelID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The mission name is a fixed level prefix plus the ID; for example, levelID 12 gives
            // the prefix followed by 12. OnLevelCompleted and OnLevelFailed build the same name,
            // so the three calls match up.
            TDGAMission.OnBegin("关卡" + levelID);
        }
    }
    /// <summary>
    /// 任务完成(完成指定关卡)
    /// </summary>
    /// <param name="levelID"></param>
    public void OnLevelCompleted(int levelID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnCompleted("关卡" + levelID);
        }
    }
    /// <summary>
    /// 挑战关卡的时候就计数本次挑战记录
    /// </summary>
    /// <param name="levelID"></param>
    public void OnLevelFailed(int levelID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The failure reason is always the same fixed string.
            TDGAMission.OnFailed("关卡" + levelID, "死亡");
        }
    }

    /// <summary>
    /// 发送最远关卡数据
    /// </summary>
    /// <param name="levelID"></param>
    public void SetCurrentMaxLevel(int levelID)
    {
        // There is no platform check here, so this runs on any platform. The event carries one
        // entry whose key equals the event name and whose value is the level ID.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("最远关卡", levelID);
        TalkingDataGA.OnEvent("最远关卡", dict);
    }

    /// <summary>
    /// 竞技场挑战开始
    /// </summary>
    public void OnPVPBegin()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnBegin("竞技场挑战");
        }
    }
    /// <summary>
    /// 竞技场挑战失败
    /// </summary>
    public void OnPVPFailed()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnFailed("竞技场挑战", "失败");
        }
    }
    /// <summary>
    /// 竞技场挑战成功
    /// </summary>
    public void OnPVPCompleted()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnCompleted("竞技场挑战");
        }
    }

    /// <summary>
    /// 地牢开始
    /// </summary>
    /// <param name="levelID"></param>
    public void OnDungeonBegin(string levelID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Dungeon IDs are strings, so the name is the dungeon prefix plus the ID text exactly
            // as given. The completed and failed calls must receive identical text to match.
            TDGAMission.OnBegin("地牢" + levelID);
        }
    }
    /// <summary>
    /// 地牢完成
    /// </summary>
    /// <param name="levelID"></param>
    public void OnDungeonCompleted(string levelID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnCompleted("地牢" + levelID);
        }
    }
    /// <summary>
    /// 地牢失败
    /// </summary>
    /// <param name="levelID"></param>
    public void OnDungeonFailed(string levelID)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnFailed("地牢" + levelID, "死亡");
        }
    }




    /// <summary>
    /// 教程开始
    /// </summary>
    /// <param name="tutorialTag"></param>
    public void OnTutorialBegin(string tutorialTag)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnBegin("教程" + tutorialTag);
        }
    }
    /// <summary>
    /// 教程结束
    /// </summary>
    /// <param name="tutorialTag"></param>
    public void OnTutorialCompleted(string tutorialTag)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            TDGAMission.OnCompleted("教程" + tutorialTag);
        }
    }
    /// <summary>
    /// 教程失败
    /// </summary>
    /// <param name="tutorialTag"></param>
    /// <param name="reason"></param>
    public void OnTutorialFailed(string tutorialTag, string reason)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Unlike level and dungeon failures, the reason here comes from the caller.
            TDGAMission.OnFailed("教程" + tutorialTag, reason);
        }
    }




    public void OnEvent(string eventName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Each custom event carries a single parameter, named after the event itself, with the
            // value 1.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add(eventName, 1);
            TalkingDataGA.OnEvent(eventName, dict);
        }
    }

}
