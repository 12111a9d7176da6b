using UnityEngine;

public class LoadingBar : MonoBehaviour {

	public UISlider slider;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Adds 0.01 each frame, so about 100 frames fill it from empty.
		slider.value = slider.value + 0.01f;

	}
}
