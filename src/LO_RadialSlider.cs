/*
 * Copies the slider's value into the image's fillAmount each frame, so the image shows the slider
 * as a radial fill.
 */
using UnityEngine.UI;
using UnityEngine;

public class LO_RadialSlider : MonoBehaviour
{
    [Header("OBJECTS")]
    public Image sliderImage;
    public Slider baseSlider;

    private float currentValue;

    private void Update()
    {
        currentValue = baseSlider.value;
        sliderImage.fillAmount = currentValue;
    }
}
