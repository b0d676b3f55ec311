/*
 * Spins its object by degree around z over half a second, starting from its current angle, using
 * the curve of the object's first TweenRotation. Each call first destroys the previous spin, and
 * the finish callback destroys the current one.
 */
using UnityEngine;

public class TweenRotateHelper : MonoBehaviour
{
    GameObject background;
    public int degree;
    TweenRotation mNowTween;
    void Start()
    {
    }
    void Update()
    {
    }
    public void StartRotate()
    {
        background = gameObject;
        if (mNowTween != null)
        {
            mNowTween.enabled = false;
            GameObject.Destroy(mNowTween);
        }
        TweenRotation temp = background.GetComponent<TweenRotation>();
        // A fresh tween per call. Its from value is the current z, so consecutive spins accumulate
        // rather than snap back.
        TweenRotation re_temp = background.AddComponent<TweenRotation>();
        float temp_angle = temp.transform.localEulerAngles.z;
        re_temp.from = new Vector3(0, 0, temp.transform.localEulerAngles.z);
        re_temp.to = new Vector3(0, 0, temp_angle + degree);
        re_temp.duration = 0.5f;
        // The curve comes from the first TweenRotation on the object, so the object needs one
        // before the first call.
        re_temp.animationCurve = temp.animationCurve;
        re_temp.callWhenFinished = "DesTween";
        re_temp.PlayForward();
        mNowTween = re_temp;
    }
    private void DesTween()
    {
        GameObject.Destroy(mNowTween);
    }
    }
