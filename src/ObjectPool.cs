/*
 * Keeps prebuilt, inactive copies of each prefab in objects and reuses them instead of creating
 * and destroying them. Spawn hands copies out and Remove takes them back. The one shared instance
 * is reached through current and survives scene loads. Its Start must run before other scripts
 * call it through current.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Returns its object to the pool once its AudioSource stops playing.
/// </summary>
public class AudioPlayerDestroy : MonoBehaviour
{
    private AudioSource m_aud;
    // Start is called before the first frame update
    void Start()
    {
        m_aud = gameObject.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!m_aud.isPlaying) {
            // Clears the 3D blend that the is3D overload of PlaySound sets, so the next reuse
            // starts as 2D.
            m_aud.spatialBlend = 0;
            ObjectPool.current.Remove(gameObject);            
        }
    }
}

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Indexed by the same ID as objects; each inner list holds every copy made of that prefab,
    /// active or not.
    /// </summary>
    [Space]public List<List<GameObject>> objectLists = new List<List<GameObject>>();
    [Space]public int listSize = 4;
    /// <summary>
    /// Index in objects of the prefab that PlaySound spawns, which must carry an AudioSource.
    /// </summary>
    public int audiosourceID;
    public static ObjectPool current;

    public GameObject[] objects;

    void Start()
    {
        //Ensures only one instance of the object is active
        if (current != null && current != this)
        {
            // A second pool destroys itself, so current keeps pointing at the first one, which
            // persists across scenes.
            Destroy(gameObject);
            return;
        }

        // Turns off 2D collisions within layer 11, and between layer 31 and each of layers 0 to
        // 30.
        Physics2D.IgnoreLayerCollision(11, 11);
        for (int layer = 0; layer < 31; layer++)
        {
            Physics2D.IgnoreLayerCollision(layer, 31);
        }

        //Prevents this object from being destroyed when changing scenes
        current = this;
        DontDestroyOnLoad(gameObject);

        objectLists = new List<List<GameObject>>();

        for (int i = 0; i < objects.Length; i++)
        {
            List<GameObject> temp = new List<GameObject>();

            objectLists.Add(temp);

            for (int j = 0; j < listSize; j++)
            {
                // Copies start inactive at the origin under the pool; for example, 3 prefabs with
                // listSize 4 give 12 objects.
                GameObject tempobject = Instantiate(objects[i], Vector3.zero, Quaternion.identity);
                tempobject.transform.SetParent(this.gameObject.transform);
                tempobject.SetActive(false);
                objectLists[i].Add(tempobject);
            }
        }
    }

    private void OnDestroy()
    {
        RemoveInstances();
    }

    private void OnDisable()
    {
        RemoveInstances();
    }

    public void RemoveInstances() {
        for(int i =0;i < objectLists.Count;i++) {
            for(int j = 0;j < objectLists[i].Count;j++) {
                current.Remove(objectLists[i][j]);
            }
        }
    }
    public void RemoveInstances(int IgnoreID)
    {
        for (int i = 0; i < objectLists.Count; i++)
        {
            for (int j = 0; j < objectLists[i].Count; j++)
            {
                if (i != IgnoreID)
                {
                    current.Remove(objectLists[i][j]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first inactive copy for ID, activated and placed; if every copy is active, it
    /// makes one more and grows the list. Out-of-range IDs return null.
    /// </summary>
    public GameObject Spawn(int ID, Vector3 position, Quaternion rotation)
    {
        if (ID >= 0 && ID < objectLists.Count)
        {
            for (int i = 0; i < objectLists[ID].Count; i++)
            {
                if (!objectLists[ID][i].activeSelf)
                {
                    // OnEnable handlers, such as CLEANM's timer reset, run here while the object
                    // is still at the origin.
                    objectLists[ID][i].SetActive(true);
                    objectLists[ID][i].GetComponent<Transform>().position = position;
                    objectLists[ID][i].GetComponent<Transform>().rotation = rotation;

                    return objectLists[ID][i];
                }
            }

            GameObject tempobject = Instantiate(objects[ID], Vector3.zero, Quaternion.identity);

            tempobject.transform.SetParent(this.gameObject.transform);
            objectLists[ID].Add(tempobject);
            tempobject.SetActive(true);
            tempobject.GetComponent<Transform>().position = position;
            tempobject.GetComponent<Transform>().rotation = rotation;
            
            // Only new copies get a fresh particle seed and a restart; reused copies keep their
            // earlier seed.
            if(tempobject.GetComponent<ParticleSystem>() != null)
            {
                tempobject.GetComponent<ParticleSystem>().Stop();
                tempobject.GetComponent<ParticleSystem>().randomSeed = (uint)Random.Range(0, 99999);
                tempobject.GetComponent<ParticleSystem>().Play();
            }

            return tempobject;
        }
        else
        {
            //Invalid object ID; does not affect objects in the list

            //For testing purposes
            if (ID != -1)
            {
                Debug.Log("Invalid ID detected. Prevented object spawn from happening.");
            }
            //For testing purposes

            return null;
        }
    }

    /// <summary>
    /// Reparents the object to the pool, moves it to the origin and deactivates it, which makes it
    /// available to Spawn again; null is ignored.
    /// </summary>
    public void Remove(GameObject item)
    {
        if (item != null)
        {
            if(item.gameObject.GetComponent<Transform>().parent != this.gameObject.transform)
            {
                item.gameObject.GetComponent<Transform>().SetParent(this.gameObject.transform);
            }
            
            item.gameObject.GetComponent<Transform>().position = Vector3.zero;
            item.gameObject.GetComponent<Transform>().rotation = Quaternion.identity;
            item.gameObject.SetActive(false);
        }
    }
    
    public void PlaySound(AudioClip audioToPlay)
    {
        GameObject temp = Spawn(audiosourceID, Vector3.zero, Quaternion.identity);
        // Pitch is reset because a reused source may still have the pitch from an earlier call.
        temp.GetComponent<AudioSource>().pitch = 1;
        temp.GetComponent<AudioSource>().PlayOneShot(audioToPlay);
        temp.GetComponent<AudioSource>().spatialize = false;
    }

    public void PlaySound(AudioClip audioToPlay, float pitch)
    {
        GameObject temp = Spawn(audiosourceID, Vector3.zero, Quaternion.identity);
        temp.GetComponent<AudioSource>().pitch = pitch;
        temp.GetComponent<AudioSource>().PlayOneShot(audioToPlay);
        temp.GetComponent<AudioSource>().spatialize = false;
    }

    /// <summary>
    /// Plays at worldPoint; when is3D is false, the source keeps whatever spatial settings it
    /// already had.
    /// </summary>
    public void PlaySound(AudioClip audioToPlay, float pitch, bool is3D, Vector3 worldPoint)
    {
        GameObject temp = Spawn(audiosourceID, worldPoint, Quaternion.identity);
        temp.GetComponent<AudioSource>().pitch = pitch;
        temp.GetComponent<AudioSource>().PlayOneShot(audioToPlay);

        if (is3D)
        {
            temp.GetComponent<AudioSource>().spatialize = true;
            temp.GetComponent<AudioSource>().spatialBlend = 1;
        }
    }

}
