/*
 * Drives the main menu: Start switches the music, begins two looping ambient sounds, shows the
 * title panel, seeds a first-run coin balance, applies the saved sound setting and, unless ads
 * were removed, shows a top banner a moment later. The panel buttons swap which of the title,
 * settings and store panels is active, and the sound state lives in the SetVolume float in
 * PlayerPrefs, which CheckSoundOnOff reads and SoundOnOff flips.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine.Advertisements;

public class MainMenuHandler : MonoBehaviour
{
    public GameObject TitlePanel;
    public GameObject SettingPanel;
    public GameObject StorePanel;

    public Sprite SoundOn;
    public Sprite SoundOff;
    public Image SoundBtn;

    public Text TotalCoins;

    /// <summary>
    /// Same lazy FindObjectOfType lookup and cache as the in-game manager uses.
    /// </summary>
    private static MainMenuHandler _instance = null;
    public static MainMenuHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(MainMenuHandler)) as MainMenuHandler;
            }

            return _instance;
        }
        set
        {
            _instance = value;
        }
    }
    private void Start()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.StopMusic("Music2");
            AudioManager.Instance.PlayMusic("Music1");
        }
        // A zero delay plays each sound at once, then repeats it every 11 and 23 seconds.
        InvokeRepeating("PlayPlaneSound", 0.0f, 11.0f);
        InvokeRepeating("PlayHelicopterSound", 0.0f, 23.0f);

        SettingPanel.SetActive(false);
        TitlePanel.SetActive(true);
        // SetPlayerPref marks a first run: only when the key is absent is it written and the
        // balance set to 1000, so later launches keep the saved coins.
        if (!PlayerPrefs.HasKey("SetPlayerPref"))
        {
            PlayerPrefs.SetInt("SetPlayerPref", 0);
            PlayerPrefs.SetInt("TotalCoins", 1000);
        }
        TotalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        CheckSoundOnOff();
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            // RemoveAds reads 0 when never saved, so the banner shows by default after a
            // 0.1-second Invoke delay.
            Invoke("ShowBanner",0.1f);
        }

    }
    void ShowBanner()
    {
        AdmobHandler.Instance.ShowBannerTop();
    }
    void DestroyBanner()
    {
        AdmobHandler.Instance.DestroyBanner();
    }
    void PlayPlaneSound()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("AirPlane");
        }
    }
    void PlayHelicopterSound()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Helicopter");
        }
    }

    public void CallSettingPanel()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
        TitlePanel.SetActive(false);
        SettingPanel.SetActive(true);

    }
    public void CallTitlePanel()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
        TitlePanel.SetActive(true);
        SettingPanel.SetActive(false);
        StorePanel.SetActive(false);
    }

    public void CallStorePanel()
    {
        if (AudioManager.Instance)
        {
            AudioManager.Instance.PlaySound("Button_Click");
        }
        TitlePanel.SetActive(false);
        StorePanel.SetActive(true);
    }

    /// <summary>
    /// Rereads the stored balance, so the label matches whatever was last saved to TotalCoins.
    /// </summary>
    public void UpdateCoins()
    {
        TotalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
    }

    public void RateUs()
    {
        PlayerPrefs.SetInt("Count", 10);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");

    }

    /// <summary>
    /// Only a stored value of exactly 1 means sound on; GetFloat returns 0 for a missing key, so a
    /// first launch starts muted.
    /// </summary>
    public void CheckSoundOnOff()
    {
        if (PlayerPrefs.GetFloat("SetVolume") == 1)
        {
            SoundManager.SoundVolume = 1;
            SoundManager.MusicVolume = 1;
            SoundBtn.sprite = SoundOn;

        }
        else
        {
            SoundManager.SoundVolume = 0;
            SoundManager.MusicVolume = 0;
            SoundBtn.sprite = SoundOff;
        }
    }

    /// <summary>
    /// Mirrors CheckSoundOnOff: any value other than 1 counts as off, becomes 1 and turns both
    /// volumes up; 1 becomes 0.
    /// </summary>
    public void SoundOnOff()
    {
        if (PlayerPrefs.GetFloat("SetVolume") == 1)
        {
            PlayerPrefs.SetFloat("SetVolume", 0);
            SoundManager.SoundVolume = 0;
            SoundManager.MusicVolume = 0;
            SoundBtn.sprite = SoundOff;

        }
        else
        {
            PlayerPrefs.SetFloat("SetVolume", 1);
            SoundManager.SoundVolume = 1;
            SoundManager.MusicVolume = 1;
            SoundBtn.sprite = SoundOn;
        }
    }
    /// <summary>
    /// Loads the same selection scene the in-game NextLevel button opens.
    /// </summary>
    public void StartGame()
    {
        Application.LoadLevel("GorillaSelection");
    }
}
