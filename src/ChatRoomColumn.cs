/*
 * Drives one row of the room-list grid, holding up to two room buttons side by side. The owning
 * scroll list calls one of the InitializeChatRoomColumn overloads with one or two ChatRoomData.
 * Each overload sets the room's name label and picks a status sprite from its ChatRoomStatus, and
 * the one-room form hides the right button. Clicking a button asks ChatRoomDataManager to enter
 * that room by ID and records the same data as the manager's waitingRoomData. Awake finds the
 * child widgets by name and subscribes to UserDataEventManager value changes.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using FensaVel;

public class ChatRoomColumn : MonoBehaviour, IValueChangeEventListener
{
    GameObject leftRoom;
    GameObject rightRoom;
    GameObject leftStatus;
    GameObject rightStatus;

    GameObject leftLabel;
    GameObject rightLabel;

    /// <summary>
    /// Set by the Initialize methods and read by the click handlers, so a row must be initialized
    /// before it is clicked.
    /// </summary>
    public ChatRoomData leftRoomData;
    public ChatRoomData rightRoomData;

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

    void Awake()
    {
        leftRoom = MMUIHelper.FindDeepChild(gameObject, "LeftRoom").gameObject;
        rightRoom = MMUIHelper.FindDeepChild(gameObject, "RightRoom").gameObject;

        leftStatus = MMUIHelper.FindDeepChild(gameObject, "lStatus").gameObject;
        rightStatus = MMUIHelper.FindDeepChild(gameObject, "rStatus").gameObject;

        leftLabel = MMUIHelper.FindDeepChild(gameObject, "lroomName").gameObject;
        rightLabel = MMUIHelper.FindDeepChild(gameObject, "rRoomName").gameObject;

        Register(UserDataEventManager.Instance);

        UIEventListener.Get(leftRoom).onClick = OnLeftRoomClick;
        UIEventListener.Get(rightRoom).onClick = OnRightRoomClick;
    }

    /// <summary>
    /// Uses the data stored by the last InitializeChatRoomColumn call for this row.
    /// </summary>
    void OnLeftRoomClick(GameObject button)
    {
        ChatRoomDataManager.Instance.EnterARoom(leftRoomData.ID);
        ChatRoomDataManager.Instance.waitingRoomData = leftRoomData;
    }

    void OnRightRoomClick(GameObject button)
    {
        ChatRoomDataManager.Instance.EnterARoom(rightRoomData.ID);
        ChatRoomDataManager.Instance.waitingRoomData = rightRoomData;
    }

    /// <summary>
    /// Room buttons sit at rootDepth + 1, with their name labels and status icons at rootDepth + 2
    /// so these draw on top.
    /// </summary>
    public void UpdateDepth(int rootDepth)
    {
        leftRoom.GetComponent<UISprite>().depth = rootDepth + 1;
        rightRoom.GetComponent<UISprite>().depth = rootDepth + 1;
        leftLabel.GetComponent<UILabel>().depth = rootDepth + 2;
        rightLabel.GetComponent<UILabel>().depth = rootDepth + 2;
        leftStatus.GetComponent<UISprite>().depth = rootDepth + 2;
        rightStatus.GetComponent<UISprite>().depth = rootDepth + 2;
    }

    /// <summary>
    /// Both buttons are reactivated here because an earlier one-room call may have hidden the right
    /// one.
    /// </summary>
    public void InitializeChatRoomColumn(ChatRoomData leftData, ChatRoomData rightData)
    {
        leftRoom.SetActive(true);
        rightRoom.SetActive(true);

        // Only the low, medium and high statuses map to a sprite; any other value leaves the
        // previous sprite in place.
        switch (leftData.RoomStatus)
        {
            case ChatRoomStatus.low:
                leftStatus.GetComponent<UISprite>().spriteName = "7.3_6_1";
                break;
            case ChatRoomStatus.medium:
                leftStatus.GetComponent<UISprite>().spriteName = "7.3_6_2";
                break;
            case ChatRoomStatus.high:
                leftStatus.GetComponent<UISprite>().spriteName = "7.3_6_3";
                break;
        }

        leftLabel.GetComponent<UILabel>().text = leftData.RoomName;
        leftRoomData = leftData;

        switch (rightData.RoomStatus)
        {
            case ChatRoomStatus.low:
                rightStatus.GetComponent<UISprite>().spriteName = "7.3_6_1";
                break;
            case ChatRoomStatus.medium:
                rightStatus.GetComponent<UISprite>().spriteName = "7.3_6_2";
                break;
            case ChatRoomStatus.high:
                rightStatus.GetComponent<UISprite>().spriteName = "7.3_6_3";
                break;
        }

        rightLabel.GetComponent<UILabel>().text = rightData.RoomName;
        rightRoomData = rightData;
    }

    /// <summary>
    /// Used for the last, unpaired room of an odd-length list; the right button is hidden and
    /// rightRoomData is left as it was.
    /// </summary>
    public void InitializeChatRoomColumn(ChatRoomData leftData)
    {
        leftRoom.SetActive(true);
        rightRoom.SetActive(false);

        switch (leftData.RoomStatus)
        {
            case ChatRoomStatus.low:
                leftStatus.GetComponent<UISprite>().spriteName = "7.3_6_1";
                break;
            case ChatRoomStatus.medium:
                leftStatus.GetComponent<UISprite>().spriteName = "7.3_6_2";
                break;
            case ChatRoomStatus.high:
                leftStatus.GetComponent<UISprite>().spriteName = "7.3_6_3";
                break;
        }

        leftLabel.GetComponent<UILabel>().text = leftData.RoomName;
        leftRoomData = leftData;
    }
}
