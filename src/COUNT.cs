/*
 * Shows how many GAMER objects remain and whether the ultra one has died, pulses both labels, and
 * loads the end scene once all of them are gone.
 */
using UnityEngine;

public class COUNT : MonoBehaviour
{

    public UnityEngine.UI.Text theText;
    public UnityEngine.UI.Text ultraText;
    public static float scaleModifier =0;
    public static bool killedUltra = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Eases toward 1 by a tenth of the gap each frame; a GAMER death adds 1, so 1 becomes 2,
        // then 1.9, then 1.81.
        scaleModifier += (1f - scaleModifier) * .1f;
        theText.transform.localScale = Vector3.one * scaleModifier;
        ultraText.transform.localScale = Vector3.one * scaleModifier;
        theText.text = "GAMERS REMAINING: " +GAMER.GAMERS.ToString();
        theText.color = Color.HSVToRGB(GAMER.GAMERS*1f/(GAMER.TOTALGAMERS*1f),1,1);
        ultraText.text = "ULTRA GAMER IS DEAD?: " + (killedUltra ? "YES" : "NO");
        ultraText.color = Color.HSVToRGB( GAMER.GAMERS*1f / (GAMER.TOTALGAMERS * 1f), 1, 1);

        if(GAMER.GAMERS <= 0 && killedUltra) {
            UnityEngine.SceneManagement.SceneManager.LoadScene("end");
        }
    }
}
