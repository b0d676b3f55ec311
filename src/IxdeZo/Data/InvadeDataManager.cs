/*
 * Runs the local player's invade and defense PVP cycle against opponents that the server sends.
 * InitInvadeInfo must run first, because InitEventListener subscribes the handlers.
 * OnServerMessage routes each reply by event name. Opponent data goes into CurInvadeHeroInfo or
 * CurInvaderHeroInfo and is handed to StageShell, which runs the fight. FightWin, FightLose,
 * DefenseWin and DefenseLose upload the outcome, reset the matching fields and return CurState to
 * free. The server's invadeResult reply then triggers a score refresh and the result popup.
 * IsNewRequireAble and IsNewDefenseAble are shared gates that block new requests and new defenses
 * while one is under way.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.Data;
using IxdeZo.Stage;
using IxdeZo.Utils;
using LitJson;
using FensaVel;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data {
[LuaCallCSharp]
[Hotfix]
public class InvadeDataManager : Singleton<InvadeDataManager> {

    /// <summary>
    /// Gates AskServerForAnInvade. It is cleared when an attack starts or the InvadeInfoPopup page
    /// opens, and set again by ResetInvadeState(false) or ResetInvadeData.
    /// </summary>
    public bool IsNewRequireAble = true;
    /// <summary>
    /// Lets DealCurInvaderInfoJson take only one incoming invader at a time. It is cleared on
    /// entering either kind of fight and set again when either result is uploaded or when
    /// ResetInvadeData runs.
    /// </summary>
    public bool IsNewDefenseAble = true;
    public enum InvadeState {
        free,
        invading,
        defending,
    }

    /// <summary>
    /// Target the local player attacks, filled from a successful getAnInvade reply;
    /// CurInvaderHeroInfo below is filled from an invaded message instead.
    /// </summary>
    public InvadeHeroInfo CurInvadeHeroInfo;
    public InvadeHeroInfo CurInvaderHeroInfo;
    public InvadeState CurState;
    /// <summary>
    /// Parsed from the last invadeResult reply and set just before the InvadeResultPopup window is
    /// opened.
    /// </summary>
    public InvadeResultInfo WaitingResultInfo;

    public InvadeDataManager () {
    }


    public override void InitEventListener() {
        MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
        Singleton<AccountManager>.Instance.TimeRelateEvent += InitInvadeInfo;
        Singleton<MMUIManager>.Instance.UIWindowEvent += ListenUIEvent;
    }

    /// <summary>
    /// Opening InvadeInfoPopup blocks further invade requests until a reset and fires the
    /// RefreshInvadePopup value-change event.
    /// </summary>
    private void ListenUIEvent (string eventName, MMUIWindowInfo window) {
        if (eventName == "OpenPage" && window.WindowKeyName == "InvadeInfoPopup") {
            IsNewRequireAble = false;
            Singleton<UserDataEventManager>.Instance.OnValueChange(1,1,"RefreshInvadePopup");
        }
    }

    private void OnServerMessage (string eventName, JsonData data) {
        if (eventName == "getInvadeInfo" && (bool) data["isSuccess"]) {
            DealInvadeInfoJson(data["invadeInfo"]);
        }
        if (eventName == "getAnInvade") {
            if ((bool) data["isSuccess"]) {
                DealCurInvadeHeroInfoJson(data["invader"]);
            } else {
                // On failure, errorCode 2 or 3 is passed to StageShell as an unsuccessful ghost
                // response with no name or role data; any other code is ignored.
                int errorCode = int.Parse(data["errorCode"].ToString());
                if (errorCode == 2) {
                    GetGhostResponse res = new GetGhostResponse(false, null, null);
                    IxdeZo.Utils.Singleton<StageShell>.Instance.OnGetGhostResponse(res);
                } else if (errorCode == 3) {
                    GetGhostResponse res = new GetGhostResponse(false, null, null);
                    IxdeZo.Utils.Singleton<StageShell>.Instance.OnGetGhostResponse(res);
                }
            }
        }
        if (eventName == "invadePlayer") {
        }
        // The getInvadeInfo request goes out before the result is parsed, and its reply updates
        // the hero's score and counts separately through DealInvadeInfoJson.
        if (eventName == "invadeResult" && (bool) data["isSuccess"]) {
            RefreshInvadeInfo();
            DealInvadeResultJson(data);
        }
        if (eventName == "invaded") {
            DealCurInvaderInfoJson(data);
        }
    }

    /// <summary>
    /// Asks for the current hero's BonusScore, WinCount and LoseCount; the reply arrives as
    /// getInvadeInfo.
    /// </summary>
    private void RefreshInvadeInfo () {
        var postData = new LitJson.JsonData();
        postData["HeroUUID"] = new LitJson.JsonData(User.Me.CurHero.HeroUUID);
        MonoSingleton<ServerManager>.Instance.Send("getInvadeInfo",postData,"getInvadeInfo") ;
    }

    /// <summary>
    /// Does nothing while IsNewRequireAble is false; the answer comes back as a getAnInvade
    /// message.
    /// </summary>
    public void AskServerForAnInvade () {
        if (!IsNewRequireAble) {
            return;
        }
        var postData = new LitJson.JsonData();
        postData["HeroUUID"] = new LitJson.JsonData(User.Me.CurHero.HeroUUID);
        MonoSingleton<ServerManager>.Instance.Send("getAnInvade",postData);
    }

    /// <summary>
    /// Needs CurInvadeHeroInfo from an earlier successful getAnInvade. It sends the request and
    /// enters the fight at once, without waiting for a server reply.
    /// </summary>
    public void AskServerToInvadeAPlayer () {
        var postData = new LitJson.JsonData();
        postData["HeroUUID"] = new LitJson.JsonData(User.Me.CurHero.HeroUUID);
        postData["TargetUUID"] = new LitJson.JsonData(CurInvadeHeroInfo.HeroUUID);
        MonoSingleton<ServerManager>.Instance.Send("invadePlayer",postData);

        StartInvadePVP();
    }

    /// <summary>
    /// fightType 0 reports an attack on CurInvadeHeroInfo and 1 a defense against
    /// CurInvaderHeroInfo. The opponent's UUID is read before ResetInvadeState nulls that field.
    /// Any other value sends neither IsInvaded nor PassiveUUID and leaves the flags alone, but
    /// still sets CurState to free.
    /// </summary>
    private void UploadInvadeResult (int fightType,bool amIwin) {
        var postData = new LitJson.JsonData();
        postData["ActiveUUID"] = new LitJson.JsonData(User.Me.CurHero.HeroUUID);
        if (amIwin) {
            postData["InvadeResult"] = new LitJson.JsonData(true);
        } else  {
            postData["InvadeResult"] = new LitJson.JsonData(false);
        }
        if (fightType == 0) {
            postData["IsInvaded"] = new LitJson.JsonData(false);
            postData["PassiveUUID"] = new LitJson.JsonData(CurInvadeHeroInfo.HeroUUID);
            ResetInvadeState(false);
        } else if (fightType == 1) {
            postData["IsInvaded"] = new LitJson.JsonData(true);
            postData["PassiveUUID"] = new LitJson.JsonData(CurInvaderHeroInfo.HeroUUID);
            ResetInvadeState(true);
        }
        CurState = InvadeState.free;
        MonoSingleton<ServerManager>.Instance.Send("invadeResult",postData,"invadeResult");
    }

    /// <summary>
    /// Handler for AccountManager's TimeRelateEvent; reads the same three counters as
    /// DealInvadeInfoJson, but nested under invadeInfo.
    /// </summary>
    private void InitInvadeInfo (JsonData data) {
        JsonData yourInvadeInfo = data["invadeInfo"];
        int tempScore = int.Parse(yourInvadeInfo["BonusScore"].ToString());
        int winCount = int.Parse(yourInvadeInfo["WinCount"].ToString());
        int loseCount = int.Parse(yourInvadeInfo["LoseCount"].ToString());
        User.Me.CurHero.BonusScore = tempScore;
        User.Me.CurHero.WinCount = winCount;
        User.Me.CurHero.LoseCount = loseCount;
    }

    private void DealInvadeInfoJson (JsonData data) {
        int tempScore = int.Parse(data["BonusScore"].ToString());
        int winCount = int.Parse(data["WinCount"].ToString());
        int loseCount = int.Parse(data["LoseCount"].ToString());
        User.Me.CurHero.BonusScore = tempScore;
        User.Me.CurHero.WinCount = winCount;
        User.Me.CurHero.LoseCount = loseCount;
    }

    /// <summary>
    /// Builds the opponent from GetCopy() of the HeroManager template for its HeroType, then
    /// overlays the server's PVP data. It passes the name and role data to StageShell as a
    /// successful ghost response.
    /// </summary>
    private void DealCurInvadeHeroInfoJson (JsonData data) {
        HeroType heroType = (HeroType) Enum.Parse(typeof(HeroType),data["HeroType"].ToString());
        CurInvadeHeroInfo = new InvadeHeroInfo(Singleton<HeroManager>.Instance.HeroTypeDic[heroType].GetCopy());
        CurInvadeHeroInfo.RefreshPVPData(data);
        GetGhostResponse res = new GetGhostResponse(true, CurInvadeHeroInfo.UserHeroName, new RoleData(CurInvadeHeroInfo));
        IxdeZo.Utils.Singleton<StageShell>.Instance.OnGetGhostResponse(res);
    }

    /// <summary>
    /// Ignored while a defense or an invade is running. Otherwise the flag is cleared before the
    /// fight starts, so a second invaded message is dropped.
    /// </summary>
    private void DealCurInvaderInfoJson (JsonData data) {
        if (!IsNewDefenseAble) {
            return;
        }
        HeroType heroType = (HeroType) Enum.Parse(typeof(HeroType),data["HeroType"].ToString());
        CurInvaderHeroInfo = new InvadeHeroInfo(Singleton<HeroManager>.Instance.HeroTypeDic[heroType].GetCopy());
        CurInvaderHeroInfo.RefreshPVPData(data);
        IsNewDefenseAble = false;
        StartDefendPVP();
    }

    /// <summary>
    /// Reads isDefend, isWin and three scores from the reply; the int.Parse calls accept only
    /// integer text.
    /// </summary>
    private void DealInvadeResultJson (JsonData data) {
        bool isDefend = (bool) data["isDefend"];
        bool isWin = (bool) data["isWin"];
        int tempScore = int.Parse(data["myScore"].ToString());
        int deltaScore = int.Parse(data["deltaScore"].ToString());
        int enemyScore = int.Parse(data["enemyScore"].ToString());
        WaitingResultInfo = new InvadeResultInfo();
        WaitingResultInfo.Init(isDefend,isWin,tempScore,deltaScore,enemyScore);
        ShowResultPopup();
    }


    private void ShowResultPopup () {
        Singleton<MMUIManager>.Instance.OpenWindow("InvadeResultPopup");
    }

    /// <summary>
    /// Both flags are cleared, so no new invade request and no incoming invader is taken during the
    /// attack.
    /// </summary>
    private void StartInvadePVP () {
        IsNewRequireAble = false;
        IsNewDefenseAble = false;
        IxdeZo.Utils.Singleton<StageShell>.Instance.StartFightGhostEnemey();
        CurState = InvadeState.invading;
    }

    /// <summary>
    /// The flag is cleared before the CanBeInvaded check, so if StageShell declines, later invaded
    /// messages are still dropped until ResetInvadeState or ResetInvadeData sets it again.
    /// </summary>
    private void StartDefendPVP () {
        IsNewDefenseAble = false;
        if (!IxdeZo.Utils.Singleton<StageShell>.Instance.CanBeInvaded()) {
            return;
        }
        IxdeZo.Utils.Singleton<StageShell>.Instance.StartDefendGhostEnemey();
        CurState = InvadeState.defending;

    }

    /// <summary>
    /// A finished defense frees only the defense flag and the invader; a finished attack frees both
    /// flags and the target.
    /// </summary>
    private void ResetInvadeState (bool isdefend) {
        if (isdefend) {
            IsNewDefenseAble = true;
            CurInvaderHeroInfo = null;
        } else {
            IsNewRequireAble = true;
            IsNewDefenseAble = true;
            CurInvadeHeroInfo = null;
        }
    }

    /// <summary>
    /// Each of these four entry points picks fightType 0 for an attack or 1 for a defense, plus the
    /// win flag.
    /// </summary>
    public void FightWin () {
        UploadInvadeResult(0,true);
    }

    public void FightLose () {
        UploadInvadeResult(0,false);
    }

    public void DefenseWin () {
        UploadInvadeResult(1,true);
    }

    public void DefenseLose () {
        UploadInvadeResult(1,false);
    }

    /// <summary>
    /// Resets the flags and CurState but leaves both hero infos as they are.
    /// </summary>
    public void ResetInvadeData () {
        IsNewRequireAble = true;
        IsNewDefenseAble = true;
        CurState = InvadeState.free;
    }
}
}
