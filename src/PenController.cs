/*
 * Moves the pen along x to follow a UI slider while the game has started and isn't over.
 * SliderValueChanged only records the value and sets a flag; LateUpdate then moves currentValue
 * one whole unit toward it and writes the result back to the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class PenController : MonoBehaviour {

    public Transform Pen;
    Slider sliderComponent;
    float nextTime;
    float currentValue;
    float value;
    float updated_Val;
    bool changed;

    void Start () {
        sliderComponent = GetComponent<Slider> ();
    }

    void Update () {
        if (!GameManager.over && GameManager.start) {
            Pen.transform.localPosition = new Vector3 (sliderComponent.value, Pen.transform.localPosition.y, Pen.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Keeps the slider's new value and sets a flag; LateUpdate handles it after Update has
    /// already read the slider this frame.
    /// </summary>
    public void SliderValueChanged (float val) {
        value = val;
        changed = true;
    }

    void LateUpdate () {
        if (changed) {
            // While Time.time is below currentValue, the change is dropped and the flag cleared.
            if (Time.time < currentValue) {
                value = currentValue;
                changed = false;
                return;
            }
            // For example, currentValue 2 and value 5 give 3.
            if (value < currentValue) {
                currentValue--;
            } else if (value > currentValue) {
                currentValue++;
            }
            value = currentValue;
            sliderComponent.value = Mathf.MoveTowards (currentValue, value, -Time.deltaTime);
            changed = false;
        }

    }

}
