/*
 * Keeps one instance that lasts across scene loads and calls the Android activity for ads,
 * purchases and quitting. Awake keeps the first instance, destroys later copies, and caches the
 * current activity in the static s_jo. The other methods call static Java methods on it by name.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIData : MonoBehaviour
{
    public static UIData _Instance;
    public int Switch;

	public static AndroidJavaObject s_jo = null;

	void Awake()
	{
		// Later copies are destroyed but still call AndroidSingle, which does nothing once s_jo is
		// set.
		if(_Instance == null)
		{
			DontDestroyOnLoad(gameObject);
			_Instance = this;
		}else if(_Instance != this)
		{
			Destroy(gameObject);
		}

		AndroidSingle();
		print ("awake");
	}

	public void AndroidSingle()
    {
        if(s_jo == null)
        {
			//安卓获取方法 
			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			s_jo = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			UnityPlayer.Dispose();
			
			if(s_jo == null)
			{
				Debug.LogError("get static object fail***");
				return;
			}
			
			Debug.Log("jni init finish");
		}
    }

	public void ShowAd()
	{
		
		Debug.Log("开始调用安卓");
		s_jo.CallStatic("showAdInGame");
		Debug.Log("显示广告0");
	}

	public void ShowAdXX()
	{
		
			Debug.Log("开始调用安卓");
			s_jo.CallStatic("showVideoInGame");
			Debug.Log("显示广告1");
			   
	}

	public void ShowAdZS()
	{
		
			Debug.Log("开始调用安卓");
			s_jo.CallStatic("exitGame", "2");
			Debug.Log("显示广告2");
			   
	}


	public void ShowAdBN()
	{
		
			Debug.Log("开始调用安卓");
		if (s_jo !=null)
        {
			s_jo.CallStatic("showBannerInGame");//容错
		}
			
			Debug.Log("显示广告3");

	}

	public void hideAdBN()
	{

		Debug.Log("开始调用安卓");
		if (s_jo != null)
		{
			s_jo.CallStatic("hideBannerInGame");//容错
		}

		Debug.Log("显示广告4");

	}

	public void SwitchPay(string b)
	{
		Switch = int.Parse(b);
		Debug.Log("==========java调用Unity+++++++++==call set ad switchUnity" + b);
	}

	public void UnityStar()
	{
		s_jo.CallStatic("JavaStar");
		Debug.Log("==========调用java+++++++++==JavaStar");
	}

	public void buyshow(string pid)
	{
		s_jo.CallStatic("startbuy",pid);	
	}

	public static bool isNewDay()
	{
		// Appends today's long date string to the AllDay list, so only the first call on each day
		// returns true.
		if (!PlayerPrefs.GetString("AllDay").Contains(DateTime.Now.ToLongDateString()))
		{
			string days = PlayerPrefs.GetString("AllDay");
			PlayerPrefs.SetString("AllDay",days+"/"+DateTime.Now.ToLongDateString());
			return true;
		}
		return false;
	}

	public void QuitGame()
	{
		Debug.Log("开始调用安卓");
		s_jo.CallStatic("QuitGame");
		Debug.Log("退出游戏");
	}

	void Update()
	{
	}

	public bool Probability(int percent)
	{
		// Random.Range(1, 101) yields 1 to 100, and the strict less-than leaves percent - 1
		// chances in 100; for example, 30 is true for rolls 1 to 29.
		if (UnityEngine.Random.Range(1, 101) < percent)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void buysuccess(string pid)
	{
		// Buying removeads sets showads to 1, which the menu and game managers check before each
		// ad.
		if (pid == "removeads")
		{
			PlayerPrefs.SetInt("showads", 1);
			hideAdBN();
			GameObject.Find("Remove Ads").SetActive(false);
		}
	}
}
