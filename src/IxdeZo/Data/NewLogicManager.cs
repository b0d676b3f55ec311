/*
 * Tracks which game features have something new or claimable for the current hero, the flags
 * behind notification badges, and tells listeners through NewLogicEvent when to read them again.
 * Two kinds of state sit side by side: fields and lists that the Update methods rebuild, and
 * getters that query other managers on every read. InitEventListener hooks UIResponceOnValueChange
 * to UserDataEventManager, and that handler maps each value-change key to the Update methods it
 * affects. Refresh runs most of the Update methods in one pass. Each Update method recomputes what
 * it caches and then raises NewLogicEvent with its own key string, so listeners should read the
 * flags after that event arrives.
 */
using System;
using System.Collections.Generic;
using FensaVel;
using FensaVel.Guider;

namespace IxdeZo.Data
{
    public class NewLogicManager : Singleton<NewLogicManager>, IValueChangeEventListener
    {
        /// <summary>
        /// Listeners receive only a key string naming which group of flags changed, such as
        /// NewEquipDataChange or NewMail; the flags themselves are read back from this manager.
        /// </summary>
        public delegate void NewLogicEventHandler(string key);

        public event NewLogicEventHandler NewLogicEvent;

        /// <summary>
        /// Every Update method funnels through here; with no subscribers the null check makes the
        /// call a no-op.
        /// </summary>
        public void OnNewLogicEvent(string key)
        {
            if (NewLogicEvent != null)
            {
                NewLogicEvent(key);
            }
        }

        public bool IsCastleNew
        {
            get
            {
                // Below stage 16 the castle badge is off whatever else is pending: MaxStage 15
                // returns false, while MaxStage 16 goes on to the checks.
                if (Singleton<GameStatisticsData>.Instance.MaxStage <= 15)
                {
                    return false;
                }
                // True if any listed source is pending; card and VIP rewards count only while
                // purchases are open. Mail, pets and jewels are not part of this aggregate. Every
                // term is a live getter except HaveNewGenius and HaveAvailableGenius, which are
                // the fields last set by UpdateGeniusLogicData.
                return hasNewSign ||
				      HasNewApply ||
                       HasNewStoreReward || HasNewPetDrawing||
                       HasNewActivity || (HasNewCard && Singleton<SDKPayMentManager>.Instance.IsPurchaseOpen)||
				       (HasNewOfflineReward || HasNewHappySeven||
					    HaveNewGenius || HaveAvailableGenius) || (HasNewVipReward&& Singleton<SDKPayMentManager>.Instance.IsPurchaseOpen)||
                       HasFriendsReward;
            }
        }

        public override void InitEventListener()
        {
            // Without this subscription no value-change key reaches UIResponceOnValueChange, and
            // the cached flags change only through explicit Refresh or Update calls.
            Register(Singleton<UserDataEventManager>.Instance);
        }

        #region  initial login update list
        /// <summary>
        /// Recomputes the cached flags and fires the matching events in this order. Privilege, pet
        /// and jewel updates are not included, so their events fire only from
        /// UIResponceOnValueChange.
        /// </summary>
        public void Refresh()
        {
            UpdateEquipLogicData();
            UpdateRefineLogicData();
            UpdateMakeEquipLogicData();
            UpdateSkillLogicData();
            UpdateGeniusLogicData();
            UpdateMailLogicData();
            UpdateArtifactLogicData();
            UpdateAttriLogicData();
            UpdateBagFullLogicData();
            UpdateUpgradeLogicData();
            UpdateTaskLogicData();
            UpdateStoreLogicData();
            UpdateSignLogicData();
            UpdateFriendLogicData();
            UpdateMailLogicData();
            UpdateActivityLogicData();
            UpdateCardLogicdata();
            UpdateFashionLogicData();
        }
        #endregion

