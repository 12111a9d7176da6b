// A plain stand-in for NGUI's label and slider, not NGUI itself: they hold the values that the game
// sets, and the host prints a label's text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    float sliderValue;

    /// <summary>Kept within 0..1, as NGUI keeps it.</summary>
    public float value
    {
        get => sliderValue;
        set => sliderValue = System.Math.Clamp(value, 0f, 1f);
    }
}
