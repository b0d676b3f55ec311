/*
 * Keeps the client's friends, pending requests, recommended players and last search result in step
 * with the server. Public methods check local rules, build a JsonData request and send it under an
 * event name. OnServerMessage later picks a handler by that name, and HandleServerCallBackMethod
 * checks isSuccess before the handler edits the lists, shows a toast and raises a
 * UserDataEventManager change named after the action. Pushed newFriendRequest and newFriend
 * messages skip the success check. On login or refresh the three lists are rebuilt from one JSON
 * object by the three Create methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
	[Hotfix(HotfixFlag.Stateless), LuaCallCSharp(GenFlag.No)]
	public class FriendsManager : Singleton<FriendsManager>
	{
		/// <summary>
		/// Current friends: rebuilt on refresh, grown by accept and pushed-friend replies, trimmed
		/// by delete replies, and capped at 100 by PassFriendRequest.
		/// </summary>
		public List<FriendInfo> FriendsList = new List<FriendInfo>();
		/// <summary>
		/// Pending incoming requests, matched and removed by FriendRequestId.
		/// </summary>
		public List<FriendRequestInfo> FriendRequestList = new List<FriendRequestInfo>();
		/// <summary>
		/// Recommended players. IsApply marks those already asked, and the bulk SendFriendRequest
		/// skips them.
		/// </summary>
		public List<FriendInfo> RecommendFriendList = new List<FriendInfo>();
		/// <summary>
		/// Result of the last search reply, set to null once a request to that player succeeds.
		/// </summary>
		public FriendInfo SearchedFriend;
		/// <summary>
		/// Reply handler chosen by event name in OnServerMessage. It is cleared after each reply,
		/// successful or failed.
		/// </summary>
		private FriendsManager.HandleServerCallBackDelegate HandleServerCallBack;

		public override void InitEventListener()
		{
			// Replies and pushes arrive through OnServerMessage. The time-related event carries
			// the payload that rebuilds all three lists.
			MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += new ServerManager.OnServerMessageDelegate(this.OnServerMessage);
			Singleton<AccountManager>.Instance.TimeRelateEvent += new AccountManager.TimeRelateEventHandler(this.HandleLoginOrRefreshEvent);
		}

		/// <summary>
		/// Picks at most one reply handler by event name, so each reply passes the success check
		/// once. For example, a deleteFriend reply with isSuccess false shows its error and leaves
		/// FriendsList alone. Other names are ignored, apart from the two push names below.
		/// </summary>
		private void OnServerMessage(string eventName, JsonData data)
		{
			if (eventName == "deleteFriend")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleDeleteFriend);
			}
			if (eventName == "addFriend")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleAddFriend);
			}
			if (eventName == "sendFriendRequest")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleSendFriendRequest);
			}
			if (eventName == "searchFriend")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleSearchFriend);
			}
			if (eventName == "sendFriendCoin")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleSendFriendCoin);
			}
			if (eventName == "receiveFriendCoin")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleReceiveFriendCoin);
			}
			if (eventName == "refreshRecomFriend")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleRefreshRecommendFriendList);
			}
			if (eventName == "getSimpleInfo")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleShowFriend);
			}
			if (eventName == "ignoreFriend")
			{
				this.HandleServerCallBack = new FriendsManager.HandleServerCallBackDelegate(this.HandleIgnoreFriend);
			}
			if (this.HandleServerCallBack != null)
			{
				this.HandleServerCallBackMethod(data);
			}
			// Server pushes handled without the isSuccess check, because no reply handler was
			// chosen for them.
			if (eventName == "newFriendRequest")
			{
				this.HandleNewFriendRequest(data);
			}
			if (eventName == "newFriend")
			{
				this.HandleNewFriend(data);
			}
		}

		public void SendFriendCoin(FriendInfo friend)
		{
			// Checks the daily send allowance and the per-friend flag locally. Both change only
			// when the success reply reaches HandleSendFriendCoin.
			if ((int)Singleton<DailyDataManager>.Instance.LeftFriCoinSendTime <= 0)
			{
				MessageHelper.ShowShortMessage(new string[]
				{
					Localization.Get("notEnoughFCSendTime")
				});
				return;
			}
			if (friend.IsSendToday)
			{
				MessageHelper.ShowShortMessage(new string[]
				{
					Localization.Get("sendAlready")
				});
				return;
			}
			JsonData jsonData = new JsonData();
			jsonData["HeroUUID"] = friend.UUID;
			jsonData["myUUID"] = User.Me.CurHero.HeroUUID;
			MonoSingleton<ServerManager>.Instance.Send("sendFriendCoin", jsonData, "sendFriendCoin");
		}

		public void ReceiveFriendCoin(FriendInfo friend)
		{
			// Only the daily receive allowance is checked here. It is decremented in
			// HandleReceiveFriendCoin, not at send time.
			if ((int)Singleton<DailyDataManager>.Instance.LeftFriCoinReceiveTime <= 0)
			{
				MessageHelper.ShowShortMessage(new string[]
				{
					Localization.Get("notEnoughFCReceiveTime")
				});
				return;
			}
			JsonData jsonData = new JsonData();
			jsonData["HeroUUID"] = friend.UUID;
			jsonData["myUUID"] = User.Me.CurHero.HeroUUID;
			MonoSingleton<ServerManager>.Instance.Send("receiveFriendCoin", jsonData, "receiveFriendCoin");
		}

		public void SearchFriend(string uuid)
		{
			JsonData jsonData = new JsonData();
			jsonData["HeroUUID"] = uuid;
			MonoSingleton<ServerManager>.Instance.Send("searchFriend", jsonData, "searchFriend");
		}

		/// <summary>
		/// Sends one request covering every entry not yet marked IsApply. If every entry is marked,
		/// or the list is empty, nothing is sent. For example, three recommended players with one
		/// already applied send a heroUUIDList of two objects.
		/// </summary>
		public void SendFriendRequest(List<FriendInfo> recFriendList)
		{
			JsonData uuidList = new JsonData();
			uuidList.SetJsonType(JsonType.Array);
			for (int i = 0; i < recFriendList.Count; i++)
			{
				if (!recFriendList[i].IsApply)
				{
					JsonData friendData = new JsonData();
					friendData["HeroUUID"] = recFriendList[i].UUID;
					uuidList.Add(friendData);
				}
			}
			if (uuidList.Count == 0)
			{
				return;
			}
			JsonData requestData = new JsonData();
			requestData["myUUID"] = User.Me.CurHero.HeroUUID;
			requestData["heroUUIDList"] = uuidList;
			MonoSingleton<ServerManager>.Instance.Send("sendFriendRequest", requestData, "sendFriendRequest");
		}

		public void SendFriendRequest(FriendInfo friend)
		{
			// Refuses the player's own UUID and anyone already in FriendsList, each with a fixed
			// Chinese message.
			if (friend.UUID == User.Me.CurHero.HeroUUID)
			{
				MessageHelper.ShowShortMessage(new string[]
				{
					"不能添加自己！"
				});
				return;
			}
			FriendInfo friendInfo = this.FriendsList.Find((FriendInfo t) => t.UUID == friend.UUID);
			if (friendInfo != null)
			{
				MessageHelper.ShowShortMessage(new string[]
				{
					"已经在好友列表中！"
				});
			}
			else
			{
				// Wraps the friend in a one-item list for the bulk overload. A friend already
				// marked IsApply is skipped there, so nothing is sent and no message shows.
				List<FriendInfo> list = new List<FriendInfo>();
				list.Add(friend);
                Singleton<FriendsManager>.Instance.SendFriendRequest(list);
			}
		}

		/// <summary>
		/// Refuses once FriendsList holds 100 entries. If the sender is already a friend, the
		/// request is dropped locally and an ignoreFriend change is raised without contacting the
		/// server. Otherwise the addFriend reply adds the friend and removes the request in
		/// HandleAddFriend.
		/// </summary>
		public void PassFriendRequest(FriendRequestInfo requestInfo)
		{
			if (this.FriendsList.Count >= 100)
			{
				MessageHelper.ShowShortMessage(new string[]
				{
					"好友已满！"
				});
				return;
			}
			FriendInfo friendInfo = this.FriendsList.Find((FriendInfo t) => t.UUID == requestInfo.UUID);
			if (friendInfo != null)
			{
				FriendRequestInfo friendRequestInfo = this.FriendRequestList.Find((FriendRequestInfo t) => t.FriendRequestId == requestInfo.FriendRequestId);
				this.FriendRequestList.Remove(friendRequestInfo);
				Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ignoreFriend");
				MessageHelper.ShowShortMessage(new string[]
				{
					"已经在你的好友列表中！"
				});
			}
			else
			{
				JsonData jsonData = new JsonData();
				jsonData["myUUID"] = User.Me.CurHero.HeroUUID;
				jsonData["targetUUID"] = requestInfo.UUID;
				jsonData["friendRequestId"] = requestInfo.FriendRequestId;
				MonoSingleton<ServerManager>.Instance.Send("addFriend", jsonData, "addFriend");
			}
		}

		/// <summary>
		/// The request leaves FriendRequestList only when the ignoreFriend reply succeeds.
		/// </summary>
		public void IgnoreFriendRequest(FriendRequestInfo requestInfo)
		{
			JsonData jsonData = new JsonData();
			jsonData["myUUID"] = User.Me.CurHero.HeroUUID;
			jsonData["friendRequestId"] = requestInfo.FriendRequestId;
			MonoSingleton<ServerManager>.Instance.Send("ignoreFriend", jsonData, "ignoreFriend");
		}

		/// <summary>
		/// Sends all the given friends in one request, with no local checks. An empty list still
		/// sends an empty heroUUIDList.
		/// </summary>
		public void DeleteFriend(List<FriendInfo> friendList)
		{
			JsonData uuidList = new JsonData();
			uuidList.SetJsonType(JsonType.Array);
			for (int i = 0; i < friendList.Count; i++)
			{
				JsonData friendData = new JsonData();
				friendData["HeroUUID"] = friendList[i].UUID;
				uuidList.Add(friendData);
			}
			JsonData requestData = new JsonData();
			requestData["myUUID"] = User.Me.CurHero.HeroUUID;
			requestData["heroUUIDList"] = uuidList;
			MonoSingleton<ServerManager>.Instance.Send("deleteFriend", requestData, "deleteFriend");
		}

		/// <summary>
		/// The reply is handled by HandleRefreshRecommendFriendList, the same method the login
		/// refresh uses, so it must carry a RecomFriendList array.
		/// </summary>
		public void SendRefreshRecFriend()
		{
			JsonData jsonData = new JsonData();
			jsonData["myUUID"] = User.Me.CurHero.HeroUUID;
			MonoSingleton<ServerManager>.Instance.Send("refreshRecomFriend", jsonData, "refreshRecomFriend");
		}

		/// <summary>
		/// The three overloads differ only in the IsRankData flag. HandleShowFriend reads that flag
		/// back from the reply's simpleInfo to decide whether the popup gets a PvpRank entry.
		/// </summary>
		public void ShowSimpleInfo(FriendInfo theFriend)
		{
			JsonData jsonData = new JsonData();
			jsonData["HeroUUID"] = theFriend.UUID;
			jsonData["IsRankData"] = false;
			MonoSingleton<ServerManager>.Instance.Send("getSimpleInfo", jsonData, "getSimpleInfo");
		}

        /// <summary>
        /// Only this overload sets IsRankData to true.
        /// </summary>
        public void ShowSimpleInfo(string HeroUUID)
        {
            JsonData jsonData = new JsonData();
            jsonData["HeroUUID"] = HeroUUID;
            jsonData["IsRankData"] = true;
            MonoSingleton<ServerManager>.Instance.Send("getSimpleInfo", jsonData, "getSimpleInfo");
        }

		public void ShowSimpleInfo(FriendRequestInfo theFriend)
		{
			JsonData jsonData = new JsonData();
			jsonData["HeroUUID"] = theFriend.UUID;
			jsonData["IsRankData"] = false;
			MonoSingleton<ServerManager>.Instance.Send("getSimpleInfo", jsonData, "getSimpleInfo");
		}

		/// <summary>
		/// Every reply to the listed events must contain an isSuccess key. The handler is cleared
		/// on both paths, so a later unlisted event cannot rerun it. On failure the server's error
		/// text is shown and no list changes.
		/// </summary>
		private void HandleServerCallBackMethod(JsonData data)
		{
			bool flag = (bool)data["isSuccess"];
			if (flag)
			{
				this.HandleServerCallBack(data);
				this.HandleServerCallBack = null;
			}
			else
			{
				this.HandleServerCallBack = null;
				string text = data["error"].ToString();
				MessageHelper.ShowShortMessage(new string[]
				{
					text
				});
			}
		}

		/// <summary>
		/// Likability is parsed before the lookup, so the reply must carry it even when the friend
		/// is gone. The send allowance is decremented only if the friend is still in FriendsList,
		/// but the success toast and the change event with value 1 fire either way.
		/// </summary>
		private void HandleSendFriendCoin(JsonData data)
		{
			string uuid = data["HeroUUID"].ToString();
			FriendInfo friendInfo = this.FriendsList.Find((FriendInfo f) => f.UUID == uuid);
			int likeability = int.Parse(data["Likability"].ToString());
			if (friendInfo != null)
			{
				friendInfo.IsSendToday = true;
				Singleton<DailyDataManager>.Instance.LeftFriCoinSendTime -= 1;
				friendInfo.Likability = likeability;
			}
			MessageHelper.ShowShortMessage(new string[]
			{
				Localization.Get("sendFriendCoinSuccess")
			});
			Singleton<UserDataEventManager>.Instance.OnValueChange(null, 1, "sendFriendCoin");
		}

		/// <summary>
		/// Marks the friend Received, adds the configured per-send coin amount to the current hero
		/// and uses up one receive. A missing friend changes nothing but still gets the toast and
		/// the event.
		/// </summary>
		private void HandleReceiveFriendCoin(JsonData data)
		{
			string uuid = data["HeroUUID"].ToString();
			FriendInfo friend = this.FriendsList.Find((FriendInfo f) => f.UUID == uuid);
			if (friend != null)
			{
				friend.ReceiveState = ReceiveState.Received;
				HeroInfo curHero = User.Me.CurHero;
				curHero.FriendCoin += Singleton<CommonData>.Instance.SendFriendCoinNumOnce;
				Singleton<DailyDataManager>.Instance.LeftFriCoinReceiveTime -= 1;
			}
			MessageHelper.ShowShortMessage(new string[]
			{
				Localization.Get("receiveFriendCoinSuccess")
			});
			Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "receiveFriendCoin");
		}

		/// <summary>
		/// The search reply has the recommended-player shape, so SearchedFriend has ReceiveState
		/// NotAvailable and zero likability.
		/// </summary>
		private void HandleSearchFriend(JsonData data)
		{
			this.SearchedFriend = this.CreateRecomFriendInfo(data);
			Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "searchFriend");
		}

		/// <summary>
		/// Marks each accepted UUID in the recommended list as applied, so later bulk sends skip
		/// it. Clears the search result if it was one of them.
		/// </summary>
		private void HandleSendFriendRequest(JsonData data)
		{
			JsonData jsonData = data["HeroUUIDList"];
			for (int i = 0; i < jsonData.Count; i++)
			{
				string uuid = jsonData[i]["HeroUUID"].ToString();
				FriendInfo friendInfo = this.RecommendFriendList.Find((FriendInfo f) => f.UUID == uuid);
				if (friendInfo != null)
				{
					this.RecommendFriendList.Find((FriendInfo t) => t.UUID == friendInfo.UUID).IsApply = true;
				}
				if (this.SearchedFriend != null && this.SearchedFriend.UUID == uuid)
				{
					this.SearchedFriend = null;
				}
			}
			MessageHelper.ShowShortMessage(new string[]
			{
				Localization.Get("sendFriendRequestSuccess")
			});
			Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "sendFriendRequest");
		}

		private void HandleDeleteFriend(JsonData data)
		{
			JsonData jsonData = data["HeroUUIDList"];
			for (int i = 0; i < jsonData.Count; i++)
			{
				// A UUID not in FriendsList finds null, and List.Remove of null removes nothing
				// and returns false.
				string uuid = jsonData[i]["HeroUUID"].ToString();
				FriendInfo friend = this.FriendsList.Find((FriendInfo f) => f.UUID == uuid);
				this.FriendsList.Remove(friend);
			}
			MessageHelper.ShowShortMessage(new string[]
			{
				Localization.Get("deleteFriendSuccess")
			});
			Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "deleteFriend");
		}

		/// <summary>
		/// The reply carries the full friend record plus the friendRequestId that PassFriendRequest
		/// sent, and the matching request leaves FriendRequestList.
		/// </summary>
		private void HandleAddFriend(JsonData data)
		{
			FriendInfo item = this.CreateFriendInfo(data);
			this.FriendsList.Add(item);
			string requestId = data["friendRequestId"].ToString();
			FriendRequestInfo friendRequestInfo = this.FriendRequestList.Find((FriendRequestInfo fr) => fr.FriendRequestId == requestId);
			this.FriendRequestList.Remove(friendRequestInfo);
			MessageHelper.ShowShortMessage(new string[]
			{
				Localization.Get("addFriendSuccess")
			});
			Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "addFriend");
		}

		/// <summary>
		/// Removes the request named by the reply's friendRequestId. An unknown id leaves the list
		/// unchanged.
		/// </summary>
		private void HandleIgnoreFriend(JsonData data)
		{
			string friendRequestId = data["friendRequestId"].ToString();
			FriendRequestInfo friendRequest = this.FriendRequestList.Find((FriendRequestInfo t) => t.FriendRequestId == friendRequestId);
			this.FriendRequestList.Remove(friendRequest);
			Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ignoreFriend");
		}

		/// <summary>
		/// Pushed request, appended without a duplicate check and announced as newFriendRequest.
		/// </summary>
		private void HandleNewFriendRequest(JsonData data)
		{
			FriendRequestInfo item = this.CreateFriendRequestInfo(data);
			this.FriendRequestList.Add(item);
			Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "newFriendRequest");
		}

		/// <summary>
		/// Push for a newly added friend. A UUID already in FriendsList is skipped, and no change
		/// event is raised here.
		/// </summary>
		private void HandleNewFriend(JsonData data)
		{
			FriendInfo newFriend = this.CreateFriendInfo(data);
			FriendInfo friendInfo = this.FriendsList.Find((FriendInfo friend) => friend.UUID == newFriend.UUID);
			if (friendInfo == null)
			{
				this.FriendsList.Add(newFriend);
				MessageHelper.ShowShortMessage(new string[]
				{
					newFriend.Name + "通过了你的好友请求！"
				});
			}
		}

		/// <summary>
		/// Builds a PvpSimpleInfo from simpleInfo and fills its genius, fashion, pet and guild
		/// parts. Opens the same popup, with or without a PvpRank entry depending on IsRankData.
		/// </summary>
		private void HandleShowFriend(JsonData data)
		{
			JsonData jsonData = data["simpleInfo"];
			PvpSimpleInfo pvpSimpleInfo = new PvpSimpleInfo(jsonData);
			pvpSimpleInfo.RefreshGeniusSlot(jsonData);
			pvpSimpleInfo.RefreshFashionData(jsonData);
			pvpSimpleInfo.RefreshPetData(jsonData);
			pvpSimpleInfo.RefreshGuildData(jsonData);
			bool flag = (bool)jsonData["IsRankData"];
			if (flag)
			{
				Singleton<MMUIManager>.Instance.OpenWindow("CommonHeroInfoPopup", MMUIHelper.Hash(new object[]
				{
					"Hero",
					pvpSimpleInfo,
					"GeniusList",
					pvpSimpleInfo.GeniusSlotInfo,
					"PvpRank",
					"111"
				}));
			}
			else
			{
				Singleton<MMUIManager>.Instance.OpenWindow("CommonHeroInfoPopup", MMUIHelper.Hash(new object[]
				{
					"Hero",
					pvpSimpleInfo,
					"GeniusList",
					pvpSimpleInfo.GeniusSlotInfo
				}));
			}
		}

		/// <summary>
		/// The payload must hold FriendList, FriendRequestList and RecomFriendList. A value that is
		/// not an array only logs an error and keeps that list's old contents. Only the recommended
		/// rebuild raises a change event.
		/// </summary>
		private void HandleLoginOrRefreshEvent(JsonData data)
		{
			this.HandleRefreshFriendsList(data);
			this.HandleRefreshFriendRequestList(data);
			this.HandleRefreshRecommendFriendList(data);
		}

		/// <summary>
		/// Clears and refills only when FriendList is an array.
		/// </summary>
		private void HandleRefreshFriendsList(JsonData data)
		{
			JsonData jsonData = data["FriendList"];
			if (jsonData.GetJsonType() == JsonType.Array)
			{
				this.FriendsList.Clear();
				for (int i = 0; i < jsonData.Count; i++)
				{
					FriendInfo item = this.CreateFriendInfo(jsonData[i]);
					this.FriendsList.Add(item);
				}
			}
			else
			{
				UnityEngine.Debug.LogError("Invalid jsonArray data when refresh frineds");
			}
		}

		private void HandleRefreshFriendRequestList(JsonData data)
		{
			JsonData jsonData = data["FriendRequestList"];
			if (jsonData.GetJsonType() == JsonType.Array)
			{
				this.FriendRequestList.Clear();
				for (int i = 0; i < jsonData.Count; i++)
				{
					FriendRequestInfo item = this.CreateFriendRequestInfo(jsonData[i]);
					this.FriendRequestList.Add(item);
				}
			}
			else
			{
				UnityEngine.Debug.LogError("Invalid jsonArray data when refresh friend request");
			}
		}

		/// <summary>
		/// Also serves as the reply handler for refreshRecomFriend. Raises refreshRecFriendList
		/// only after a rebuild.
		/// </summary>
		private void HandleRefreshRecommendFriendList(JsonData data)
		{
			JsonData jsonData = data["RecomFriendList"];
			if (jsonData.GetJsonType() == JsonType.Array)
			{
				this.RecommendFriendList.Clear();
				for (int i = 0; i < jsonData.Count; i++)
				{
					FriendInfo item = this.CreateRecomFriendInfo(jsonData[i]);
					this.RecommendFriendList.Add(item);
				}
				Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "refreshRecFriendList");
			}
			else
			{
				UnityEngine.Debug.LogError("Invalid jsonArray data when refresh recommend friend request");
			}
		}

		/// <summary>
		/// HeroUUID, Name, HeroType, Power, CurLevel, OfflineTime, IsSendToday and ReceiveState are
		/// required. Likability, UpgradeLevel, CardType and Privilege default to 0 when absent.
		/// int.Parse and Enum.Parse throw on text they cannot read, and HeroType must name or
		/// number a HeroType member.
		/// </summary>
		private FriendInfo CreateFriendInfo(JsonData data)
		{
			string uuid = data["HeroUUID"].ToString();
			string name = data["Name"].ToString();
			HeroType hero_type = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
			int power = int.Parse(data["Power"].ToString());
			int num = int.Parse(data["CurLevel"].ToString());
			int likeability = 0;
			if (((IDictionary)data).Contains("Likability"))
			{
				likeability = int.Parse(data["Likability"].ToString());
			}
			int upgradeLevel = 0;
			if (((IDictionary)data).Contains("UpgradeLevel"))
			{
				upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
			}
			int cardType = 0;
			if (((IDictionary)data).Contains("CardType"))
			{
				cardType = int.Parse(data["CardType"].ToString());
			}
			int privilege = 0;
			if (((IDictionary)data).Contains("Privilege"))
			{
				privilege = int.Parse(data["Privilege"].ToString());
			}
			DateTime offlineTime = TimeHelper.TimeStampToDateTime(data["OfflineTime"].ToString());
			bool isSend = (bool)data["IsSendToday"];
			// Arrives as an integer and is cast to the ReceiveState enum in the constructor.
			int receiveState = int.Parse(data["ReceiveState"].ToString());
			FriendInfo result = new FriendInfo(uuid, name, hero_type, power, num, offlineTime, isSend, receiveState, likeability, cardType, privilege, upgradeLevel);
			return result;
		}

		/// <summary>
		/// Reads the same profile fields as a friend, minus likability and coin data, plus the
		/// required RequestId that accept and ignore replies match on.
		/// </summary>
		private FriendRequestInfo CreateFriendRequestInfo(JsonData data)
		{
			string friendRequestId = data["RequestId"].ToString();
			string uuid = data["HeroUUID"].ToString();
			string name = data["Name"].ToString();
			HeroType hero_type = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
			int power = int.Parse(data["Power"].ToString());
			int curLevel = int.Parse(data["CurLevel"].ToString());
			int upgradeLevel = 0;
			if (((IDictionary)data).Contains("UpgradeLevel"))
			{
				upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
			}
			int cardType = 0;
			if (((IDictionary)data).Contains("CardType"))
			{
				cardType = int.Parse(data["CardType"].ToString());
			}
			int privilege = 0;
			if (((IDictionary)data).Contains("Privilege"))
			{
				privilege = int.Parse(data["Privilege"].ToString());
			}
			DateTime offlineTime = TimeHelper.TimeStampToDateTime(data["OfflineTime"].ToString());
			FriendRequestInfo result = new FriendRequestInfo(friendRequestId, uuid, name, hero_type, power, curLevel, offlineTime, cardType, privilege, upgradeLevel);
			return result;
		}

		/// <summary>
		/// Builds recommended and searched players. They have no likability or coin fields, so the
		/// short constructor sets ReceiveState to NotAvailable. isApply is optional and stays false
		/// when absent.
		/// </summary>
		private FriendInfo CreateRecomFriendInfo(JsonData data)
		{
			string uuid = data["HeroUUID"].ToString();
			string name = data["Name"].ToString();
			HeroType hero_type = (HeroType)Enum.Parse(typeof(HeroType), data["HeroType"].ToString());
			int power = int.Parse(data["Power"].ToString());
			int num = int.Parse(data["CurLevel"].ToString());
			int upgradeLevel = 0;
			if (((IDictionary)data).Contains("UpgradeLevel"))
			{
				upgradeLevel = int.Parse(data["UpgradeLevel"].ToString());
			}
			int cardType = 0;
			if (((IDictionary)data).Contains("CardType"))
			{
				cardType = int.Parse(data["CardType"].ToString());
			}
			int privilege = 0;
			if (((IDictionary)data).Contains("Privilege"))
			{
				privilege = int.Parse(data["Privilege"].ToString());
			}
			DateTime offlineTime = TimeHelper.TimeStampToDateTime(data["OfflineTime"].ToString());
			FriendInfo friendInfo = new FriendInfo(uuid, name, hero_type, power, num, offlineTime, cardType, privilege, upgradeLevel);
			if (((IDictionary)data).Contains("isApply"))
			{
				friendInfo.IsApply = bool.Parse(data["isApply"].ToString());
			}
			return friendInfo;
		}

		/// <summary>
		/// Signature shared by every reply handler stored in HandleServerCallBack.
		/// </summary>
		private delegate void HandleServerCallBackDelegate(JsonData data);
	}
}
