/*
 * Runs the main menu: starts or mutes the music from the saved Sound preference, opens and closes
 * a settings panel, and starts the game or quits. Update saves Sound as 1 when the slider is at 1
 * and as 0 otherwise, then shows that value through the toggle sprite and the mute state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public Slider soundSlider;
    public Image toggle;

    public Sprite soundOff;
    public Sprite soundOn;
    public GameObject settings;

    public AudioSource audio;
    
    // Start is called before the first frame update
    void Start()
    {
        settings.SetActive(false);
        // The saved value 0 or 1 positions the slider, so the first Update writes back the same
        // setting.
        soundSlider.value = PlayerPrefs.GetInt("Sound",1);
        if (PlayerPrefs.GetInt("Sound",1) == 1)
        {
            toggle.sprite = soundOn;
            audio.Play();
            audio.mute = false;
        }
        else
        {
            toggle.sprite = soundOff;
            audio.mute = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerPrefs.GetInt("Sound",1) == 1)
        {
            toggle.sprite = soundOn;
            audio.mute = false;
        }
        else
        {
            toggle.sprite = soundOff;
            audio.mute = true;
        }

        if (soundSlider.value == 1)
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
    }

    public void Play()
    {
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
        SceneManager.LoadScene(1);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void SettingsClicked()
    {
        if (PlayerPrefs.GetInt("showads",0) != 1)
        {
            UIData._Instance.ShowAd();
        }
        settings.SetActive(true);
    }

    public void Close()
    {
        settings.SetActive(false);
    }
}
