/*
 * Fades the splash image in, then loads Main, or Intro on Android when the movie key is absent.
 * After loading it fades out and sets the static SplashEnd that MMSDKBrige and PlayMovie wait on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashSceneManager : MonoBehaviour
{
    public static bool SplashEnd = false;
    [SerializeField] private GameObject UI;
    [SerializeField] private Image splashImage;

    float fadeInTime = 0.3f;
    float fadeOutTime = 0.3f;

    void Awake()
    {
        // Both objects survive the scene load so the fade-out can run in the new scene; they are
        // destroyed at the end.
        DontDestroyOnLoad(UI);
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(SplashEffect());
    }

    private IEnumerator SplashEffect()
    {
        var amount = 0f;
        while (amount < 1)
        {
            amount += Time.deltaTime / fadeInTime;
            splashImage.color = new Color(1, 1, 1, amount);
            yield return new WaitForFixedUpdate();
        }

        var nextScene = "Main";
        // 如果是android设备就要播放片头动画
        if (!PlayerPrefs.HasKey("movie") && Application.platform == RuntimePlatform.Android)
        {
            nextScene = "Intro";
            yield return new WaitForSeconds(0.5f);
        }

        // Yielding on the operation resumes only once the scene has finished loading.
        var operation = SceneManager.LoadSceneAsync(nextScene);
        yield return operation;

        amount = 1;
        while (amount > 0)
        {
            amount -= Time.deltaTime / fadeOutTime;
            splashImage.color = new Color(1, 1, 1, amount);
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.2f);
        SplashEnd = true;
        Destroy(UI);
        Destroy(gameObject);
    }
}
