/*
 * Counts each non-ultra GAMER as it starts; when one falls below -100 it updates the shared
 * counters that COUNT reads, plays its death sound and destroys itself.
 */
using UnityEngine;

public class GAMER : MonoBehaviour
{
    public static int GAMERS;
    public static int TOTALGAMERS;
    public AudioClip deathSound;
    public bool isULTRAGAMER;
    // Start is called before the first frame update
    void Start()
    {
        if(!isULTRAGAMER) {
            GAMERS++;
            // This is a running count, so it equals the full total only after every GAMER has
            // started.
            TOTALGAMERS = GAMERS;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < -100f) {
            if(isULTRAGAMER) {
                COUNT.killedUltra = true;
                ObjectPool.current.PlaySound(deathSound);
                COUNT.scaleModifier += 1f;
                Destroy(gameObject);
            } else {
                GAMERS--;
                ObjectPool.current.PlaySound(deathSound);
                COUNT.scaleModifier += 1f;
                Destroy(gameObject);
            }
             
        }
    }
}
