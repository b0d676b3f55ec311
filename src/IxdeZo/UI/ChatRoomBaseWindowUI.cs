/*
 * Runs the chat window, which has two modes chosen by ChatRoomDataManager.isInChatRoom: when true
 * the chat lines are shown and the room chooser hidden, and when false the chooser grid is shown
 * and the chat lines hidden. RefreshChatRoomUI redraws the active mode. It turns
 * ChatRoomDataManager's current room or line list into LoopItemData and hands them to a
 * LoopScrollView with a callback that fills ChatRoomColumn or ChatColumn rows.
 * UserDataEventManager events drive redraws and the guild button's label. Refresh events are
 * ignored while the window is inactive, so Open redraws it when shown.
 */
using UnityEngine;
using FensaVel.UI;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel;
using IxdeZo.Utils;
using IxdeZo.Stage;

namespace IxdeZo.UI
{
    /// <summary>
    /// 聊天界面的滚动列表条目数据
    /// </summary>
    public class ChatLineScrollData : LoopItemData
    {
        public ChatLineData thisLine;
        public ChatLineScrollData(ChatLineData chatLine)
        {
            thisLine = chatLine;
        }
    }

    /// <summary>
    /// 房间列表界面的滚动列表条目数据
    /// </summary>
    public class RoomColumnScrollData : LoopItemData
    {
        /// <summary>
        /// rightRoomData is null for a row holding one room, and OnInitRoomsInScrollData uses that
        /// to pick the one-room layout.
        /// </summary>
        public ChatRoomData leftRoomData;
        public ChatRoomData rightRoomData;
        public RoomColumnScrollData(ChatRoomData lrd)
        {
            leftRoomData = lrd;
            rightRoomData = null;
        }
        public RoomColumnScrollData(ChatRoomData lrd, ChatRoomData rrd)
        {
            leftRoomData = lrd;
            rightRoomData = rrd;
        }
    }

    public class ChatRoomBaseWindowUI : MonoBehaviour, IValueChangeEventListener
    {
        GameObject closeButton;
        GameObject roomListButton;             // 右上房间列表按钮
        LoopScrollView roomScroll;             // 房间列表滚动
        GameObject roomParent;
        List<GameObject> roomColumnList = new List<GameObject>();

        UIInput inputField;
        GameObject sendButton;
        LoopScrollView chatScroll;             // 聊天内容滚动
        GameObject chatParent;

        GameObject roomChoosePart;          // 顶部房间选择这块
        GameObject chatLinePart;            // 低部聊天那块

        List<GameObject> chatColumnList = new List<GameObject>();

        GameObject currentRoomnameLabel;
        GameObject arrow;
        GameObject rarrow;

        GameObject guildChatButton;             // 进入公会聊天的按钮

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// The guild keys update isInGuildRoom and the button label even while the window is
        /// inactive; only "RefreshChatRoom" is ignored then.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            if (key == "RefreshChatRoom")
            {
                if (gameObject.activeSelf)
                {
                    RefreshChatRoomUI();
                }
            }
            if (key == "JoinGuildRoom")
            {
                guildChatButton.transform.FindChild("gclabel").gameObject.GetComponent<UILabel>().text = "返回";
                ChatRoomDataManager.Instance.isInGuildRoom = true;
            }
            if (key == "ExitGuildRoom")
            {
                guildChatButton.transform.FindChild("gclabel").gameObject.GetComponent<UILabel>().text = "公会频道";
                ChatRoomDataManager.Instance.isInGuildRoom = false;
            }
        }

        // Use this for initialization
        void Awake()
        {
            // Children must be found before the listeners below are attached to them.
            LoadContent();
            Register(UserDataEventManager.Instance);

            UIEventListener.Get(roomListButton).onClick = OnShowRoomListButtonClick;
            UIEventListener.Get(closeButton).onClick = OnCloseButtonClick;
            UIEventListener.Get(sendButton).onClick = OnSendChatLineButtonClick;
            UIEventListener.Get(guildChatButton).onClick = OnGuildChatButtonClick;
        }

