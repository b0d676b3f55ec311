/*
 * The login screen shows the current district with its state icon and label, lets the player open
 * the district picker, and starts login either through the platform SDK or as a guest keyed by the
 * device ID. It registers with UserDataEventManager in OnInitialize. A ChangeDistrict value change
 * while the window is active refreshes the district display and reconnects ServerManager to the
 * new district's URL. The Hotfix and LuaCallCSharp attributes mark the class for XLua, so Lua
 * scripts can patch it or call into it.
 */
using XLua;

namespace IxdeZo.UI
{
    using Data;
    using FensaVel;
    using FensaVel.UI;
    using System.Collections;
    using UnityEngine;

    [Hotfix]
    [LuaCallCSharp]
    public class LoginWindowUI : MMUIBaseWindow, IValueChangeEventListener
    {
        private GameObject btn_quickLogin;
        private GameObject progressBar;
        private UITexture  curProgress;
        private UIInput    inputId;
        private GameObject districtPage;
        private UISprite   curStateIcon;
        private UILabel    curStateLabel;
        private UILabel    curDistrictDes;
        private GameObject btn_changeDistrict;
        private UILabel    label_versionName;

        /// <summary>
        /// Register and UnRegister work on the same handler; UnRegister must receive the same event
        /// source for the removal to take effect.
        /// </summary>
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Other keys are ignored, and so is any key while the window is inactive.
            if (key == "ChangeDistrict" && gameObject.activeSelf)
            {
                Refresh();
                MonoSingleton<ServerManager>.Instance.Connect(DistrictManager.CurDistrict.DisUrl);
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();
            btn_quickLogin     = gameObject.FindDeepChild("btn_quickLogin").gameObject;
            progressBar        = gameObject.FindDeepChild("progress").gameObject;
            curProgress        = progressBar.FindDeepChild<UITexture>("curProgress");
            inputId            = gameObject.FindDeepChild<UIInput>("inputID");
            districtPage       = gameObject.FindDeepChild("selectDistrictBg").gameObject;
            btn_changeDistrict = gameObject.FindDeepChild("btn_district").gameObject;
            curStateIcon       = btn_changeDistrict.FindDeepChild<UISprite>("state");
            curStateLabel      = curStateIcon.gameObject.FindDeepChild<UILabel>("Label");
            curDistrictDes     = btn_changeDistrict.FindDeepChild<UILabel>("label_disName");
            label_versionName  = gameObject.FindDeepChild<UILabel>("label_versionName");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            Register(UserDataEventManager.Instance);

            UIEventListener.Get(btn_quickLogin).onClick = QuickLogin;

            UIEventListener.Get(btn_changeDistrict).onClick = a =>
            {
                districtPage.SetActive(true);
                // Shows the district picker and has it rebuild its contents each time it opens.
                districtPage.GetComponent<DistrictPageUI>().Refresh();
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            Refresh();
            // Reads the version from the GameEntry component on the object named UIRoot, looked up
            // on every open.
            label_versionName.text = GameObject.Find("UIRoot").GetComponent<GameEntry>().VersionName;
        }

        private void Refresh()
        {
            // Restores the login button and hides the bar, undoing what QuickLogin showed, so a
            // district change returns the screen to its idle state.
            btn_quickLogin.SetActive(true);
            progressBar.SetActive(false);
            curStateIcon.spriteName  = CommonUIUtil.GetDistrictStateSN(DistrictManager.CurDistrict.DisState);
            curStateLabel.text       = CommonUIUtil.GetDistrictStateDes(DistrictManager.CurDistrict.DisState);
            // District id 3 with name X is shown as '3区  X'.
            curDistrictDes.text      = DistrictManager.CurDistrict.DisId + "区  " + DistrictManager.CurDistrict.DisName;
        }

        private void QuickLogin(GameObject button)
        {
            // SDK login applies on iPhone, and on Android only when an SDK type other than None is
            // set. Every other platform, the editor included, logs in as a guest.
            if (Application.platform == RuntimePlatform.IPhonePlayer || (Application.platform == RuntimePlatform.Android && MonoSingleton<MMSDKBrige>.Instance.AndroidSdkType != MMSDKBrige.AndroidSDKType.None))
            {
                //小米
                if (string.IsNullOrEmpty(MonoSingleton<MMSDKBrige>.Instance.SDKUserName))
                {
                    // With no SDK user yet, this starts the SDK login and returns, leaving the
                    // button visible and the bar hidden.
                    MonoSingleton<MMSDKBrige>.Instance.SDKLogin();
                    return;
                }
                else
                {
                    AccountManager.Instance.Login(MonoSingleton<MMSDKBrige>.Instance.SDKUserName, AccountManager.LoginType.XiaoMi);
                }
            }
            else
            {
                //游客登陆
                AccountManager.Instance.Login(SystemInfo.deviceUniqueIdentifier, AccountManager.LoginType.Guest);
            }

            //显示进度条
            btn_quickLogin.SetActive(false);
            progressBar.SetActive(true);
            // The bar is set to a fixed 75% rather than tracking the login.
            curProgress.fillAmount = 0.75f;
        }
    }
}
