/*
 * Loads saved money on Start; Save writes it back to PlayerPrefs.
 */
using UnityEngine;

public class menuController : MonoBehaviour {

	public int money;

	void Start () {
		money = PlayerPrefs.GetInt ("money");
	}

	public void Save()
	{
		PlayerPrefs.SetInt ("money", money);
	}
}
