using UnityEngine;

public class Waper : MonoBehaviour {

	public GameObject[] particles;
	// Use this for initialization
	void Start () {
		foreach (GameObject go in particles)
			go.SetActive (false);
		// An unset "colorselect" key reads 0, enabling the first object.
		particles [PlayerPrefs.GetInt ("colorselect")].SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
