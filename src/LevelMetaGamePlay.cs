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
    /// Stages 1 to 3 each move the smoke one step lighter. The array needs at least three entries, and
    /// any other stage does nothing.
    /// </summary>
    public void Reduce(int stage)
    {
        if (stage == 1)
        {
            // Turning off loop lets the first system play out what it has already emitted instead
            // of repeating.
            particles[0].loop = false;
            particles[0].enableEmission = false;
            particles[1].enableEmission = true;
            particles[1].gameObject.SetActive(true);
        }
        else if (stage == 2)
        {
            particles[1].enableEmission = false;
            particles[2].enableEmission = true;
            particles[2].gameObject.SetActive(true);

        }
        else if (stage == 3)
        {
            particles[2].enableEmission = false;
        }

    }
}
