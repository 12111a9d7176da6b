using UnityEngine;

/// <summary>
/// Holds one level's setup: spawn points, time limit and the three smoke stages.
/// </summary>
public class LevelMetaGamePlay : MonoBehaviour {

    public Transform firstcamTransform;
    public Transform target;
    public ParticleSystem[] particles;
    public Transform playerPOs;
    public Transform civilPOs;
    public Transform fireCarPOs;
    public Transform playerPos_O;
    /// <summary>
    /// The limit is in minutes. SceneController multiplies it by 60, so the default of 5 gives 300
    /// seconds.
    /// </summary>
    public float levelTime = 5; 
	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Each turn moves the smoke one stage lighter. The array needs at least three entries, and any
    /// other turn value does nothing.
    /// </summary>
    public void Reduce(int turn)
    {
        if (turn == 1)
        {
            // Turning off loop lets the first system play out what it has already emitted instead
            // of repeating.
            particles[0].loop = false;
            particles[0].enableEmission = false;
            particles[1].enableEmission = true;
            particles[1].gameObject.SetActive(true);
        }
        else if (turn == 2)
        {
            particles[1].enableEmission = false;
            particles[2].enableEmission = true;
            particles[2].gameObject.SetActive(true);

        }
        else if (turn == 3)
        {
            particles[2].enableEmission = false;
        }

    }
}
