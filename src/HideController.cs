using UnityEngine;

public class HideController : MonoBehaviour {


	public GameObject controller1;
	public GameObject controller12;

	// Use this for initialization
	void Start () {
		// Both fields must be assigned in the Inspector, or this throws.
		controller1.SetActive(false);
		controller12.SetActive(false);
	}

	// Update is called once per frame
	void Update () {

	}

	public void hideControls(){
		controller1.SetActive(false);
		controller12.SetActive(false);
	}


}
