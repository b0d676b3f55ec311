/*
 * A VIP reward task that grants its reward list once the task counts as completed, and round-trips
 * only its received flag through PrivilegeRewardSaveData.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
	public class PrivilegeRewardInfo : BaseTaskInfo
	{
		public PrivilegeRewardInfo(List<CommonRewardData> theList, int id, int targetValue)
		{
			this.ID = id;
			this.RewardList = theList;
			this.TargetValue = (ObscuredInt)targetValue;
		}

		public override string TaskSource => "特权礼包";

		public override void FinishTask()
		{
			if (!this.IsCompleted)
			{
				MessageHelper.ShowShortMessage("尚未达到vip等级！");
				return;
			}

			RewardHelper.GetReward(this.RewardList);
			RewardHelper.RewardFigureOut("特权礼包", this.RewardList);
			// Set before the popup and the ReceiveVIP event, so anything reacting to that event
			// already reads the task as received.
			this.isReceived = true;

			RewardHelper.ShowCommonRewardPopup(this.RewardList);

			Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ReceiveVIP");
		}

		public PrivilegeRewardSaveData GetSaveData()
		{
			return new PrivilegeRewardSaveData
			{
				VIPID = this.ID,
				IsReceived = this.IsReceived
			};
		}

		/// <summary>
		/// Restores only the received flag; the ID and rewards come from the constructor.
		/// </summary>
		public void RefreshRewardData(PrivilegeRewardSaveData data)
		{
			this.isReceived = data.IsReceived;
		}
	}

	public class PrivilegeRewardSaveData
	{
		public int VIPID;

		public bool IsReceived;
	}
}