        #region  bag full
        public bool IsBagFull
        {
            // Full when the bag holds at least as many items as its capacity, e.g. 50 items with
            // capacity 50. The value is computed on each read, so UpdateBagFullLogicData only
            // needs to raise the event.
            get { return User.Me.CurHero.BagEquipList.Count >= User.Me.CurHero.BagCapacity; }
        }
        public void UpdateBagFullLogicData()
        {
            OnNewLogicEvent("BagFullLogic");
        }
        #endregion

        #region  new equip
        /// <summary>
        /// Rebuilt by UpdateEquipLogicData: the bag items flagged IsNew, and the distinct positions
        /// they occupy.
        /// </summary>
        public List<EquipInfo> NewEquipList = new List<EquipInfo>();
        public List<EquipPos> NewEquipPosList = new List<EquipPos>();
        public bool HaveNewEquip;
     

        public void UpdateEquipLogicData()
        {
            NewEquipList.Clear();
            NewEquipPosList.Clear();
            // FindAll returns a new list that replaces NewEquipList, so a reference taken before
            // this call keeps the earlier contents.
            NewEquipList = User.Me.CurHero.BagEquipList.FindAll(equip => equip.IsNew == true);
            HaveNewEquip = NewEquipList.Count > 0 ? true : false;
            // Positions are de-duplicated in first-seen order: two new items at one position and
            // one at another give two entries.
            foreach (var equipInfo in NewEquipList)
            {
                if (!NewEquipPosList.Contains(equipInfo.EquipPosition))
                {
                    NewEquipPosList.Add(equipInfo.EquipPosition);
                }
            }

            OnNewLogicEvent("NewEquipDataChange");
        }
        #endregion
        #region new artifact
        /// <summary>
        /// True when the Artifact module is unlocked and some artifact can be activated or doubled.
        /// </summary>
        public bool HaveNewActivate=false;
        public void UpdateArtifactLogicData()
        {
            // Cleared first so a locked module reads as nothing pending; the early return below
            // then skips the NewArtifactDataChange event.
            HaveNewActivate = false;
			if(!GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Artifact))
				return;
            foreach (var each in User.Me.CurHero.ArtifactList)
            {
                // Stops at the first match because only the flag is kept, not a list.
                if (each.CanActivate || each.CanDouble)
                {
                    HaveNewActivate = true;
                    break;
                }
				
			}

			OnNewLogicEvent("NewArtifactDataChange");
		}
		#endregion

