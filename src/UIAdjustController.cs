/*
 * Runs every collected UIAdjust under this object, gathering them once on the first Adjust.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using FensaVel.UI;

[ExecuteInEditMode]
public class UIAdjustController : MonoBehaviour {
    public bool IsInitialized
    {
        get;
        private set;
    }

    public List<UIAdjust> AdjustList;

	public void Init()
	{
		this.IsInitialized = true;
		// The list is built only once, so UIAdjust components added later are not picked up.
		AdjustList = Finder.GetCompsInChildren<UIAdjust>(this.gameObject).ToList();
		if(GetComponent<UIAdjust>() != null)
		    AdjustList.Add(GetComponent<UIAdjust>());
	}

	public void Adjust()
	{
		if(!IsInitialized)
		{
			Init();
		}

		for(int i=0; i<AdjustList.Count; i++)
		{
			AdjustList[i].Adjust();
		}
	}

	[com.alriro.lib.core.Button]
	public void AdjustPrefab()
	{
		// This does not call Init, so AdjustList must already be filled by an earlier Adjust or by
		// serialized data.
		for(int i=0; i<AdjustList.Count; i++)
		{
			AdjustList[i].AdjustPrefab();
		}
	}

	[com.alriro.lib.core.Button]
	public void AdjustTween()
	{
		for(int i=0; i<AdjustList.Count; i++)
		{
			AdjustList[i].AdjustTween();
		}
	}
}
