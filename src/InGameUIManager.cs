/*
 * Runs one level's HUD and end-of-level flow: Start activates the level object picked by the saved
 * CurrentLevel and reads the target count, then Update counts the clock down, refreshes the target
 * and timer labels, and decides loss or win. The clock runs on scaled time, so each place that
 * sets Time.timeScale to 0 (pause, the time and health popups, loss, the win screen) also freezes
 * the countdown, and the button handlers set it back to 1. Progress, coins and the ad flag go
 * through PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;

public class InGameUIManager : MonoBehaviour
{


    public GameObject PauseScreen;
    public GameObject PlayAreaScreen;
    public GameObject WinScreen;
    public GameObject LooseScreen;
    public GameObject RateScreen;


    public int TargetsValue;
    public int TargetAchived;
    public Text TargetTex;
    public Text TimerTex;
    public GameObject[] levelManager;
    public GameObject TimePower;
    public GameObject HealthPower;
    public bool isTimeOrHealth;

    public GameObject TutManager;
    public float TimeValue = 120;
    
     bool isLost;
     bool isTargetCompleted;
    int currentLevel;
    public bool isWin, isRoaring;

    /// <summary>
    /// Lazily cached lookup: the first read searches the scene with FindObjectOfType and keeps the
    /// result, and the setter replaces the cache directly.
    /// </summary>
    private static InGameUIManager _instance = null;
    public static InGameUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(InGameUIManager)) as InGameUIManager;
            }

            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    private void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.StopMusic("Music1");
            AudioManager.Instance.PlayMusic("Ingame");
            AudioManager.Instance.PlaySound("Gorilla1");
        }
      // CurrentLevel is stored 1-based while levelManager is 0-based, so a saved 3 activates
      // levelManager[2].
      levelManager[PlayerPrefs.GetInt("CurrentLevel") -1].SetActive(true);
        TargetsValue = PlayerPrefs.GetInt("TargetValue");
     }

    /// <summary>
    /// Hiding both panels and restoring timeScale to 1 resumes the game and the clock that the
    /// popup froze.
    /// </summary>
    public void CloseHealthTimerPopup()
    {
        TimePower.SetActive(false);
        HealthPower.SetActive(false);
        Time.timeScale = 1.0f;
    }
    /// <summary>
    /// Same reset as CloseHealthTimerPopup, then the reward type is passed to the ad manager; no
    /// reward is granted in this method.
    /// </summary>
    public void WatchVideoForHealth()
    {
        TimePower.SetActive(false);
        HealthPower.SetActive(false);
        Time.timeScale = 1.0f;
        UnityAdsManager.Instance.ShowRewardedVideo(RewardType.WatchForHealth);
    }
    public void WatchVideoTimer()
    {
        TimePower.SetActive(false);
        HealthPower.SetActive(false);
        Time.timeScale = 1.0f;
        UnityAdsManager.Instance.ShowRewardedVideo(RewardType.WatchForTime);

     }


    void Update()
    {
        // Time.deltaTime is scaled, so while timeScale is 0 this subtracts nothing and the clock
        // holds.
        TimeValue -= Time.deltaTime;
        // After the win, "Target Completed" stays.
        if (!isTargetCompleted)
        {
            TargetTex.text = TargetAchived + " / " + TargetsValue;
        }
        // isTimeOrHealth is shared by both popups and nothing in this class clears it, so at most
        // one opens per scene load: whichever threshold (5 seconds left, or gorillaPower at or
        // below 15) is met first; if both are met in one frame the time popup wins because it is
        // checked first.
        if (TimeValue <= 5.0f && !isTimeOrHealth)
        {
            isTimeOrHealth = true;
            TimePower.SetActive(true);
            Time.timeScale = 0;
        }
        if(PlayerManager.Instance.gorillaPower <= 15 && !isTimeOrHealth)
        {
            isTimeOrHealth = true;
            HealthPower.SetActive(true);
            Time.timeScale = 0;
        }



        // Whole seconds shown as m:ss; e.g. 95.4 shows "1:35" and 59.7 "1:00".
        int seconds = Mathf.RoundToInt(TimeValue);
        TimerTex.text = seconds / 60 + ":" + (seconds % 60).ToString("00");

        // This branch runs every frame once the clock is out, so timeScale is forced back to 0
        // even if something set it to 1.
        if (TimeValue <= 0)
        {
            TimeValue = 0.0f;
            Time.timeScale = 0;
            // isLost makes the loss screen, sound and interstitial fire a single time even though
            // this branch is hit every frame.
            if(!isLost)
            {
                LooseScreen.SetActive(true);
                AudioManager.Instance.PlaySound("levelFailed");
                isLost = true;
                // RemoveAds reads 0 when the key was never saved, so the interstitial shows by
                // default.
                if (PlayerPrefs.GetInt("RemoveAds") == 0)
                {
                    UnityAdsManager.Instance.ShowInterstitialAds();
                }
            }
        }
        // isTargetCompleted guards the reward so coins and unlocks are granted once per win, not per
        // frame.
        if(TargetAchived >= TargetsValue && !isTargetCompleted)
        {
          isTargetCompleted = true;
          currentLevel = PlayerPrefs.GetInt("CurrentLevel");
          // Only finishing the newest unlocked level raises the unlock count: level 4 with
          // TotalUnlockLevels 4 stores 5, while replaying level 2 leaves it at 4.
          if (currentLevel == PlayerPrefs.GetInt("TotalUnlockLevels"))
          {
                currentLevel++;
                PlayerPrefs.SetInt("TotalUnlockLevels", currentLevel);
          }

          // Each win adds 1 to Count and DiscountCount and 1000 coins, so a balance of 2500
          // becomes 3500.
          PlayerPrefs.SetInt("Count", PlayerPrefs.GetInt("Count") + 1);
          PlayerPrefs.SetInt("DiscountCount", PlayerPrefs.GetInt("DiscountCount") + 1);
          PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 1000);
          PlayerManager.Instance.Attack1.SetActive(false);
          PlayerManager.Instance.Attack2.SetActive(false);
          PlayerManager.Instance.dummyButtons.SetActive(true);
          PlayerManager.Instance.DummyJoystick.SetActive(true);
          // StartCoroutine returns at the coroutine's first yield, so the label below is set in
          // this same frame.
          StartCoroutine(StartRoaring());
          PlayerManager.Instance.Attack1.SetActive(false);
          PlayerManager.Instance.Attack2.SetActive(false);
          PlayerManager.Instance.dummyButtons.SetActive(true);
          TargetTex.text = "Target Completed";
        }
    }

    void LateCallGorillaSound() => AudioManager.Instance.PlaySound("Gorilla2");
    /// <summary>
    /// The waits count scaled time: after 1 second at normal speed timeScale drops to 0.3, so the
    /// 3-second wait lasts about 10 real seconds (3 / 0.3) before the win screen opens and
    /// everything freezes at timeScale 0.
    /// </summary>
    IEnumerator StartRoaring()
    {
        PlayerManager.Instance.Attack1.SetActive(false);
        PlayerManager.Instance.Attack2.SetActive(false);
        PlayerManager.Instance.dummyButtons.SetActive(true);
        PlayerManager.Instance.DummyJoystick.SetActive(true);
        isRoaring = true;
        PlayerManager.Instance.isAttack = true;
        isWin = true;
        AudioManager.Instance.PlaySound("Gorilla2");
        Invoke("LateCallGorillaSound", 3);
        PlayerManager.Instance.animator.SetTrigger("isWin");
        yield return new WaitForSeconds(1.0f);
        Time.timeScale = 0.3f;
        PlayerManager.Instance.CameraTR.SetActive(true);
        PlayerManager.Instance.CameraTR.GetComponent<Animator>().SetTrigger("isSpecialOn");

        if (AudioManager.Instance)
        {
            AudioManager.Instance.StopMusic("Ingame");
            AudioManager.Instance.PlaySound("Win");
        }
        // The extra 5 seconds keep the clock above zero through the 3 scaled seconds of the wait
        // below: 2 seconds left becomes 7 and ends near 4, so the loss branch in Update does not
        // fire.
        TimeValue += 5;
        yield return new WaitForSeconds(3.0f);
        WinScreen.SetActive(true);


        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            UnityAdsManager.Instance.ShowInterstitialAds();
        }
      Time.timeScale = 0;
    }

    public void PausePress()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
     PauseScreen.gameObject.SetActive(true);
        // The interstitial is only requested here; nothing in this method shows it.
        AdmobHandler.Instance.RequestInterstitial();
        Time.timeScale = 0;
    }

    public void ResumePress()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
        Time.timeScale = 1;
        PauseScreen.SetActive(false);
    }

    public void RateUsPress()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
        // Writes 10 into the same Count key that each win increments.
        PlayerPrefs.SetInt("Count", 10);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");

    }

    public void RetryPress()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
        // Time.timeScale is global and survives scene loads, so it is reset to 1 first; without
        // that a level reloaded after a loss or pause would start frozen.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void HomePress()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
            AudioManager.Instance.StopMusic("Ingame");
        }
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }

    public void NextLevel()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
        Time.timeScale = 1;
        Application.LoadLevel("GorillaSelection");
    }

    public void MoreGames()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }

}
