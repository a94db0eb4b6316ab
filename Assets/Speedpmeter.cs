using UnityEngine;
using UnityEngine.UI;

public class Speedpmeter : MonoBehaviour
{
    /// <summary>
    /// Angles are in degrees; a value of 0 puts the arrow at z = -154.5, and 1 puts it at -424.
    /// </summary>
    const float arrowZero = 204.5f;
    const float arrowMax = 269.5f;
    const float radialMaxFill = 0.75f;

    public Image Background;
    public Image Arrow;
    public Image Radial;

    [Range(0, 1)]
    public float value;

    [HideInInspector]
    private bool smooth;
    private float valueReal;


    // Start is called before the first frame update
    void Start()
    {
        SetMeter(value);
    }

    // Update is called once per frame
    void Update()
    {
        if (smooth)
        {
            // Each frame moves a quarter of the remaining gap, then snaps to the target once the
            // gap is under 0.001.
            float diff = value - valueReal;
            float step = diff / 4;
            valueReal += step;
            SetMeter(valueReal);
            if (Mathf.Abs(diff) < 0.001)
            {
                smooth = false;
                valueReal = value;
            }
        }
    }

    public void SetValueSmooth(float val)
    {
        // Smoothing starts from the shown position, which is the last target unless an animation
        // is still running.
        if (!smooth) valueReal = value;
        smooth = true;
        value = val;
    }

    public void SetValueHard(float val)
    {
        smooth = false;
        value = val;
        SetMeter(val);
    }

    void SetMeter(float val)
    {
        this.Arrow.transform.eulerAngles = new Vector3(0, 0, (val * -arrowMax - arrowZero)+50);
        // A value of 1 fills three quarters of the radial.
        Radial.fillAmount = radialMaxFill * val;

    }
}
