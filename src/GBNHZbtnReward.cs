using UnityEngine;

public class GBNHZbtnReward : MonoBehaviour {

	public GBNHZshowReward reward;
	public bool loading;

	// The button's click: the copy fetches and shows the ad, then calls EndLoading.
	public void OnClick()
	{
		loading = true;
		Instantiate (reward).btn = gameObject;
	}

	public void EndLoading()
	{
		loading = false;
	}
}
