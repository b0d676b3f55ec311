/*
 * Shows the outcome of an invade or defend fight held in InvadeDataManager.WaitingResultInfo,
 * re-read each time the window opens. IsSuccess chooses the win or lose panel; that panel's scale
 * tween is replayed and its sound is played. IsDefend then chooses which of the four headline
 * labels stays active. Score labels are filled from the same result, and both OK buttons close the
 * window.
 */
using UnityEngine;
using System.Collections;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class InvadeResultPopupUI : MMUIBaseWindow,IValueChangeEventListener
    {
        
        GameObject winPart;                                                 //通知胜利时的内容
        GameObject losePart;                                                //通知失败时的内容
        /// <summary>
        /// The four headline labels cover defend or invade crossed with win or lose; Init leaves
        /// exactly one of them active.
        /// </summary>
        GameObject defendWin;                                               

        GameObject defendLose;
        GameObject invadeWin;
        GameObject invadeLose;

        GameObject winMyScore;                                              //胜利分数栏目
        GameObject winScoreDelta;
        GameObject winGoldLabel;
        GameObject btn_winOK;

        GameObject loseMyScore;                                             //失败分数栏目
        GameObject loseScoreDelta;
        GameObject btn_loseOK;

        AudioSource winSound;
        AudioSource loseSound;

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
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register(UserDataEventManager.Instance);
            // The buttons are found in LoadContent, so it must have run before these handlers are
            // attached.
            UIEventListener.Get(btn_loseOK).onClick = OnCloseButtonClick;
            UIEventListener.Get(btn_winOK).onClick = OnCloseButtonClick;
        }

        public override void OnWindowOpen(System.Collections.Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The result is re-read on every open, so a reused window shows the latest fight.
            Init(InvadeDataManager.Instance.WaitingResultInfo);
        }

        public override void LoadContent()
        {
            winPart = MMUIHelper.FindDeepChild(gameObject, "winbg").gameObject;
            losePart = MMUIHelper.FindDeepChild(gameObject, "losebg").gameObject;
            defendWin = MMUIHelper.FindDeepChild(gameObject, "winlbl2").gameObject;
            defendLose = MMUIHelper.FindDeepChild(gameObject, "loselbl2").gameObject;
            invadeWin = MMUIHelper.FindDeepChild(gameObject, "winlbl1").gameObject;
            invadeLose = MMUIHelper.FindDeepChild(gameObject, "loselbl1").gameObject;
            winMyScore = MMUIHelper.FindDeepChild(gameObject, "winMyScore").gameObject;
            winScoreDelta = MMUIHelper.FindDeepChild(gameObject, "winScoreDelta").gameObject;
            winGoldLabel = MMUIHelper.FindDeepChild(gameObject, "winGoldLabel").gameObject;
            btn_winOK = MMUIHelper.FindDeepChild(gameObject, "btn_winOK").gameObject;
            loseMyScore= MMUIHelper.FindDeepChild(gameObject, "loseMyScore").gameObject;
            loseScoreDelta = MMUIHelper.FindDeepChild(gameObject, "loseScoreDelta").gameObject;
            btn_loseOK = MMUIHelper.FindDeepChild(gameObject, "btn_loseOK").gameObject;
            winSound = MMUIHelper.FindDeepChild(gameObject, "winS").gameObject.GetComponent<AudioSource>();
            loseSound = MMUIHelper.FindDeepChild(gameObject, "loseS").gameObject.GetComponent<AudioSource>();
        }

        void OnCloseButtonClick(GameObject button)
        {
            MMUIManager.Instance.CloseWindow("InvadeResultPopup");
        }

        /// <summary>
        /// 根据战斗结果信息来初始化弹窗
        /// </summary>
        /// <param name="resultInfo"></param>
        public void Init(InvadeResultInfo resultInfo)
        {
            if (resultInfo.IsSuccess)
            {
                winPart.SetActive(true);
                // Rewinds the tween before playing it, so the pop-in animation restarts on each
                // open instead of staying at its end state.
                winPart.GetComponent<TweenScale>().ResetToBeginning();
                winPart.GetComponent<TweenScale>().Play();
                winSound.Play();
                losePart.SetActive(false);
                if (resultInfo.IsDefend)
                {
                    defendWin.SetActive(true);
                    defendLose.SetActive(false);
                    invadeWin.SetActive(false);
                    invadeLose.SetActive(false);
                }
                else
                {
                    defendWin.SetActive(false);
                    defendLose.SetActive(false);
                    invadeWin.SetActive(true);
                    invadeLose.SetActive(false);
                }
                winMyScore.GetComponent<UILabel>().text = resultInfo.MyScore.ToString();
                // The delta is wrapped as text; for example, 15 gives '(     15)'.
                winScoreDelta.GetComponent<UILabel>().text = "(     " + resultInfo.DeltaScore.ToString() + ")";
                // The gold label is filled from EnemyScore.
                winGoldLabel.GetComponent<UILabel>().text = resultInfo.EnemyScore.ToString();
            }
            else
            {
                winPart.SetActive(false);
                losePart.SetActive(true);
                losePart.GetComponent<TweenScale>().ResetToBeginning();
                losePart.GetComponent<TweenScale>().Play();
                loseSound.Play();
                if (resultInfo.IsDefend)
                {
                    defendWin.SetActive(false);
                    defendLose.SetActive(true);
                    invadeWin.SetActive(false);
                    invadeLose.SetActive(false);
                }
                else
                {
                    defendWin.SetActive(false);
                    defendLose.SetActive(false);
                    invadeWin.SetActive(false);
                    invadeLose.SetActive(true);
                }

            }
            // These two lose-panel labels are set for both outcomes, while the win labels above
            // are set only on a win.
            loseMyScore.GetComponent<UILabel>().text = resultInfo.MyScore.ToString();
            loseScoreDelta.GetComponent<UILabel>().text = "(     " + resultInfo.DeltaScore.ToString() + ")";            
        }

    }
}