        /// <summary>
        /// 打开此页面要调用的方法
        /// </summary>
        public void Open()
        {
            IxdeZo.Utils.Singleton<StageShell>.Instance.OnChatRoomShow();

            RefreshChatRoomUI();
        }

        /// <summary>
        /// 加载必需的关键性内容，例如控件对象，数据模块
        /// </summary>
        private void LoadContent()
        {
            closeButton = MMUIHelper.FindDeepChild(gameObject, "btn_Close").gameObject;
            roomListButton = MMUIHelper.FindDeepChild(gameObject, "btn_RoomList").gameObject;

            roomParent = MMUIHelper.FindDeepChild(gameObject, "RoomParent").gameObject;
            roomScroll = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "RoomListScroll");

            chatScroll = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "ChatScroll");

            inputField = MMUIHelper.FindDeepChild<UIInput>(gameObject, "InputField");
            sendButton = MMUIHelper.FindDeepChild(gameObject, "btn_Send").gameObject;

            chatParent = MMUIHelper.FindDeepChild(gameObject, "ChatLineParent").gameObject;

            roomChoosePart = MMUIHelper.FindDeepChild(gameObject, "RoomChooseBg").gameObject;
            chatLinePart = MMUIHelper.FindDeepChild(gameObject, "ChatBg").gameObject;

            currentRoomnameLabel = MMUIHelper.FindDeepChild(gameObject, "RoomnameLabel").gameObject;
            arrow = MMUIHelper.FindDeepChild(gameObject, "arrow").gameObject;
            rarrow = MMUIHelper.FindDeepChild(gameObject, "rarrow").gameObject;

            guildChatButton = MMUIHelper.FindDeepChild(gameObject, "btn_GuildChat").gameObject;
        }

        /// <summary>
        /// 显示房间列表按钮
        /// </summary>
        private void OnShowRoomListButtonClick(GameObject button)
        {
            // When the flag is false (chooser shown), this sets it true and raises
            // "RefreshChatRoom", whose handler redraws in chat-line mode; when it is true, this
            // only requests the room list from the server.
            if (!ChatRoomDataManager.Instance.isInChatRoom)
            {
                // 从聊天界面向房间界面切的时候发送的这个，
                ChatRoomDataManager.Instance.isInChatRoom = true;
                UserDataEventManager.Instance.OnValueChange(1, 1, "RefreshChatRoom");
            }
            else
            {
                ChatRoomDataManager.Instance.GetRoomListDataFromServer();
            }

        }

        private void OnCloseButtonClick(GameObject button)
        {
            // Deactivating first means later "RefreshChatRoom" events are skipped until Open is
            // called again.
            gameObject.SetActive(false);
            IxdeZo.Utils.Singleton<StageShell>.Instance.OnChatRoomClose();
            UserDataEventManager.Instance.OnValueChange(1, 1, "CloseChatRoomUI");
        }

        private void OnSendChatLineButtonClick(GameObject button)
        {
            // Reads the displayed label text rather than the input value; text that is empty or
            // made only of spaces returns early without clearing the input.
            string tempContent = inputField.label.text;
            string checkContent = tempContent.Replace(" ", string.Empty);
            if (string.IsNullOrEmpty(checkContent))
            {
                return;
            }
            else
            {
                // Forbidden words are handled by CopeWithForbiddenWord before the message is
                // built; the sender UUID string is parsed with int.Parse, which throws on
                // non-numeric text.
                string copedWithForbContent = RandomNameManager.Instance.CopeWithForbiddenWord(tempContent);

                // 生成ChatLineData
                int tempContentType = 1;
                string tempSenderName = User.Me.CurHero.HeroName;
                int tempSenderUUID = int.Parse(User.Me.CurHero.HeroUUID);

                // Sending is skipped when the text equals the hint written by ResetInputFieldHint,
                // so the two strings must stay identical.
                if (copedWithForbContent != "    点此输入聊天内容")
                {
                    ChatLineData temp = new ChatLineData(tempSenderName, tempContentType, copedWithForbContent, tempSenderUUID);

                    // 调用网络调用接口，传ChatLineData，发送数据
                    ChatRoomDataManager.Instance.SendAChatMessage(temp);
                }
            }

            // Reached after sending, and also when the text matched the hint.
            inputField.value = string.Empty;
        }

        /// <summary>
        /// Works as a toggle on isInGuildRoom: outside the guild room it enters it if the player
        /// has a guild, and otherwise it re-enters the current room by ID, skipping that when
        /// CurrentRoomData is null.
        /// </summary>
        private void OnGuildChatButtonClick(GameObject button)
        {
            if (!ChatRoomDataManager.Instance.isInGuildRoom)
            {
                if (!GuildDataManager.Instance.MyCurrentGuildStatus.IsInGuild)
                {
                    MessageHelper.ShowShortMessage(new string[] { "加入一个公会才能使用公会频道" });
                }
                else
                {
                    // 进入公会房间
                    ChatRoomDataManager.Instance.EnterGuildRoom();
                }
            }
            else
            {
                if (ChatRoomDataManager.Instance.CurrentRoomData != null)
                {
                    ChatRoomDataManager.Instance.EnterARoom(ChatRoomDataManager.Instance.CurrentRoomData.ID);
                }
            }
        }

        /// <summary>
        /// Sends the same way as the send button; the null argument is never read.
        /// </summary>
        public void OnSubmit()
        {
            OnSendChatLineButtonClick(null);
        }

        /// <summary>
        /// 刷新前也刷新，后也有界面刷新，为了方便进行的UI元素显隐，聊天界面刷新，房间界面刷新，从聊天向房间转换刷新
        /// </summary>
        public void RefreshChatRoomUI()
        {
            // Both parts are activated first and then one is hidden, so each refresh starts from a
            // known state; the arrows show which mode is active.
            if (ChatRoomDataManager.Instance.isInChatRoom)
            {
                roomChoosePart.SetActive(true);
                chatLinePart.SetActive(true);
                arrow.SetActive(true);
                rarrow.SetActive(false);

                HideRoomListPart();                 // 显示最底部的聊天界面   （房间界面与聊天界面互斥）
                RefreshChatContentScroll();
                ResetInputFieldHint();
            }
            else
            {
                roomChoosePart.SetActive(true);
                chatLinePart.SetActive(true);

                HideChatPart();                     // 显示顶部一垄一垄的房间选择按钮
                arrow.SetActive(false);
                rarrow.SetActive(true);
                RefreshRoomListScroll();
            }
            // Assumes CurrentRoomData is set; a null value throws here.
            currentRoomnameLabel.GetComponent<UILabel>().text = ChatRoomDataManager.Instance.CurrentRoomData.RoomName;

            // The label follows isInGuildRoom, so it stays in step even if a join or exit event
            // arrived while the window was closed.
            if (!ChatRoomDataManager.Instance.isInGuildRoom)
            {
                guildChatButton.transform.FindChild("gclabel").gameObject.GetComponent<UILabel>().text = "公会频道";
            }
            else
            {
                guildChatButton.transform.FindChild("gclabel").gameObject.GetComponent<UILabel>().text = "返回";
            }
        }

        /// <summary>
        /// 隐藏聊天界面（显示房间列表界面）
        /// </summary>
        private void HideChatPart()
        {
            chatLinePart.SetActive(false);
        }

        /// <summary>
        /// 隐藏房间选择部分（显示聊天界面）
        /// </summary>
        private void HideRoomListPart()
        {
            roomChoosePart.SetActive(false);
        }

        /// <summary>
        /// 刷新房间列表滚动
        /// </summary>
        private void RefreshRoomListScroll()
        {
            // Skipped while the window is inactive.
            if (!this.gameObject.activeSelf) return;

            List<LoopItemData> loopItems = new List<LoopItemData>();
            List<ChatRoomData> tempRoomList = new List<ChatRoomData>();
            tempRoomList = ChatRoomDataManager.Instance.CurrentChatRoomDataList;

            // Rooms are paired into rows: 4 rooms give rows (0,1) and (2,3); 5 rooms give those
            // two rows plus a one-room row holding room 4; an empty list gives no rows.
            if (tempRoomList.Count % 2 == 0)
            {
                for (int i = 0; i < tempRoomList.Count / 2; i++)
                {
                    RoomColumnScrollData tempScrollData = new RoomColumnScrollData(tempRoomList[2 * i], tempRoomList[2 * i + 1]);
                    loopItems.Add(tempScrollData);
                }
            }
            else
            {
                for (int i = 0; i < tempRoomList.Count / 2; i++)
                {

                    RoomColumnScrollData tempScrollData = new RoomColumnScrollData(tempRoomList[2 * i], tempRoomList[2 * i + 1]);
                    loopItems.Add(tempScrollData);
                }
                RoomColumnScrollData lastScrollData = new RoomColumnScrollData(tempRoomList[tempRoomList.Count - 1]);
                loopItems.Add(lastScrollData);
            }

            roomScroll.CommonInitOrReset(loopItems, OnInitRoomsInScrollData);
        }

        /// <summary>
        /// 委托用：用户数据放入房间滚动LoogScrollView
        /// </summary>
        /// <param name="roomColumn"></param>
        /// <param name="itemData"></param>
        private void OnInitRoomsInScrollData(LoopItemObject roomColumn, LoopItemData itemData)
        {
            // Expects a RoomColumnScrollData, as built by RefreshRoomListScroll.
            RoomColumnScrollData tempRCD = itemData as RoomColumnScrollData;
            ChatRoomColumn tempCRC = roomColumn.widget.GetComponent<ChatRoomColumn>();

            if (tempRCD.rightRoomData != null)
            {
                tempCRC.InitializeChatRoomColumn(tempRCD.leftRoomData, tempRCD.rightRoomData);
            }
            else
            {
                tempCRC.InitializeChatRoomColumn(tempRCD.leftRoomData);
            }
        }

        /// <summary>
        /// 刷新聊天内容滚动
        /// </summary>
        private void RefreshChatContentScroll()
        {
            // Builds one item per chat line, in list order.
            List<LoopItemData> loopItems = new List<LoopItemData>();
            List<ChatLineData> tempChatLineList = new List<ChatLineData>();
            tempChatLineList = ChatRoomDataManager.Instance.CurrentChatLineDataList;
            for (int i = 0; i < tempChatLineList.Count; i++)
            {
                ChatLineScrollData tempScrollData = new ChatLineScrollData(tempChatLineList[i]);
                loopItems.Add(tempScrollData);
            }

            chatScroll.CommonInitOrReset(loopItems, OnInitChatsInScrollData, false);
            // 移动视野到最底端
            if (loopItems.Count > 0)
            {
                // Focusing the last index scrolls to the newest line; an empty list is skipped
                // because there is no index to focus.
                chatScroll.FocusOn(loopItems.Count - 1);
            }
        }

        /// <summary>
        /// 委托用：聊天内容放入聊天滚动LoogScrollView
        /// </summary>
        /// <param name="chatColumn"></param>
        /// <param name="itemData"></param>
        private void OnInitChatsInScrollData(LoopItemObject chatColumn, LoopItemData itemData)
        {
            ChatLineScrollData tempCLD = itemData as ChatLineScrollData;
            ChatColumn tempCC = chatColumn.widget.GetComponent<ChatColumn>();
            // ChatColumn re-lays out the row from the line data each time it is filled.
            tempCC.InitializeChatColumn(tempCLD.thisLine);
        }

        /// <summary>
        /// 重置输入区的UI Hint
        /// </summary>
        private void ResetInputFieldHint()
        {
            // The hint is written into the label text, which is why the send handler compares the
            // text against it.
            inputField.label.text = "    点此输入聊天内容";
        }
    }
}
