/*
 * Spins the wheel background to an angle within the chosen reward's range, then shows the tips
 * object and runs the caller's callback.
 */
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI;

public class SceneTurntable : MonoBehaviour
{
    public GameObject background;

    float[] mArea;
    private TweenRotation mNowTween;
    
    [SerializeField] private GameObject tips;

    // Use this for initialization
    void Start()
    {
    }



    public void ClickUIButton(PlateRewardInfo reward,System.Action callback)
    {
       

        // The stop angle comes from the reward's min..max range; the target -1800 + x is five full
        // turns backwards plus x, so x 45 gives -1755.
        var x = Random.Range(reward.min, reward.max);
        Debug.Log(reward.Id);
        Debug.Log(x);

        TweenRotation offsetTween = background.GetComponent<TweenRotation>();
        TweenRotation tween = background.AddComponent<TweenRotation>();
        tween.from = new Vector3(0, 0, offsetTween.transform.localEulerAngles.z);
        tween.to = new Vector3(0, 0, -1800 + x);
        tween.duration = 5;
        tween.callWhenFinished = "DesTween";

        tween.onFinished.Add(new EventDelegate(DesTween));
        tween.onFinished.Add(new EventDelegate(() => {callback.Invoke();} ));
        tween.animationCurve = offsetTween.animationCurve;
        tween.Play(true);
        mNowTween = tween;

    }

    /// <summary>
    /// Runs before the callback. Destroying the added tween leaves the original TweenRotation in
    /// place, and the next spin copies its curve.
    /// </summary>
    void DesTween()
    {
        MMUIHelper.FindDeepChild(this.gameObject, "tips").gameObject.SetActive(true);
        Destroy(mNowTween);
    }

}
