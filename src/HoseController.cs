/*
 * Switches a group of legacy particle emitters on or off together. emitOn also activates each
 * emitter's object, while emitOff only stops emission.
 */
using UnityEngine;

public class HoseController : MonoBehaviour {


	public ParticleEmitter[] emiiters;

	// Use this for initialization
	void Start () {
        
	}
    public void emitOn()
    {
		for (int i = 0; i < emiiters.Length; i++) {
						emiiters[i].gameObject.SetActive(true);
						emiiters[i].emit = true;

			}
    }
    public void emitOff()
    {
		for (int i = 0; i < emiiters.Length; i++) {
			emiiters[i].emit = false;
		} 
    }
}
