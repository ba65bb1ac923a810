/*
 * Flies the object forward every frame and steers it with one of two inputs, chosen by the stored
 * "Upravlene" value: 2 selects the "Hor"/"Vert" cross-platform axes, and any other value uses the
 * device accelerometer. Trigger contacts drive the game state kept on awakeinst.Instance. Ground
 * or water pauses the game and reports a loss. A ring adds money and nitro or balloons, hides that
 * ring and reveals the next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class airPlaneController : MonoBehaviour {

	static airPlaneController _instance;
	/// <summary>
	/// Looks up the controller in the scene on first access and caches it; it stays null if none
	/// exists.
	/// </summary>
	public static airPlaneController Instance { 

		get { 
			if(_instance == null)
			{
				_instance = FindObjectOfType<airPlaneController>();
			}
			return _instance;
		} 
	}
	[SerializeField] float sensitivity = 10;
	public float speed = 10;
	public Vector3 euler = Vector3.zero;
	public Vector3 velocity;
	public Vector3 accelerator;
	public float side;
	private float xRotate;
	private float zRotate;
	private float yRotation;
	private AudioSource ad;
	public bool isColl;
	private float collTimer;
	public Text collText;
	public Text posReward;
	public GameObject[] left;
	public GameObject[] right;

	void Awake(){
		ad = GetComponent<AudioSource>();
	}

	void Start () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	
	// Update is called once per frame
	void Update () {

		// Steering and movement stop while the game is paused at time scale zero.
		if(Time.timeScale>0)
		{
			if (PlayerPrefs.GetInt ("Upravlene") == 2) {
				accelerator.x = CrossPlatformInputManager.GetAxis ("Hor");
				accelerator.y = CrossPlatformInputManager.GetAxis ("Vert");


				// With vertical input of at least 0.05 and the awakeinst flag set, pitch and roll
				// ease back toward level while yaw still follows horizontal input.
				if (Mathf.Abs (accelerator.y) >= 0.05f && awakeinst.Instance.needtorestore) {
					euler.y += accelerator.x;
					euler.x = Mathf.Lerp (euler.x, 0, Time.deltaTime);
					euler.z = Mathf.Lerp (euler.z, 0, Time.deltaTime);
					Quaternion q = Quaternion.Euler (euler);
					// Quaternion.Lerp clamps t to 1, so with sensitivity 10 the rotation jumps
					// straight to q.
					transform.rotation = Quaternion.Lerp (transform.rotation, q, sensitivity);

				} else {
					euler.y += accelerator.x;
					euler.z = Mathf.Lerp (euler.z, -accelerator.x * 50, Time.deltaTime);
					euler.x = Mathf.Lerp (euler.x, (accelerator.y) * 50, Time.deltaTime);
					Quaternion q = Quaternion.Euler (euler);
					transform.rotation = Quaternion.Lerp (transform.rotation, q, sensitivity);

				}

				// The forward step is speed/2.5 units per second, so speed 10 gives 4 units per
				// second.
				transform.position += transform.forward / 2.5f * Time.deltaTime * speed;
			} else {
				accelerator = Input.acceleration;

				euler.y += accelerator.x * 3;
				euler.z = Mathf.Lerp (euler.z, -accelerator.x * 50, 0.1f);
				// The 0.6 offset makes a device reading acceleration.y of -0.6 hold level pitch;
				// the 0.1 blend is applied per frame, not per second.
				euler.x = Mathf.Lerp (euler.x, (accelerator.y + 0.6f) * 50, 0.1f);
				Quaternion q = Quaternion.Euler (euler);
				transform.rotation = Quaternion.Lerp (transform.rotation, q, sensitivity);
				transform.position += transform.forward / 2.5f * Time.deltaTime * speed;
			}
		}
	}
	public void _RotateMe(int vec)
	{
		side = vec;
	}
	public void _StopRotateMe()
	{
		side = 0;
	}

	void OnTriggerEnter(Collider coll)
	{
		if(coll.gameObject.CompareTag("ground"))
		{
			awakeinst.Instance._Pause (0);
			awakeinst.Instance.Lose("Try Again", false);
		}
		if(coll.transform.CompareTag("water"))
		{
			awakeinst.Instance._Pause (0);
			awakeinst.Instance.Lose("You are drowned", false);
		}
		if(coll.gameObject.CompareTag("ring"))
		{

			awakeinst.Instance.money += 20;
			awakeinst.Instance.numringspassed += 1;
			// Nitro below 50 gains 50; otherwise 50 is traded for one balloon. Starting at 30, one
			// ring gives 80 and the next gives 30 plus a balloon.
			if (awakeinst.Instance.nitro < 50) {
				awakeinst.Instance.nitro += 50;
			} else {
				awakeinst.Instance.nitro -= 50;
				awakeinst.Instance.numbaloons += 1;
				awakeinst.Instance.numbaloonstext.text = awakeinst.Instance.numbaloons.ToString ();
			}
			awakeinst.Instance.moneyText.text =awakeinst.Instance.money.ToString();
			awakeinst.Instance.mus.PlaySound (3, 0.7f);
			// Rings are passed in list order, so index numringspassed-1 is the one just crossed.
			awakeinst.Instance.rings [awakeinst.Instance.numringspassed - 1].SetActive (false);
			awakeinst.Instance.ringgui.GetComponentInChildren<Text> ().text = awakeinst.Instance.numringspassed.ToString () + " / " + awakeinst.Instance.rings.Count.ToString ();
			if (awakeinst.Instance.maxnumrings > awakeinst.Instance.numringspassed)
				awakeinst.Instance.rings [awakeinst.Instance.numringspassed].SetActive (true);

			// Passing the last ring disables controller entry 2 and reports a win.
			if (awakeinst.Instance.maxnumrings == awakeinst.Instance.numringspassed) {
				awakeinst.Instance.controllers [2].SetActive (false);
				awakeinst.Instance.Lose ("You Win", true);
			}
		}
	}
}
