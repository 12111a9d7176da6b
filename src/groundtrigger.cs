using UnityEngine;

/// <summary>
/// The ground's script. move.cs counts a crash only while triggered is 0, so each level starts at 0.
/// </summary>
public class groundtrigger : MonoBehaviour
{
    public static int triggered;

    void Awake()
    {
        triggered = 0;
    }
}
