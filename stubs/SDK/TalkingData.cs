// Stand-in for the TalkingData game analytics SDK: no analytics service is to be had here, so nothing is sent.
using System.Collections.Generic;

/// <summary>
/// Every method here has an empty body, so nothing is recorded or sent, whereas the TalkingData SDK
/// reports these calls to its analytics service.
/// </summary>
public static class TalkingDataGA
{
    public static void OnStart(string appID, string channelId) { }
    public static void OnEnd() { }
    public static void OnEvent(string actionId, Dictionary<string, object> parameters) { }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId) { return new TDGAAccount(); }
    public void SetAccountName(string accountName) { }
    public void SetLevel(int level) { }
    public void SetGameServer(string gameServer) { }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { }
    public static void OnCompleted(string missionId) { }
    public static void OnFailed(string missionId, string cause) { }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType) { }
    public static void OnChargeSuccess(string orderId) { }
    public static void OnReward(double virtualCurrencyAmount, string reason) { }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { }
    public static void OnUse(string item, int itemNumber) { }
}
