using UnityEngine;

public class FireLocation : MonoBehaviour {
	private bool canUpdate;

	void Start () {
		// Unity runs Start before the first Update, so the gate starts closed.
		canUpdate = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (canUpdate) {
			
		}
	}
}
