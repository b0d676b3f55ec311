/*
 * Runs the district panel. Awake looks up child widgets by name, subscribes to user-data
 * value-change events, and makes the close button only deactivate the page. Refresh rebuilds one
 * row per entry of DistrictManager.DistrictList, fills the current-district row and sizes the
 * background. A "ChangeDistrict" event updates only the current-district row, and only while the
 * page is active.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;
namespace IxdeZo.UI
{
    public class DistrictPageUI : MonoBehaviour, IValueChangeEventListener
    {
        [SerializeField]
        private DistrictItemUI districtPrefab;
        private Transform districtList;
        private DistrictItemUI myDistrict;
        private GameObject btn_close;
        void Awake()
        {
            // Must run before the close hookup below, since it sets btn_close.
            LoadContent();

            // The subscription is removed in OnDestroy.
            Register(Singleton<UserDataEventManager>.Instance);

            // Closing only hides the object, so it stays subscribed until OnDestroy.
            UIEventListener.Get(btn_close).onClick = (a) => {
                gameObject.SetActive(false);
            };

        }

        void OnDestroy()
        {
            UnRegister(Singleton<UserDataEventManager>.Instance);
        }

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += new ValueChangeDelete(UIResponceOnValueChange);
        }
        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            // Removing a newly created delegate still works, because delegate removal matches on
            // target and method rather than on the instance.
            valueChangeEvent.ValueChangeEvent -= new ValueChangeDelete(UIResponceOnValueChange);
        }
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "ChangeDistrict")
            {
                // While hidden the change is ignored; the next Refresh rereads CurDistrict, so the
                // row is not left stale.
                if (gameObject.activeSelf)
                {
                    myDistrict.SetDistrictData(DistrictManager.CurDistrict);
                }
            }
        }

        private void LoadContent()
        {
            districtList = MMUIHelper.FindDeepChild(gameObject, "districtList");
            myDistrict = MMUIHelper.FindDeepChild<DistrictItemUI>(gameObject, "myDistrict");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }



        /// <summary>
        /// Each call clears districtList and then instantiates a new row per district.
        /// </summary>
        public void Refresh()
        {
           
            MMUIHelper.DestroyAllChildren(districtList);

            foreach (DistrictData data in DistrictManager.DistrictList)
            {
                DistrictItemUI districtItem = (DistrictItemUI)GameObject.Instantiate(districtPrefab);
                districtItem.SetDistrictData(data);
                // SetParent keeps the world transform, so the scale is reset to one right after.
                districtItem.transform.SetParent(districtList);
                districtItem.transform.localScale = Vector3.one;
            }

            myDistrict.SetDistrictData(DistrictManager.CurDistrict);

            // Grows by 135 for every two districts past the first, using integer division: 5
            // districts give 625 + 2×135 = 895, 4 give 760, and an empty list gives (−1)/2 = 0 in
            // C#, so 625.
            GetComponent<UISprite>().height = 625 + (DistrictManager.DistrictList.Count - 1) / 2 * 135;
        }

        
    }
}
