/*
 * Builds a horizontal row of reward icons under this transform from a list of CommonRewardData.
 * SetCurrentReward clears the existing children and stores the list. RefreshUI then instantiates
 * one prefab per entry through GenerateReward, makes sure each carries button, drag-scroll and
 * tips components, and places it along the x axis. GenerateReward picks the template by reward
 * type from five serialized prefabs.
 */
using UnityEngine;
using System.Collections.Generic;
using IxdeZo.Data;

public class RewardPanelHelper : MonoBehaviour {

	private List<CommonRewardData> CurrentRewardList;
	
	/// <summary>
	/// Items are placed at StartX + Distance * index. With StartX 0 and Distance 100, three rewards
	/// land at x 0, 100 and 200.
	/// </summary>
	public float StartX = 0.0f;
	public float Distance;
	
	[SerializeField]
	private GameObject common = null;
	
	[SerializeField]
	private GameObject item = null;
	
	[SerializeField]
	private GameObject genius = null;
	
	[SerializeField]
	private GameObject pet = null;
	
	[SerializeField]
	private GameObject fashion = null;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetCurrentReward(List<CommonRewardData> theList)
	{
        // RefreshUI only adds children, so clearing first keeps a newly bound list from stacking
        // on top of the previous icons.
        FensaVel.UI.MMUIHelper.DestroyAllChildren(this.transform);
		CurrentRewardList = theList;
		RefreshUI();
	}
	
	public void RefreshUI()
	{
		for(int i = 0;i<CurrentRewardList.Count;i++)
		{
			GameObject obj = GenerateReward(CurrentRewardList[i]);
			obj.transform.parent = transform;
            // Setting Transform.parent keeps the world scale, so local scale is reset to one to
            // match the panel's space.
            obj.transform.localScale = Vector3.one;
			
			// Components are added only when the instantiated prefab lacks them, so a template
			// that already has one does not get a second copy.
			if(obj.GetComponent<UIButton>() == null)
			{
				obj.AddComponent<UIButton>();
			}
			
			// UIDragScrollView lets a drag that starts on an icon scroll the enclosing scroll
			// view.
			if(obj.GetComponent<UIDragScrollView>() == null)
			{
				obj.AddComponent<UIDragScrollView>();
			}
			
			if(obj.GetComponent<CommonTipsButton>() == null)
			{
				obj.AddComponent<CommonTipsButton>();
			}
			
			obj.GetComponent<CommonTipsButton>().SetThisCommonReward(CurrentRewardList[i]);
			
			obj.transform.localPosition = new Vector3(StartX+Distance*i,0,0);
		}
	}
	
	public GameObject GenerateReward(CommonRewardData reward)
	{
		switch(reward.RewardType)
		{
		// Currency-like types share the common template, and Fashion and FashionReward both use
		// the fashion template. Any type not listed returns null.
		case CommonRewardType.Gold:
		case CommonRewardType.Diamond:
		case CommonRewardType.Honour:
		case CommonRewardType.Melten:
			GameObject commonPrefab = Instantiate(common) as GameObject;
			commonPrefab.GetComponent<ActivityRewardItemUI>().SetReward(reward);
			return commonPrefab;
		case CommonRewardType.Item:
			GameObject itemPrefab = Instantiate(item) as GameObject;
			itemPrefab.GetComponent<ActivityRewardItemUI>().SetReward(reward);
			return itemPrefab;
		case CommonRewardType.GeniusFrag:
		case CommonRewardType.Genius:
			GameObject geniusPrefab = Instantiate(genius) as GameObject;
			geniusPrefab.GetComponent<ActivityRewardItemUI>().SetReward(reward);
			return geniusPrefab;
		case CommonRewardType.Fashion:
			GameObject fashionPrefab = Instantiate(fashion) as GameObject;
			fashionPrefab.GetComponent<ActivityRewardItemUI>().SetReward(reward);
			return fashionPrefab;
		case CommonRewardType.FashionReward:
			GameObject fashionRewardPrefab = Instantiate(fashion) as GameObject;
			fashionRewardPrefab.GetComponent<ActivityRewardItemUI>().SetReward(reward);
			return fashionRewardPrefab;
		case CommonRewardType.PetFrag:
		case CommonRewardType.Pet:
			GameObject petPrefab = Instantiate(pet) as GameObject;
			petPrefab.GetComponent<ActivityRewardItemUI>().SetReward(reward);
			return petPrefab;
		default:
			return null;
		}
	}
}
