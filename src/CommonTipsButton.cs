/*
 * Holds one reward and, when NGUI sends OnClick to this object, opens that reward's tips popup.
 */
using UnityEngine;
using IxdeZo.Data;

public class CommonTipsButton : MonoBehaviour {
    private CommonRewardData thisCommonReward;
	
	public void SetThisCommonReward(CommonRewardData reward){
		thisCommonReward=reward;
	}

	void OnClick(){
		IxdeZo.Data.RewardHelper.ShowCommonRewardTips (thisCommonReward);
	}

}
