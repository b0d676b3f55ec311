/*
 * Holds one AudioSource per background track, finds most of them as named children in Awake, and
 * keeps at most one playing through CurrentPlayingBGM. Each Start method stops whatever track is
 * current, points CurrentPlayingBGM at a new source and plays it. Start applies the saved volumes.
 * This depends on Awake having filled the fields first, because SetBGMVolumn writes to every
 * source, including the inspector-assigned WinBGM.
 */
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;

/// <summary>
/// BGM 管理器
/// 对BGM的管理
/// </summary>
public class BGMManager:MonoSingleton<BGMManager>
{
    /// <summary>
    /// 准备场景BGM
    /// </summary>
    AudioSource PreBGM;
    /// <summary>
    /// 主场景BGM1
    /// </summary>
    AudioSource  MainBGM1;
    /// <summary>
    /// 主场景BGM2
    /// </summary>
    AudioSource MainBGM2;
    /// <summary>
    /// 主场景BGM3
    /// </summary>
    AudioSource MainBGM3;
    /// <summary>
    /// boss战BGM1
    /// </summary>
    AudioSource BossFightBGM1;
    /// <summary>
    /// boss战BGM2
    /// </summary>
    AudioSource BossFightBGM2;
    /// <summary>
    /// boss战BGM3
    /// </summary>
    AudioSource BossFightBGM3;
    /// <summary>
    /// 当前正在播放的BGM
    /// </summary>
    AudioSource CurrentPlayingBGM;
    /// <summary>
    /// LoadContent does not look this track up, so it must be assigned in the inspector.
    /// SetBGMVolumn and StartWinBGM both use it.
    /// </summary>
    [SerializeField]
    AudioSource WinBGM;
	
    void Awake()
    {
        // Runs in Awake so the sources exist before Start calls SetBGMVolumn on them.
        LoadContent();
    }
    void Start()
    {
        //初始化Volumn:
        //背景音量：
        var bgmValue = PlayerPrefs.GetFloat("_BgmVolumn", 1f);
        // Both stored volumes default to 1 when nothing was saved. The BGM value goes only to the
        // music sources, and the other value goes to the global listener.
        var audioVolumn = PlayerPrefs.GetFloat("_AudioVolumn", 1f);
        SetBGMVolumn(bgmValue);
        AudioListener.volume = audioVolumn;
    }
	void Update () {
	
	}
    void LoadContent()
    {
        // Each child must exist under this object with exactly these names. Otherwise FindChild
        // returns null and the GetComponent call throws.
        PreBGM = this.transform.FindChild("Pre_BGM").GetComponent<AudioSource>();
        MainBGM1 = this.transform.FindChild("BGM1").GetComponent<AudioSource>();
        MainBGM2 = this.transform.FindChild("BGM2").GetComponent<AudioSource>();
        MainBGM3 = this.transform.FindChild("BGM3").GetComponent<AudioSource>();
        BossFightBGM1 = this.transform.FindChild("BossFight1").GetComponent<AudioSource>();
        BossFightBGM2 = this.transform.FindChild("BossFight2").GetComponent<AudioSource>();
        BossFightBGM3 = this.transform.FindChild("BossFight3").GetComponent<AudioSource>();
        
    }
    /// <summary>
    /// 开始一首boss战的随机BGM
    /// </summary>
    public void StartABossBGM()
    {
        // Null only before the first track is started; stopping the current track first keeps a
        // single track audible.
        if (CurrentPlayingBGM != null)
        {
            CurrentPlayingBGM.Stop();
        }
        // With integer arguments Random.Range excludes the upper bound, so Range(1, 2) returns 1
        // and BossFightBGM2 is selected.
        int randomIndex = UnityEngine.Random.Range(1, 2);
        if(randomIndex ==0)
        {
            CurrentPlayingBGM = BossFightBGM1;
        }
        else if(randomIndex ==1)
        {
            CurrentPlayingBGM = BossFightBGM2;
        }
        else
        {
            CurrentPlayingBGM = BossFightBGM3;
        }
        CurrentPlayingBGM.Play();
    }
    /// <summary>
    /// 播放一首主场景BGM
    /// </summary>
    public void StartANormalBGM()
    {
        if(CurrentPlayingBGM !=null)
        {
            CurrentPlayingBGM.Stop();
        }
        // The index is fixed at 1, so this plays MainBGM2.
        int randomIndex = 1;
        if (randomIndex == 0)
        {
            CurrentPlayingBGM = MainBGM1;
        }
        else if (randomIndex == 1)
        {
            CurrentPlayingBGM = MainBGM2;
        }
        else
        {
            CurrentPlayingBGM = MainBGM3;
        }
        CurrentPlayingBGM.Play();
    }
    public void StartPreBGM()
    {
        if (CurrentPlayingBGM != null)
        {
            CurrentPlayingBGM.Stop();
        }
        CurrentPlayingBGM = PreBGM;
        CurrentPlayingBGM.Play();
    }
    /// <summary>
    /// 设置背景音乐音量
    /// </summary>
    /// <param name="volumnValue"></param>
    public void SetBGMVolumn(float volumnValue)
    {
        // Sets every track, not only the current one, so a later switch keeps the same level. For
        // example, a saved 0.5 gives all eight sources volume 0.5.
        PreBGM.volume = volumnValue;
        MainBGM1.volume = volumnValue;
        MainBGM2.volume = volumnValue;
        MainBGM3.volume = volumnValue;
        BossFightBGM1.volume = volumnValue;
        BossFightBGM2.volume = volumnValue;
        BossFightBGM3.volume = volumnValue;
        WinBGM.volume = volumnValue;

    }
    public void StartWinBGM()
    {
        if (CurrentPlayingBGM != null)
        {
            CurrentPlayingBGM.Stop();
        }
        CurrentPlayingBGM = WinBGM;
        CurrentPlayingBGM.Play();
    }
}
