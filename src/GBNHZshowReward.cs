/*
 * Fetches a Heyzap incentivized ad on wake, then counts down in unscaled time and shows the ad
 * once available, or gives up when time runs out, ending the button's loading and destroying
 * itself. The listener set in Start pauses time and sound during the ad and adds 250 money for
 * reward type 0 on completion.
 */
using System;
using UnityEngine;

public class GBNHZshowReward : MonoBehaviour
{
	public GameObject btn;

	public int rewardType;

	private bool isPause;

	private float t;

	private float loadtime = 3.5f;

	private float updatetime = 10000f;

	private void Awake() => ShowReward();

	private void GetReward() 
	{
		if (rewardType == 0) 
		{
			FindObjectOfType<menuController>().money += 250;
			FindObjectOfType<menuController>().Save();
		}
	}

	private void Start() 
	{
		Heyzap.HZIncentivizedAd.AdDisplayListener adDisplayListener = ((string adState, string adTag) => 
		{
			if (adState.Equals("show")) PauseOn();
            if (adState.Equals("hide")) 
			{
                PauseOff();
            }
			if (adState.Equals("incentivized_result_complete")) GetReward();
        });
		Heyzap.HZIncentivizedAd.SetDisplayListener(adDisplayListener);
	}

	private void PauseOn() 
	{
		// Remembers an existing pause so PauseOff restores it instead of resuming play.
		if (Time.timeScale == 0f) isPause = true;
        Time.timeScale = 0f;
        AudioListener.volume = 0f;
	}

	private void PauseOff() 
	{
        Time.timeScale = 1f;
		if (isPause) 
		{
            Time.timeScale = 0f;
            isPause = false;
        }
        AudioListener.volume = 1f;
	}

	public void ShowReward() 
	{
		t = loadtime;
		Heyzap.HZIncentivizedAd.Fetch();
	}

	private void Update() 
	{
		// With loadtime 3.5, polling begins after 1.5 seconds and gives up after 3.5 seconds.
		t -= Time.unscaledDeltaTime;
		if (t < 2f) 
		{
			if (t < 0f) 
			{
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
			if (Heyzap.HZIncentivizedAd.IsAvailable()) 
			{
				t = updatetime;
                Heyzap.HZIncentivizedAd.Show();
				btn.GetComponent<GBNHZbtnReward>().EndLoading();
				Destroy(gameObject);
			}
		}
	}
}
