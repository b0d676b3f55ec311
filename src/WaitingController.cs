/*
 * Drives a waiting overlay. Reset starts a timer, and after 2 seconds the icon and a half-black
 * mask appear. At 8 seconds ServerManager is told to reconnect, or that reconnecting failed if it
 * already was reconnecting.
 */
using UnityEngine;
using IxdeZo;
using FensaVel.UI;

public class WaitingController : MonoBehaviour {
    private float timer;
    private bool isCounting;
    private GameObject icon;
    private UISprite mask;

    private float smallWaitTime = 2;
    private float maxWaitTime = 8;
    // Use this for initialization
    void Awake () {
        LoadContent();
    }

    void OnEnable()
    {
        CancelInvoke();
        // CancelInvoke stops repeated enables from stacking. At -45 degrees every 0.2 s, the icon
        // makes a full turn every 1.6 s.
        InvokeRepeating("Rotate", 0, 0.2f);
    }

    void Rotate()
    {
        this.icon.transform.Rotate(new Vector3(0, 0, -45));
    }

    void LoadContent()
    {
        this.icon = MMUIHelper.FindDeepChild(this.gameObject, "icon").gameObject;
        this.mask = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "mask");
    }

	// Update is called once per frame
	void Update () 
    {
        if (this.isCounting)
        {
            if (this.timer < this.maxWaitTime)
            {
                this.timer += Time.deltaTime;

                if (this.timer >= this.smallWaitTime)
                {
                    this.icon.SetActive(true);
                    this.mask.color = new Color(0, 0, 0, 0.5f);
                }
                // This fires only once per Reset, because on the next frame the timer check fails.
                if (this.timer >= this.maxWaitTime)
                {
                    if(ServerManager.Instance.IsReconnecting)
                        ServerManager.Instance.OnReconnectFail();
                    else
                    {
                        Debug.Log("time out, try reconnecting");
                        ServerManager.Instance.Reconnect();
                    }
                }
            }   
        }
	}

    public void Reset()
    {
        this.timer = 0;
        this.isCounting = true;
        this.icon.SetActive(false);
        // An alpha of 1/255 keeps the mask almost invisible until the delay passes.
        this.mask.color = new Color(0, 0, 0, 1.0f / 255);
    }

    public void ContinueWaiting()
    {
        // Skips the 2-second delay and leaves 6 seconds before timeout. isCounting is unchanged,
        // so counting happens only if Reset has run.
        this.timer = this.smallWaitTime;
        this.icon.SetActive(true);
        this.mask.color = new Color(0, 0, 0, 0.5f);
    }
}
