/*
 * One flip card in a reward draw: it holds a reward, tracks whether it has been given one, and
 * shows a price tag only on cards still without one. SetThisReward hands the reward to the
 * RewardTurnOver child and marks the card selected. Reset replays that child's reset and clears
 * both the flag and the price.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel;
using FensaVel.UI;

public class MagicCardItem : MonoBehaviour
{
    public bool IsSelected { get; private set; }
    GameObject RewardCardTurnOver;
    GameObject pricebg;
    UILabel label_price;
    CommonRewardData thisReward;
    void LoadContent()
    {
        RewardCardTurnOver = MMUIHelper.FindDeepChild(gameObject,"RewardCardTurnOver").gameObject;
        pricebg = MMUIHelper.FindDeepChild(gameObject,"pricebg").gameObject;
        label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
    }

    void Awake()
    {
        LoadContent();
    }

    // Use this for initialization
    void Start()
    {
    
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public void SetThisReward(CommonRewardData theReward)
    {
        // A null reward is ignored and leaves the card's previous reward and flag as they were.
        if (theReward != null)
        {
            thisReward = theReward;
            RewardCardTurnOver.GetComponent<RewardTurnOver>().SetTheReward(thisReward);
            IsSelected = true;
        }   
    }

    public void OpenPrice(bool needOpen)
    {
        if (needOpen)
        {
            pricebg.SetActive(!IsSelected);
        }
        else
        {
            pricebg.SetActive(false);
        }
    }
    public void Reset()
    {
        RewardCardTurnOver.GetComponent<RewardTurnOver>().ResetPlay();
        IsSelected = false;
        pricebg.SetActive(false);
    }
}
