using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One district row of the district page: id, name and state. Clicking an open district makes
    /// it the current one, remembers it for the next start and raises "ChangeDistrict", on which
    /// the login window reconnects and the page updates its "my district" row.
    /// </summary>
    public class DistrictItemUI : MonoBehaviour
    {
        UILabel label_disName;
        UISprite stateIcon;
        UILabel label_state;

        DistrictData thisDistrict;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(gameObject).onClick = ChooseDistrict;
        }

        void LoadContent()
        {
            label_disName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_disName");
            stateIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "stateIcon");
            label_state = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_state");
        }

        public void SetDistrictData(DistrictData data)
        {
            thisDistrict = data;
            RefreshUI();
        }

        void RefreshUI()
        {
            // Same text as the login window's district button, e.g. "1区  Dawn".
            label_disName.text = thisDistrict.DisId + "区  " + thisDistrict.DisName;
            stateIcon.spriteName = CommonUIUtil.GetDistrictStateSN(thisDistrict.DisState);
            label_state.text = CommonUIUtil.GetDistrictStateDes(thisDistrict.DisState);
        }

        void ChooseDistrict(GameObject button)
        {
            if (thisDistrict.DisState == DistrictState.Close)
            {
                MessageHelper.ShowShortMessage("服务器维护中");
                return;
            }
            // Choosing the current district again changes nothing and does not reconnect.
            if (thisDistrict == DistrictManager.CurDistrict)
            {
                return;
            }
            DistrictManager.CurDistrict = thisDistrict;
            DistrictManager.SaveCurDisId();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, thisDistrict, "ChangeDistrict");
        }
    }
}
