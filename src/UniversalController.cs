using UnityEngine;

/// <summary>
/// The GamePlay scene's player and fire car, set in the scene.
/// </summary>
public class UniversalController : MonoBehaviour
{
    public GameObject ref_playerParent;
    public GameObject ref_carController;
}
