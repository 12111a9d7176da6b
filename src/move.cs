/*
 * Moves the object each frame from device tilt or, off Android, from keyboard axes: forward speed,
 * vertical drift scaled by tur, and yaw. Input is ignored until nowStart runs four seconds after
 * Start. A crash is tracked through the static gameover: OnCollisionEnter sets it to 1, the next
 * Update pushes the body with crashforce and sets it to 2, and Enter or Return then resets the
 * position.
 */
using System;
using UnityEngine;

[Serializable]
public class move : MonoBehaviour
{
    public float turn;
    public float tur;
    public float maxtur;
    public float mintur;
    public float speed;
    public float maxspeed = 20;
    public float minspeed = -0.25f;
    public float acceleration;
    public float acceleration2;
    public int mass = 5;
    public float angularDrag = 0.5f;
    [NonSerialized]
    public static int gameover;
    public int crashforce;

    public GameObject Audio;
    public GameObject Audio_A;
    public GameObject Audio_Crash;
    public GameObject Audio_Warning;
    public GameObject CS;

    public GameObject rotor;
    public GameObject rotor2;
    public GameObject on_off_rotate;

    public Camera mainCamera;
    public Camera ArialCamera;

    public bool canStart;

    private float yaw;
    private float y;

    void Start()
    {
        GetComponent<Rigidbody>().mass = mass;
        GetComponent<Rigidbody>().angularDrag = angularDrag;
        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
        Invoke("nowStart", 4);
    }

    void nowStart() => canStart = true;

    void Update()
    {
        if (!canStart) return;

        // Forward tilt above 0.08 gets a 0.7 boost, so tilt 0.1 adds 0.8 × acceleration ×
        // deltaTime; at or below 0.08 the raw tilt is used, so tilting back slows or reverses.
        if (Input.acceleration.y <= 0.08f)
            speed += Input.acceleration.y * acceleration * Time.deltaTime;
        else
            speed += (Input.acceleration.y + 0.7f) * acceleration * Time.deltaTime;

        if (Application.platform != RuntimePlatform.Android)
            speed += Input.GetAxis("Vertical") * acceleration * Time.deltaTime;

        // Clamping comes after both inputs are added, keeping speed between minspeed and maxspeed,
        // by default -0.25 and 20.
        if (speed > maxspeed) speed = maxspeed;
        else if (speed < minspeed) speed = minspeed;

        transform.Translate(0, 0, speed * Time.deltaTime);

        y = Input.acceleration.y * tur * Time.deltaTime;
        transform.Translate(0, y, 0 * Time.deltaTime);

        tur += Input.GetAxis("Throttle") * acceleration2 * Time.deltaTime;
        if (tur > maxtur) tur = maxtur;
        else if (tur < mintur) tur = mintur;

        // The two negations cancel, giving tilt x × deltaTime × turn; off Android the keyboard
        // value replaces this rather than adding to it.
        yaw = -1 * Input.acceleration.x * Time.deltaTime * (-turn);

        if (Application.platform != RuntimePlatform.Android)
            yaw = Input.GetAxis("Horizontal") * Time.deltaTime * (-turn);

        transform.Rotate(0, yaw, 0);

        // Pitch rises with the size of speed, so a speed of 20 gives 0.7.
        GetComponent<AudioSource>().pitch = 0.5f + Mathf.Abs(speed) * 0.01f;

        // Velocity is replaced each frame by a purely vertical one, so physics motion from earlier
        // frames is dropped while Update runs.
        GetComponent<Rigidbody>().velocity = new Vector3(0, y, 0);

        // && binds tighter than ||, so either key acts only while gameover is 2.
        if (gameover == 2 && Input.GetKey("enter") || gameover == 2 && Input.GetKey("return"))
        {
            gameover = 0;
            GetComponent<Rigidbody>().useGravity = false;
            transform.position = new Vector3(0, 1.67f, 0);
            transform.eulerAngles = new Vector3(0, 0, 0);
        }

        if (gameover == 1)
        {
            // The force is applied once, because gameover moves to 2 in the same frame.
            GetComponent<Rigidbody>().AddRelativeForce(0, 0, crashforce);
            gameover = 2;
        }

        if (Input.GetKey("f2"))
        {
            speed = 0;
            // Static gameover keeps its value across the scene load, so it is cleared before
            // reloading scene 0.
            gameover = 0;
            GetComponent<Rigidbody>().useGravity = false;
            Application.LoadLevel(0);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact of each level counts: groundtrigger sets the flag back to 0 when the level starts.
        if (groundtrigger.triggered == 0)
        {
            groundtrigger.triggered = 1;
            gameObject.SendMessage("AddForce");
            // A speed of 1.5 at impact gives 15000; acceleration and turn are then zeroed, so
            // speed and yaw stay at zero afterwards.
            crashforce = (int)(speed * 10000);
            acceleration = 0;
            speed = 0;
            turn = 0;
            tur = 0;
            gameover = 1;
            GetComponent<Rigidbody>().useGravity = true;

            // Sounds play only when the stored "sound" preference is 0, which is also the default
            // when it is unset.
            if (PlayerPrefs.GetInt("sound", 0) == 0)
            {
                Audio.GetComponent<AudioSource>().Pause();
                Audio_A.GetComponent<AudioSource>().Pause();
                Audio_Crash.GetComponent<AudioSource>().Play();
                Audio_Warning.GetComponent<AudioSource>().Play();
                if (Input.GetKeyDown("r")) Audio_Warning.GetComponent<AudioSource>().Play();
            }
        }
    }
}
