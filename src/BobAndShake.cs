using UnityEngine;

/// <summary>
/// Oscillates the object around its start position and tilts it with sine waves; it never drifts.
/// </summary>
public class BobAndShake : MonoBehaviour
{
    [Header("Settings")]
    public float bobPower = 1;
    public float bobRate = 1;
    public float shakePower = 1;
    public float shakeRate = 1;
    private Transform m_tran;
    private Vector3 m_origin;
    // Start is called before the first frame update
    void Start()
    {
        m_tran = gameObject.GetComponent<Transform>();
        m_origin = m_tran.position;
    }

    // Update is called once per frame
    void Update()
    {
        // With bobRate 1 and bobPower 1 the object moves up to 1 unit above and below its start
        // over a period of about 6.28 seconds.
        m_tran.position = m_origin + new Vector3(0,Mathf.Sin(Time.time*bobRate)*bobPower);
        m_tran.rotation = Quaternion.Euler(0,0,Mathf.Sin(Time.time*shakeRate)*shakePower);
    }
}
