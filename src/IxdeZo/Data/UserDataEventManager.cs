/*
 * Provides singleton relays for game-wide notifications, each holding an event and a method that
 * raises it. The three value-change relays share one signature: old value, new value and key.
 * Callers pick the relay and the key, for example UserDataEventManager with "ChangeName", and
 * subscribers filter on the key. LoadProgressEvent carries a progress value with a load name, and
 * ConfigUpdateEvent carries a name with a value.
 */
using UnityEngine;
using IxdeZo;
using FensaVel;
using XLua;

namespace IxdeZo.Data
{
	[LuaCallCSharp, Hotfix]
	public class UserDataEventManager : Singleton<UserDataEventManager>, IValueChangeEvent
	{
		/// <summary>
		/// Keys passed to OnValueChange; each key's text is its name. UserDataEv names the same keys.
		/// </summary>
		public class EventName
		{
			public const string GetMagicCard = "GetMagicCard";
			public const string ReceiveMagicCard = "ReceiveMagicCard";
			public const string RefreshStoreItem = "RefreshStoreItem";
			public const string SoldStoreItem = "SoldStoreItem";
			public const string SellPetItem = "SellPetItem";
			public const string RecieveAMail = "RecieveAMail";
			public const string ZeroMail = "ZeroMail";
			public const string ReceivePurchaseMail = "ReceivePurchaseMail";
			public const string ReceiveCompensateMail = "ReceiveCompensateMail";
		}

		public event ValueChangeDelete ValueChangeEvent;

		public void OnValueChange(object oldValue, object newValue, string key)
		{
			// An event with no subscribers is null, so raising it without the check would throw.
			if (ValueChangeEvent != null)
			{
				ValueChangeEvent(oldValue, newValue, key);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as UserDataEventManager but with a separate event, so stage
	/// listeners never receive user-data keys.
	/// </summary>
	public class StageDataEventManager : Singleton<StageDataEventManager>,IValueChangeEvent
	{
		public event ValueChangeDelete ValueChangeEvent;

		public void OnValueChange(object oldValue, object newValue, string key)
		{
			if (ValueChangeEvent != null)
			{
				ValueChangeEvent(oldValue, newValue, key);
			}
		}
	}

	public class TotalPowerChangeEvent : Singleton<TotalPowerChangeEvent>, IValueChangeEvent
	{
		public event ValueChangeDelete ValueChangeEvent;

		public void OnValueChange(object oldValue, object newValue, string key)
		{
			if (ValueChangeEvent != null)
			{
				ValueChangeEvent(oldValue, newValue, key);
			}
		}
	}

	public class LoadProgressEvent:Singleton<LoadProgressEvent>
	{
		public event LoadProgressDelegate OnLoadProgress;
		public delegate void LoadProgressDelegate(float progress,string loadName);
		public void InvokeLoadProgressChange(float progress, string loadName)
		{
			if (OnLoadProgress != null)
			{
				// Progress and name are passed through unchanged; the caller decides the scale of
				// progress.
				OnLoadProgress(progress,loadName);
			}
		}
	}
    /// <summary>
    /// 配置数据更新的状态
    /// </summary>
    public class ConfigUpdateEvent : Singleton<ConfigUpdateEvent>
    {
        public event UpdateStateDelegate OnUpdateStateChange;
        public delegate void UpdateStateDelegate(string eName, object value);
        public void InvokeUpdateStateChange(string eName, object value)
        {
            if (OnUpdateStateChange != null)
            {
                OnUpdateStateChange(eName,value);
            }
        }
    }
}
