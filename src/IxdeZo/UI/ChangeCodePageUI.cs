/*
 * Page for redeeming a code. Awake caches the button, input field and time label, binds the button
 * to Change and sets the rules text. Change sends the typed code through the activity manager and
 * then clears the field. RefreshUI has nothing to update.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI {
    public class ChangeCodePageUI : BaseSecondPage {

        private GameObject btn_get;

        private UIInput input_changeCode;


        public void LoadContent() {
            btn_get = MMUIHelper.FindDeepChild(this.gameObject, "btn_get").gameObject;
            input_changeCode = MMUIHelper.FindDeepChild<UIInput>(this.gameObject, "input_changeCode");
            label_timecount = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_timecount");

        }

        void Awake() {
            LoadContent();
            UIEventListener.Get(btn_get).onClick = Change;

            ActivityTips = "输入兑换码可以领取相应奖励";
        }

        void Start() {

        }

        void Update() {

        }

        public override void RefreshUI() {

        }


        public void Change(UnityEngine.GameObject btn) {
            EDActivityManager.Instance.SendChangeCode(input_changeCode.value);

            // The field is cleared only after its text has already been passed to the manager.
            input_changeCode.value = string.Empty;
        }

    }
}
