/*
 * Each frame, tints the target image white with alpha taken from this object's slider; the cursor
 * is unlocked and shown at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderAlpha : MonoBehaviour
{
    public Image target;

    void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    void Update()
    {
        // White RGB leaves the sprite's own colours untinted, so only transparency follows the
        // slider.
        target.color = new Color(1f, 1f, 1f, gameObject.GetComponent<Slider>().value);
    }
}
