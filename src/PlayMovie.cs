/*
 * Waits for SplashSceneManager.SplashEnd, then plays Intro.mp4 full screen and stores the movie
 * key that SplashSceneManager checks to skip Intro on later launches. It then fades its image in,
 * loads Main, fades out, and destroys itself and its UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayMovie : MonoBehaviour
{
    [SerializeField] private Image splashImage;
    [SerializeField] private GameObject UI;

    float fadeInTime = 0.3f;
    float fadeOutTime = 0.3f;

    string filePath = Application.streamingAssetsPath + "/Intro.mp4";

    void Awake()
    {
        DontDestroyOnLoad(UI);
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(WaitToPlay());
    }

    private IEnumerator WaitToPlay()
    {
        while (!SplashSceneManager.SplashEnd)
        {
            yield return null;
        }
        // Clearing the shared flag makes code that checks SplashEnd afterwards, such as
        // MMSDKBrige's login wait, hold until the end of this sequence sets it again.
        SplashSceneManager.SplashEnd = false;
        Handheld.PlayFullScreenMovie("Intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // 表示播放过视屏了
        PlayerPrefs.SetInt("movie", 1);
        yield return new WaitForSeconds(0.5f);
        var amount = 0f;
        // Alpha rises by deltaTime / 0.3 per step; with 0.02 s steps that is about 0.067, so the
        // fade takes about 15 steps.
        while (amount < 1)
        {
            amount += Time.deltaTime / fadeInTime;
            splashImage.color = new Color(1, 1, 1, amount);
            yield return new WaitForFixedUpdate();
        }
        var operation = SceneManager.LoadSceneAsync("Main");
        yield return operation;
        amount = 1;
        while (amount > 0)
        {
            amount -= Time.deltaTime / fadeOutTime;
            splashImage.color = new Color(1, 1, 1, amount);
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.2f);
        SplashSceneManager.SplashEnd = true;
        Destroy(UI);
        Destroy(gameObject);
    }
}
