using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene over several frames as a state machine: 0 clones genericBase and counts its
/// entries, 1 waits one frame, 2 spawns location, each later state spawns one ParentManager child's
/// entries, and the final state restores the camera clip planes.
/// </summary>
public class LoadingManager : MonoBehaviour {

	private const int blockSize = 100;

	public GameObject genericBase;
	public GameObject location;
	public GameObject panelLoading;
	public Text txtLoading;
	public Image loadingProgress;

	private int dotsLoadingCounter;
	private int dotsLoadingState;
	private int loadingState;

	private int objectsLoaded;
	private int objectsTotal;

	private int partLoaded;
	private int partTotal;

	private ParentManager currentParent;

	private bool donePart = false;
	private bool finishLoading = false;

	private void Awake () {
		//Here we a enable the loading panel.
		panelLoading.SetActive (true);

		//We define how many objectes asre loaded and the total are one to avoid division by cero
		objectsLoaded = 0;
		// The extra 1 stays in the total, so with 250 entries the bar ends at 250/251 rather than
		// exactly full.
		objectsTotal = 1;

		loadingProgress.fillAmount = 0;
		dotsLoadingState = 0;

		//We update the loading bar and loading text (In this case LOADING.....)
		UpdateDotsLoadingState ();
	}
	
	void Start () {
		//We define the loading state to 0
		loadingState = 0;

		//The near and far camera clip are setted to avoid conflicts during the loading process
		foreach(Camera cam in Camera.FindObjectsOfType<Camera>())
		{
			if(cam.enabled)
			{
				cam.nearClipPlane= 0f;
				cam.farClipPlane = 0f;
				// Only the first enabled camera found is changed.
				break;
			}
		}
	}

	void UpdateDotsLoadingState()
	{
		//In this case the loading text is LOADING.....
		//Be carefull !!! don't put "." to the prefab text to avoid confucions
		txtLoading.text = "LOADING";
		for(int i = 0; i < dotsLoadingState; i++)
		{
			txtLoading.text = txtLoading.text + ".";
		}
		// A dot is added every 10 calls, cycling through 0 to 3 dots, so one full cycle takes 40
		// frames.
		dotsLoadingCounter++;
		if(dotsLoadingCounter == 10)
		{
			dotsLoadingCounter = 0;
			dotsLoadingState++;
		}
		if(dotsLoadingState > 3)
		{
			dotsLoadingState = 0;
		}
	}

	void UpdateProgressBar()
	{
		//We update the loading bar acorrdig to the object loaded and total object to load
		loadingProgress.fillAmount = 1f * objectsLoaded / objectsTotal;
	}
	
	void Update () {
		//If we finish the async load we just desactive this object with the loading progress bar and text
		if (finishLoading == true)
		{
			// Deactivating this object stops further Update calls.
			this.gameObject.SetActive(false);
			panelLoading.SetActive (false);
			return;
		}

		if(loadingState == 0)
		{
			//When the laoding state is equal to 0 we instantiate assets
			//We count the objects just to confiom the total of objecto to load
			//We finish this requeriment process changing to state equal to 1

			//We instantiate the asset in a new object to avoid problems in destroy tha load object bacul
			genericBase =  Instantiate(genericBase);
			foreach(Transform child in genericBase.transform)
			{
				ParentManager parentManager = child.GetComponent<ParentManager>();
				if(parentManager != null)
				{
					objectsTotal += parentManager.childsInfo.Length;
				}
				else
				{
					Debug.LogError("ParentManager expected!");
				}
			}
			loadingState++;
		}
		else if (loadingState == 1)
		{
			//Is the pasue state then we just wait an update cycle in this state
			loadingState++;
		}
		else if (loadingState == 2)
		{
			//In this step the location prefab is instnatiated
			//In this case the location work like landscape (buildins, objecs, roads, map, etc...)
			if(location != null)
			{
				location = GameObject.Instantiate(location);
			}

			// Setting this both moves the state on at the end of this Update and tells the first
			// part state to set itself up.
			donePart = true;
		}
		else if(loadingState - 3 < genericBase.transform.childCount)
		{
			//When partLoaded and partTotal are equal this means that everithyn is instantiete
			//DonePart is a indication to switch to next state
			if(donePart == true)
			{
				// The flag that ended the previous part also starts this one, so each part state
				// reads its ParentManager exactly once.
				donePart = false;

				//PartLoaded and partTotal are filled with de information of the assets inside the perant, child and grandchild
				//This because for advanced setup we can have objectes insede objectes
				currentParent = genericBase.transform.GetChild(loadingState - 3).GetComponent<ParentManager>();
				partLoaded = 0;
				partTotal = currentParent.childsInfo.Length;
			}

			// At most 100 instantiations per frame; 250 entries take three frames, and an empty
			// childsInfo finishes on its first frame.
			for(int i = 0; i < blockSize; i++)
			{
				if(partLoaded == partTotal)
				{
					//PartLoaded and partTotal are equal is time to finish the instantiate loop
					donePart = true;
					break;
				}

				//We take the information stored in the prefab to instantiate it
				Transform actual =  Instantiate(currentParent.childsInfo[partLoaded].prefab);
				actual.SetParent(currentParent.transform);
				actual.localPosition = currentParent.childsInfo[partLoaded].position;
				actual.localRotation = currentParent.childsInfo[partLoaded].rotation;
				actual.localScale = currentParent.childsInfo[partLoaded].scale;

				objectsLoaded++;
				partLoaded++;
			}
		}
		else
		{
			//In the last state we turn the camara back to normal setting Near and Far parameters
			//We enable the finish load flag to finish the load proces
			foreach(Camera cam in Camera.FindObjectsOfType<Camera>())
			{
				if(cam.enabled)
				{
					cam.nearClipPlane= 0.3f;
					cam.farClipPlane = 200f;
					break;
				}
			}
			// Acted on at the start of the next Update.
			finishLoading = true;
		}

		UpdateProgressBar ();
		UpdateDotsLoadingState ();
		if(donePart == true)
		{
			//When donePart is equal to true the loadingState is incremnte to the next state
			loadingState ++;
		}
	}
}
