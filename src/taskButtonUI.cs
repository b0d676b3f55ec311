using UnityEngine;

/// <summary>
/// Component with no behaviour.
/// </summary>
public class taskButtonUI : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
