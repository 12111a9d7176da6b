/*
 * Drives a helicopter each frame: it switches the hose's emitters to match isFireOn, turns the
 * arrow toward the target, and pushes the rigidbody while destroy is set.
 */
using UnityEngine;

public class HeliController : MonoBehaviour {

	public HoseController hose;
    public bool isFireOn;	
    public GameObject target;
    public string side;
    public Transform arrow;
	public bool destroy;
	public Animator anim;

	// Use this for initialization
	void Start () {
		if (Constants.isSoundOn ()) {
				}
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isFireOn) {
            hose.emitOn();
        }
        else {
            hose.emitOff();
        }

        calculateDirectionAngle();

		if (destroy) {
			DestroyIt();
		}

    }

	void DestroyIt(){
		// This runs every frame while destroy stays true, so the push keeps adding up.
		rigidbody.AddForce(40, 20, 60);
	}

	public void hitAxe(){
		anim.SetTrigger ("canHit");

	}
    void calculateDirectionAngle()
    {
        arrow.LookAt(target.transform.position);
      
    }
}
