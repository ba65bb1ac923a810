/*
 * Holds the level's shared state (wing hit points, money, nitro, balloons, ring count) and its UI
 * and audio references, reachable through the static Instance. Start shows only the first ring of
 * the spawner's list and loads saved money; Lose shows the end panel with a message and saves
 * money only on a win.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class awakeinst : MonoBehaviour {

	static awakeinst _instance;
	public static awakeinst Instance { 

		get { 
			// Searched again whenever the cached one is destroyed, since a destroyed object
			// compares equal to null.
			if(_instance == null)
			{
				_instance = FindObjectOfType<awakeinst>();
			}
			return _instance;
		} 
	}
	public bool onground;
	public bool needtorestore;
	public int idPlane;
	public float hpleftwing = 100;
	public float hprightwing = 100;
	public Image hpleftwingBar;
	public Image hprightwingBar;
	public int money;
	public Text moneyText;
	public int nitro;
	public int numbaloons;
	public Text numbaloonstext;
	public int numringspassed;
	public int maxnumrings;
	public List<GameObject> rings;
	public GameObject ringgui;
	public GameObject[] controllers;
	public GameObject endPanel;
	public musicController mus;

	// RingSpawner starts first, so its chain is built; only the first ring is shown.
	void Start () {
		rings = FindObjectOfType<RingSpawner> ().rings;
		maxnumrings = rings.Count;
		for (int i = 1; i < rings.Count; i++)
			rings [i].SetActive (false);
		money = PlayerPrefs.GetInt ("money");
	}

	public void _Pause(int scale)
	{
		Time.timeScale = scale;
	}

	public void Lose(string message, bool win)
	{
		endPanel.SetActive (true);
		endPanel.GetComponentInChildren<Text> ().text = message;
		if (win)
			PlayerPrefs.SetInt ("money", money);
	}
}
