/*
 * Freezes the optional player and shows a text over a backdrop for time seconds, then fades both
 * out, unlocks the player and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroController : MonoBehaviour
{
    [Header("Settings")]
    public PlayerFPSController player;
    public string text;
    [Header("References")]
    public Text textObject;
    public Image backdrop;
    public float time = 4;
    public Color textColor = Color.white;
    public Color backdropColor = Color.black;
    public float fadeRate = .05f;
    // Start is called before the first frame update
    void Start()
    {
        if (player != null)
        {
            player.lockMovement = true;
            player.lockCamera = true;
        }
        
        textObject.text = text;
        textObject.color = textColor;
        backdrop.color = backdropColor;
    }

    // Update is called once per frame
    void Update()
    {
        if(time>0) {
            time -= Time.deltaTime;
        }else {
            // The colors are applied before the alpha drops, so the display lags one step; with
            // fadeRate .05 starting from alpha 1, the fade ends after about 20 frames.
            backdrop.color = backdropColor;
            textObject.color = textColor;
            textColor.a -= fadeRate;
            backdropColor.a -= fadeRate;
            if(backdropColor.a < .01f) {
                if (player != null)
                {
                    player.lockMovement = false;
                    player.lockCamera = false;
                }
                // Deactivating this object stops Update, so the fade and the unlock happen only
                // once.
                gameObject.SetActive(false);
            }
        }
    }
}