		#region  new refine
		public bool HaveNewRefine;
        /// <summary>
        /// Positions whose refine can level up, that hold equipment and whose refine is not past
        /// the hero level; rebuilt on each update.
        /// </summary>
        public List<EquipPos> RefinePosList = new List<EquipPos>();
        public void UpdateRefineLogicData()
        {
            HaveNewRefine = false;
            RefinePosList.Clear();
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Refine))
            {
                foreach (var each in User.Me.CurHero.PosRefineData)
                {
                    // All three conditions must hold: an empty slot or a refine already over the
                    // hero level does not light the badge for that position.
                    if (each.Value.CanLevelUp && User.Me.CurHero.EquipedList[each.Key] !=null && !each.Value.IsOverHeroLevel)
                    {
                        HaveNewRefine = true;
                        RefinePosList.Add(each.Key);
                    }
                }
            }

            OnNewLogicEvent("NewRefineDataChange");
        }
        #endregion
		/// <summary>
		/// Set when any make-equip entry is non-null and flagged IsNew; null entries are skipped.
		/// </summary>
		public bool HaveNewMakeEquip;
        #region new make equip
        public void UpdateMakeEquipLogicData()
        {
            HaveNewMakeEquip = false;
            foreach (var i in User.Me.CurHero.MakeEquipList.Values)
            {
                if (i != null && i.IsNew)
                {
                    HaveNewMakeEquip = true;
                    break;
                }
            }
            OnNewLogicEvent("NewMakeEquipDataChange");
        }
        #endregion

        #region new genius
        public bool HaveNewGenius;
        public bool HaveAvailableGenius;

        /// <summary>
        /// Owned geniuses that can level up. GeniusToUnlock holds geniuses from the full catalogue
        /// that the hero lacks and whose IsLevelUpAvailable is set.
        /// </summary>
        public List<GeniusInfo> GeniusToLevelUp = new List<GeniusInfo>();
        public List<GeniusInfo> GeniusToUnlock = new List<GeniusInfo>();
        public List<GeniusInfo> AvailableGeniusList = new List<GeniusInfo>();//can equip
        
        public void UpdateGeniusLogicData()
        {
            // Every output is reset first, so a locked Genius module leaves all flags false and
            // all lists empty while the event still fires.
            HaveNewGenius = false;
            HaveAvailableGenius = false;
            GeniusToLevelUp.Clear();
            GeniusToUnlock.Clear();
            AvailableGeniusList.Clear();
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Genius))
            {
                // One pass over the owned geniuses fills two lists, since a genius can be both
                // ready to level up and unequipped.
                foreach (GeniusInfo gi in User.Me.CurHero.GeniusList)
                {
                    if (gi.IsLevelUpAvailable)
                    {
                        HaveNewGenius = true;
                        GeniusToLevelUp.Add(gi);
                    }
                    if (!gi.IsEquiped)
                    {
                        AvailableGeniusList.Add(gi);
                    }
                }
                // Scans the whole catalogue for entries the hero lacks; either loop can set
                // HaveNewGenius.
                foreach (GeniusInfo gi in Singleton<GeniusManager>.Instance.AllGeniusList)
                {
                    if (!User.Me.CurHero.ContainsGenius(gi))
                    {
                        if (gi.IsLevelUpAvailable)
                        {
                            HaveNewGenius = true;
                            GeniusToUnlock.Add(gi);
                        }
                    }
                }
                // Counts empty slots among the unlocked ones, indexed from 1 to UnlockedGeniusNum
                // inclusive.
                int num = 0;
                for (int i = 1; i <= User.Me.CurHero.UnlockedGeniusNum; i++)
                {
                    if (User.Me.CurHero.GeniusSlotInfo[i] == null)
                    {
                        num++;
                    }
                }
                // Needs an empty slot and enough unequipped geniuses to fill every empty slot.
                // With 2 empty slots, 1 unequipped genius gives false and 2 give true; with no
                // empty slot the result is false.
                if (num <= AvailableGeniusList.Count && num > 0)
                {
                    HaveAvailableGenius = true;
                }
            }
            OnNewLogicEvent("NewGeniusLogicDataChange");
        }
        #endregion

        #region new skill
        /// <summary>
        /// Set by UpdateSkillLogicData when a selected skill can level up or a missing skill can be
        /// unlocked.
        /// </summary>
        public bool HaveNewSkill;
        public List<SkillInfo> SkillToLevelUp = new List<SkillInfo>();
        public List<SkillInfo> SkillToUnlock = new List<SkillInfo>();
       
        public void UpdateSkillLogicData()
        {
            HaveNewSkill = false;
            SkillToLevelUp.Clear();
            SkillToUnlock.Clear();
            if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Skill))
            {
                foreach (var si in User.Me.CurHero.SkillList)
                {
                    // Only selected skills count, and only when leveling would not take them past
                    // the hero level.
                    if (si.CanLevelUp && si.IsSelect && !si.IsOverHeroLevel)
                    {
                        HaveNewSkill = true;
                        SkillToLevelUp.Add(si);
                    }
                }
                // The full skill set for the hero's type; skills the hero already has are skipped,
                // and the rest go to SkillToUnlock if CanUnlock is set.
                List<SkillInfo> skillInfoList = Singleton<SkillManager>.Instance.GetHeroAllSkillList(
                    User.Me.CurHero.HeroType);
                foreach (var si in skillInfoList)
                {
                    if (!User.Me.CurHero.ContainsSkill(si))
                    {
                        if (si.CanUnlock)
                        {
                            HaveNewSkill = true;
                            SkillToUnlock.Add(si);
                        }
                    }
                }
            }
            OnNewLogicEvent("NewSkillLogicDataChange");
        }
        #endregion

        #region new attri
        public bool HaveNewAttriPoint
        {
            get
            {
                if (!GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Attribute))
                {
                    return false;
                }
                // Counts both unspent and unsaved points, so 0 left plus 2 unsaved still reads
                // true.
                return User.Me.CurHero.LeftAttribute+User.Me.CurHero.UnSavedAttriNum > 0;
            }
        }

        public void UpdateAttriLogicData()
        {
            OnNewLogicEvent("NewAttriLogicDataChange");
        }
        #endregion

        #region new upgrade
        public bool IsUpgradeAvailable
        {
            // False once the upgrade is at its maximum, even if UpgradeManager reports an upgrade
            // available.
            get { return Singleton<UpgradeManager>.Instance.IsUpgradeAvailable&&!Singleton<UpgradeManager>.Instance.IsMax; }
        }

        public void UpdateUpgradeLogicData()
        {
            OnNewLogicEvent("NewUpgrade");
        }
        #endregion

        #region new task
        public int AvailableTaskNum
        {
            get
            {
                // Sum of claimable achievement and daily tasks; HasAvailableTask is true for any
                // positive sum.
                return Singleton<EDTaskManager>.Instance.AchievementAvailableNum +
                           Singleton<EDTaskManager>.Instance.DailyAvailableNum;
            }
        }
        public bool HasAvailableTask
        {
            get { return AvailableTaskNum > 0; }
        }

        public bool HasNewHappySeven
        {
            get
            {
                // The checks run in order. A fully closed seven-day event gives false. The
                // activity part being closed while the seven-day event is still open gives true.
                // Otherwise some entry must be pending.
                if (Singleton<HappySevenDayManager>.Instance.IsSevenDayClose)
                {
                    return false;
                }

                if (Singleton<HappySevenDayManager>.Instance.IsActivityClose && (!Singleton<HappySevenDayManager>.Instance.IsSevenDayClose))
                {
                    return true;
                }

                // Pending means the entry opened on or before the current day, is completed and
                // has not yet been received.
                var actInfo = Singleton<HappySevenDayManager>.Instance.AllHappySevenActivityInfo.Find(
                         t => t.OpenDay <= Singleton<HappySevenDayManager>.Instance.OpenDay && t.IsCompleted && !t.IsReceived && !Singleton<HappySevenDayManager>.Instance.IsActivityClose);
                if (actInfo == null)
                {
                    return false;
                }
                return true;
            }
        }
        public void UpdateTaskLogicData()
        {
            OnNewLogicEvent("NewTaskGet");
        }
        #endregion
        #region new store

        public bool HasNewStoreReward
        {
            // Genius store rewards count when today's free draw is available or the ten-free
            // reward has not been taken, and only after the Genius module unlocks.
            get { return (Singleton<GeniusStoreManager>.Instance.IsTodayFree==true || Singleton<GeniusStoreManager>.Instance.IsTenFreeGet==false) &&GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Genius); }
        }

        public bool HasNewPetDrawing
        {
            // A free single pet draw counts only once the PetCommon module is unlocked.
            get { return Singleton<PetDrawingManager>.Instance.IsDrawingOnceFree && GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon);}
        }

        public void UpdateStoreLogicData()
        {
            OnNewLogicEvent("NewStoreReward");
        }
        #endregion
        #region new friends

        public bool HasFriendsReward
        {
            get {
                bool temp = false;
                if (Singleton<DailyDataManager>.Instance.LeftFriCoinReceiveTime <= 0)//屏蔽可领取好友金币的红点
                {
                    return false;
                }
                // Any friend whose coin reward is Available sets the flag, and the loop stops at
                // the first one.
                foreach (FriendInfo each in Singleton<FriendsManager>.Instance.FriendsList)
                {
                    if (each.ReceiveState == ReceiveState.Available)
                    {
                        temp = true;
                        break;
                    }
                }
               return temp;
            }
        }

        public bool HasNewApply
        {
            // Any pending friend request counts.
            get { return Singleton<FriendsManager>.Instance.FriendRequestList.Count > 0; }
        }

        public void UpdateFriendLogicData()
        {
            OnNewLogicEvent("NewFriend");
        }

		#endregion

		#region new Fashion
		/// <summary>
		/// Rebuilt by UpdateFashionLogicData: the distinct positions of bag fashion items flagged
		/// IsNew, in first-seen order.
		/// </summary>
		public List<FashionPos> NewFashionPos = new List<FashionPos>();
		public bool HaveNewFashion;
		public void UpdateFashionLogicData()
		{
			NewFashionPos.Clear();
			// The matching items are kept only in a local list; callers get the positions and the
			// flag.
			List<FashionInfo> NewFashionList = User.Me.CurHero.BagFashionList.FindAll(fashion => fashion.IsNew == true);
			HaveNewFashion = NewFashionList.Count > 0 ? true : false;
			foreach (var fashionPos in NewFashionList)
			{
				if (!NewFashionPos.Contains(fashionPos.FaPosition))
				{
					NewFashionPos.Add(fashionPos.FaPosition);
				}
			}

			OnNewLogicEvent("NewFashionDataChange");
		}
		#endregion


		#region new signUp

		public bool hasNewSign
        {
            get { return Singleton<SignUpManager>.Instance.isSignUpAvailable; }
        }

        public void UpdateSignLogicData()
        {
            OnNewLogicEvent("NewSignGet");
        }
        #endregion

        #region new mail
        public bool hasNewMail
        {
            get
            {
                // True only when the box reports new mail and at least one listed mail is
                // unreceived. An empty list gives false even if IsNewMailInBox is set.
                foreach (var each in Singleton<MailBoxManager>.Instance.CurrentMailDataList)
                {
                    if (!each.IsReceived && Singleton<MailBoxManager>.Instance.IsNewMailInBox)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
 
        public void UpdateMailLogicData()
        {
            OnNewLogicEvent("NewMail");
        }
        #endregion

        #region new activity

        public bool HasNewActivity
        {
            get
            {
                // Eleven activity getters are ORed here. HasNewOfflineReward is not among them; it
                // is counted directly in IsCastleNew.
                return HasNewFirstBuy || HasNewSevenDay || HasNewPlate || HasNewSumUp || HasNewDailyDiamond ||
                       HasNewPrivilegePlate || HasNewTotalPurchase || HasNewTotalLogin || HasNewFund || HasNewPowerRank||HasNewTotalConsume;
            }
        }

        public bool HasNewFirstBuy
        {
            get
            {
                // Needs a purchase to have been made, the first-buy reward not yet taken, and the
                // first-buy button present in ActivityKeyList.
                return Singleton<SDKPayMentManager>.Instance.HavePurchase &&
                       (Singleton<EDActivityManager>.Instance.IsFirstBuyGet == false&&Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_firstBuy"));
            }
        }

        public bool HasNewSevenDay
        {
            // This getter and most activity getters also require their button key in
            // ActivityKeyList. An activity that is not listed never shows as pending, even when
            // its manager has something.
            get { return Singleton<EDActivityManager>.Instance.HasNewActivity && Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_sevenDay"); }
        }

        public bool HasNewPlate
        {
            get { 
			return Singleton<TurnPlateManager>.Instance.AvailableTimes > 0 && Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_plate"); 
			}
        }

        public bool HasNewSumUp
        {
            get { return Singleton<PurchaseActivityManager>.Instance.HasNewSumUp && Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_sumDiamond"); }
        }

        public bool HasNewDailyDiamond
        {
            get
            {
                return Singleton<PurchaseActivityManager>.Instance.HasNewDailyDiamond && Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_dailyDiamond");
            }
        }

        public bool HasNewPrivilegePlate
        {
            get { return Singleton<PurchaseActivityManager>.Instance.HasNewPrivilegePlate && Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_privilegePlate"); }
        }

        public bool HasNewOfflineReward
        {
            // Needs a reward to be ready and offline rewards to be switched on.
            get { return Singleton<OffLineRewardManager>.Instance.IsRewardAvailable && Singleton<OffLineRewardManager>.Instance.IsOfflineOpen; } 
        }

        public bool HasNewTotalPurchase
        {
            // The three time-limited gift getters are gated by their own time-window flag instead
            // of an ActivityKeyList entry.
            get { return Singleton<TimeLimitedGiftManager>.Instance.HasNewTotalPurchase && Singleton<TimeLimitedGiftManager>.Instance.IsInTotalPurchase; }
        }

        public bool HasNewTotalLogin
        {
            get { 
				return Singleton<TimeLimitedGiftManager>.Instance.HasNewTotalLogin && Singleton<TimeLimitedGiftManager>.Instance.IsInTotalLogin;
			}
        }

        public bool HasNewTotalConsume
        {
            get { return Singleton<TimeLimitedGiftManager>.Instance.HasNewTotalConsume && Singleton<TimeLimitedGiftManager>.Instance.IsInTotalCost; }
        }

        public bool HasNewFund
        {
            get
            {
                return Singleton<DevelopFundManager>.Instance.IsFundAvailable && Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_fund");
            }
        }

        public bool HasNewPowerRank
        {
            get { return Singleton<EDTotalRankManager>.Instance.HasPowerRankPrice && Singleton<EDActivityManager>.Instance.ActivityKeyList.Contains("btn_powerRank"); }
        }

        public void UpdateActivityLogicData()
        {
            OnNewLogicEvent("NewActivity");
        }
        #endregion
        #region new card
        public bool HasNewCard
        {
            get
            {
                // With cards closed nothing counts. Otherwise either card type qualifies if its
                // holder has not claimed today's reward.
                if (!Singleton<MonthCardManager>.Instance.IsCardOpen)
                {
                    return false;
                }
                return (Singleton<MonthCardManager>.Instance.IsMonthCardUser &&
                            !Singleton<MonthCardManager>.Instance.HasTodayMonthCardGet) ||
                       (Singleton<MonthCardManager>.Instance.IsUltraCardUser &&
                            !Singleton<MonthCardManager>.Instance.HasTodayUltraCardGet);
            }
        }

        public void UpdateCardLogicdata()
        {
            OnNewLogicEvent("NewCard");
        }
        #endregion
        #region new privilegeEx
        public bool HasNewVipReward
        {
            get
            {
                // Any privilege reward that is completed but not received counts; the loop returns
                // at the first one.
                foreach (var each in Singleton<PrivilegeManager>.Instance.PrivilegeRewardDic)
                {
                    if (each.Value.IsCompleted && !each.Value.IsReceived)
                    {
                        return true;
                    }
                }

                return false;
            }
        }


        /// <summary>
        /// Refresh does not call this; inside this class it runs only from UIResponceOnValueChange
        /// on purchase or VIP keys.
        /// </summary>
        public void UpdatePrivilegeLogicData()
        {
            OnNewLogicEvent("NewPrivilege");
        }
        #endregion
        #region new pet
        public bool HasNewPet
        {
            get
            {
                if (!GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon))
                {
                    return false;
                }
                foreach (var pet in Singleton<PetManager>.Instance.AllPetList)
                {
                    // Any pet that can raise its star lights the badge on its own.
                    if (pet.Value.IsPetStarAvailable)
                    {
                        return true;
                    }
                }
                // i counts pets across AllPetList that can level up and sit below the hero's
                // level, but it is compared with CurrentPetList.Count. With 3 current pets,
                // exactly 3 qualifying pets light the badge and 2 do not.
                int i = 0;
                foreach (var pet in Singleton<PetManager>.Instance.AllPetList)
                {
                    if (pet.Value.IsPetLevelAvailable && pet.Value.CurrentLevel < User.Me.CurHero.CurLevel)
                    {
                        i++;
                    }
                }

                // A zero count never matches, so an empty CurrentPetList does not light the badge.
                if (i > 0 && i == Singleton<PetManager>.Instance.CurrentPetList.Count)
                {
                    return true;
                }
                // The skill count runs over CurrentPetList only.
                int availableSkillNum = 0;
                foreach (var pet in Singleton<PetManager>.Instance.CurrentPetList)
                {
                    if (pet.IsPetSkillAvailable)
                    {
                        availableSkillNum++;
                    }
                }

                // Same all-pets rule for skills; a zero count never matches.
                if (availableSkillNum > 0 && availableSkillNum == Singleton<PetManager>.Instance.CurrentPetList.Count)
                {
                    return true;
                }
                return false;
            }
        }

        public bool HasAvailablePet
        {
            get
            {
                if (!GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon))
                {
                    return false;
                }
                int num = 0;
                // Counts slots that hold no pet.
                foreach (var item in Singleton<PetManager>.Instance.CurrentPetSlot)
                {
                    if (item.Value == null)
                    {
                        num++;
                    }
                }

                // True when there are at least as many current pets as slots and some slot is
                // empty. With 3 slots and 1 of them empty, 3 pets give true and 2 pets give false.
                if (Singleton<PetManager>.Instance.CurrentPetList.Count >= Singleton<PetManager>.Instance.CurrentPetSlot.Count && num > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public void UpdatePetLogicData()
        {
            OnNewLogicEvent("NewPet");
        }
        #endregion
        #region newJewel

        public int AvailableJewelNum
        {
            get
            {
                // Adds up the counts stored as dictionary values, so 2 of one jewel and 3 of
                // another give 5.
                int sum = 0;
                foreach (var each in Singleton<JewelManager>.Instance.JewelsBag)
                {
                    sum += each.Value;
                }
                return sum;
            }
        }
        public bool HasAvailableJewelSlot
        {
            get
            {
                // True if any equipped item can take a jewel; empty positions are skipped.
                foreach (var each in User.Me.CurHero.EquipedList)
                {
                    if (each.Value != null && each.Value.IsJewelAvailable)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Single-position form of HasAvailableJewelSlot.
        /// </summary>
        public bool HasNewJewelSlot(EquipPos pos)
        {
            return User.Me.CurHero.EquipedList[pos] != null &&
                   User.Me.CurHero.EquipedList[pos].IsJewelAvailable;
        }

        public void UpdateJewelLogicData()
        {
            OnNewLogicEvent("NewJewel");
        }

        #endregion

        #region event register

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            // By standard C# event rules, registering the same source twice makes each change
            // handled twice, and UnRegister removes one subscription.
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }
        #endregion

        #region event function
        /// <summary>
        /// Only the key is used; old and new values are ignored. Each check is a separate if, so
        /// one key can run several updates in the order written. ChangeEquip refreshes refine,
        /// equipment, bag-full and jewel data, and LevelUp refreshes skills, attributes and
        /// activities. Comparisons are exact and case-sensitive.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
			if (key == "ChangeFashion" || key == "GetFashion")
			{
				UpdateFashionLogicData();
			}
			if (key == "Gold" || key == "Refine" || key == "OneKeyRefine" || key == "QuickRefine" || key == "ChangeEquip" || key=="ModuleUnlock")
            {
                UpdateRefineLogicData();
            }
            if (key == "Refine" || key == "OneKeyRefine" || key == "QuickRefine" || key == "UnlockArtifact"|| key== "ArtifactActivate"||key=="CheckArtifact")
            {
                UpdateArtifactLogicData();
            }

            if (key == "Skill_LevelUp" || key == "GainSkill" || key == "EquipSkill" || key == "CurrentHonourChange" || key == "TotalHonourChange" || key == "ModuleUnlock" || key == "ResetSkill" || key == "LevelUp")
            {
                UpdateSkillLogicData();
            }

            if (key == "GetEquip" || key == "ChangeEquip" || key == "Melt_EquipNum")
            {
                UpdateEquipLogicData();
            }
            if (key == "GeFragChange" || key == "GainNewGenius" || key == "EquipGenius" || key == "UnEquipGenius" || key == "GeniusLevelUp" || key == "StageClear")
            {
                UpdateGeniusLogicData();
            }

            if (key == "ConfirmUnsavedAttri" || key == "LevelUp")
            {
                UpdateAttriLogicData();
            }
            if (key == "GetEquip" || key == "ChangeEquip" || key == "Melt")
            {
                UpdateBagFullLogicData();
            }

            // These two run for every key, including keys matched nowhere else, so NewUpgrade and
            // NewTaskGet are raised on each value change.
            UpdateUpgradeLogicData();
            UpdateTaskLogicData();
            if (key == "GoldOnce"||key=="GoldTence" || key=="PurchasePetOnce")
            {
                UpdateStoreLogicData();
            }
            if (key == "ChangeANewPrizeLabel" || key == "GetATotalSignUpPrize" || key == "GetASignUpPrize")
            {
                UpdateSignLogicData();
            }
            if (key == "sendFriendRequest" || key == "addFriend" || key == "deleteFriend" || key == "newFriendRequest" || key == "receiveFriendCoin" || key=="ignoreFriend")
            {
                UpdateFriendLogicData();
            }
            if (key == "RecieveAMail" || key == "getMailList")
            {
                UpdateMailLogicData();
            }
            // Purchases, reward claims, diamonds, level-ups and power changes refresh activities
            // here; StageClear and plate rewards reach the same update further down.
            if (key == "GetActivityReward" || key == "GetFirstBuyReward" || key == "purchaseDiamond" || key == "purchaseMonthCard" ||
                key == "purchaseUltraCard" || key=="GetFirstBuyReward" || key== "GetOfflineReward" || key=="Diamond" || key=="PurchaseDevelopFund" || key=="LevelUp" || key=="TotalPowerChange" || key=="GetRankChestReward")
            {
                UpdateActivityLogicData();

            }
            // Purchase keys fan out across several blocks, so one purchaseMonthCard raises
            // NewActivity, NewPrivilege and NewCard.
            if (key == "purchaseDiamond" || key == "purchaseMonthCard" || key == "purchaseUltraCard" || key=="ReceiveVIP")
            {
                UpdatePrivilegeLogicData();
            }
            if (key == "StageClear" || key == "RushStage" || key == "GetPlateReward" || key == "GetDiamondPlateReward")
            {
                UpdateActivityLogicData();
            }

			if (key == "getMonthCard" || key == "purchaseMonthCard" || key == "getUltraCard" || key == "purchaseUltraCard")
			{
				UpdateCardLogicdata();
			}
			if (key == "AddPetFrag" || key == "UsePetFrag" || key == "ItemChange" || key == "BackPet" || key == "UpPet" || key == "GeneratePet" || key == "PetLevelUpOne" ||
				key == "PetLevelUp" || key == "PetSkillUp")
            {
                // Only the event is raised here; HasNewPet and HasAvailablePet compute their
                // values when they are read.
                UpdatePetLogicData();
            }
            if (key == "JewelChange" || key == "ChangeEquip")
            {
                // ChangeEquip also refreshes jewels because jewel availability is read from the
                // equipped items.
                UpdateJewelLogicData();
            }
        }

        #endregion

    }
}
