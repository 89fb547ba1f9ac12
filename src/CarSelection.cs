/*
 * Runs a car-selection screen where one entry of Cars is shown at a time, stepped through with
 * right and left, and each change goes through CurrentIndex to refresh the price, model name, lock
 * state, stat bars and cash. Ownership and money are kept in PlayerPrefs under "Car"+index,
 * "Currency" and "LastUnlocked". Buying deducts the price and marks the car owned. Play stores the
 * index in selectedCar before loading the next scene. A completed rewarded video adds 1000
 * currency and reloads the scene. Cars, carPrice and carModels are read with the same index, so
 * they must line up entry for entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarSelection : MonoBehaviour 
{
	public Transform carRotation;
	public int RotationSpeed;
	public int[] carPrice;
	public string[] carModels;
	public int AvailableCash;
	public GameObject[] Cars;
	public int index;
	public GameObject CarPriceBox;
	public Text CashText,PriceText,ModelText;
	/// <summary>
	/// Static so the index chosen in Play outlives the scene load.
	/// </summary>
	public static int selectedCar;
	public GameObject BuyButton,PlayButton,LockedImage,NotEnoughCash;
	public Text RewardVideoText;
	public Image Acceleration, Speed, Braking, Suspension;

	public AudioSource ac;
	public AudioClip ad;

	public static CarSelection instance;

	public GameObject btn;
	void Awake()
	{
		instance = this;
	}
	void OnEnable()
	{
		if(PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.LoadRewarded(3);
		}
		// Subscribed here and removed in OnDisable so a disabled screen no longer receives the
		// reward event.
		ConsoliAds.onRewardedVideoAdCompletedEvent += SuccessfullyUnlocked;
	}
	void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= SuccessfullyUnlocked;
	}
	// Use this for initialization
	void Start () 
	{
		index = PlayerPrefs.GetInt("LastUnlocked");
		AvailableCash = PlayerPrefs.GetInt("Currency");
		SoundVolumeSetting();
		CurrentIndex(index);
		CheckAllCars();
	}
	void SuccessfullyUnlocked()
	{
		// isRewarded is set false only when ShowRewardedVideo shows a video, so a repeated
		// completion event grants the 1000 just once per showing.
		if(!PluginsInitialization.isRewarded)
		{
			PluginsInitialization.isRewarded = true;
			PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency")+1000);
			Application.LoadLevel(Application.loadedLevel);
		}
		
	}
	public void CheckAllCars()
	{
		// Hides btn once the five keys Car0 to Car4 all read 1.
		if(PlayerPrefs.GetInt("Car0")==1&& PlayerPrefs.GetInt("Car1") == 1 && PlayerPrefs.GetInt("Car2") == 1
		   && PlayerPrefs.GetInt("Car3")==1 && PlayerPrefs.GetInt("Car4")==1)
		{
			btn.SetActive(false);
		}
	}
	public void ShowRewardedVideo()
	{
		if(PluginsInitialization.isPluginInitialized)
		{
			ConsoliAds.Instance.ShowRewardedVideo(3);
			PluginsInitialization.isRewarded = false;
		}
	}
	void SoundVolumeSetting()
	{
		if(PlayerPrefs.GetInt("StartMusicVolume")==1)
		{
			Camera.main.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("MusicVolume"); 
		}
		else
		{
			Camera.main.GetComponent<AudioSource>().volume = 0.5f; 
		}
		
		if(PlayerPrefs.GetInt("StartSoundVolume")==1)
		{
			ac.volume = PlayerPrefs.GetFloat("SoundVolume");
		}
		else
		{
			ac.volume = 0.5f;
		}
	}
	/// <summary>
	/// Every selection change goes through here so the shown car, texts, buttons and bars stay
	/// consistent.
	/// </summary>
	public void CurrentIndex(int val)
	{
		//Activate The Car
		ActivateTheCar(val);
		//Pricing the Car
		CurrentCarPrice(val);
		//Locking and Unlocking
		CurrentCarLocking(val);
		//Car Selector Properties
		currentCarProperties(val);
		//Current Cash
		CurrentTotalCash();
	}
	void CurrentCarPrice(int val)
	{
		PriceText.text = carPrice[val].ToString();
		ModelText.text = carModels[val];
	}
	void currentCarProperties(int val)
	{
		float statScale;
		for(int i=0;i<Cars.Length;i++)
		{
			if(i == val)
			{
				if(i !=0)
				{
					// Scales stats by price relative to the last car; with prices {0, 5000, 20000}
					// and val 1, statScale is 0.25, giving Speed 0.3 and Braking 0.125.
					statScale = (float)carPrice[val] / carPrice[carPrice.Length - 1];
				}
				else
				{
					// Index 0 gets a fixed scale instead of a price ratio.
					statScale = 0.2f;
				}
				Debug.Log("Temp "+ statScale);
				Speed.fillAmount = statScale * 1.2f;
				Acceleration.fillAmount = statScale* 0.8f;
				Braking.fillAmount = statScale* 0.5f;
				Suspension.fillAmount = statScale* 0.7f;
			}

		}
		

	}
	void CurrentCarLocking(int val)
	{
		// A key that was never set reads 0, so the car counts as locked.
		if(PlayerPrefs.GetInt("Car"+val.ToString())==1)
		{
			CarPriceBox.SetActive(false);
			BuyButton.SetActive(false);
			PlayButton.SetActive(true);
			LockedImage.SetActive(false);
			Debug.Log("Car Is Unlocked");
		}
		else
		{
			CarPriceBox.SetActive(true);
			BuyButton.SetActive(true);
			PlayButton.SetActive(false);
			LockedImage.SetActive(true);
			Debug.Log("Car Is Locked");
		}
	}
	void CurrentTotalCash()
	{
		AvailableCash = PlayerPrefs.GetInt("Currency");
		CashText.text = AvailableCash.ToString();
	}
	void ActivateTheCar(int val)
	{
		for(int i =0;i<Cars.Length;i++)
		{
			if(i == val)
			{
				Cars[i].SetActive(true);
			}
			else
			{
				Cars[i].SetActive(false);
			}
		}
	}
	public void right()
	{
		index ++;
		// Wraps to the first car, so with 3 cars index goes 2 then 0.
		if(index == Cars.Length)
		{
			index = 0;
		}
		CurrentIndex(index);
		ac.PlayOneShot(ad);
	}
	public void left()
	{
		index--;
		if(index <0)
		{
			index=Cars.Length-1;
		}
		CurrentIndex(index);
		ac.PlayOneShot(ad);
	}
	public void BuyButtonClick()
	{
		BuytheCar(index);
		ac.PlayOneShot(ad);
	}
	void BuytheCar(int val)
	{
		// Checks the cached AvailableCash, which CurrentIndex refreshes from "Currency".
		if(AvailableCash >= carPrice[val] )
		{
			PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") -carPrice[val]);
			PlayerPrefs.SetInt("Car"+val.ToString(), 1);
			PlayerPrefs.SetInt("LastUnlocked", val);
			PlayerPrefs.Save();
			// Re-runs CurrentIndex to show the unlocked buttons and the reduced cash.
			CurrentIndex(val);
		}
		else
		{
			
			Debug.Log("Not Enough Money");
			NotEnoughCash.SetActive(true);
		}
	}
	public void Play()
	{
		selectedCar = index;
		Application.LoadLevel ("Loading");
		ac.PlayOneShot(ad);
	}
	public void Back()
	{
		// Any mode other than 0, 1 or 2 falls back to LevelSelection3.
		if(ModeSelection.mode == 0)
		{
			Application.LoadLevel("LevelSelection0");
		}
		else if(ModeSelection.mode == 1)
		{
			Application.LoadLevel("LevelSelection1");
		}
		else if(ModeSelection.mode == 2)
		{
			Application.LoadLevel("LevelSelection2");
		}
		else
		{
			Application.LoadLevel("LevelSelection3");
		}
		ac.PlayOneShot(ad);
	}
	// Update is called once per frame
	void Update () 
	{
		// Spins the display around its forward axis at RotationSpeed degrees per second.
		carRotation.Rotate(carRotation.transform.forward * Time.deltaTime * RotationSpeed ,Space.World);
	}
	public void DeactivePanel(GameObject obj)
	{
		obj.SetActive(false);
		ac.PlayOneShot(ad);
	}
}
