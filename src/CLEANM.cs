/*
 * Returns its pooled object to ObjectPool once it has been active for time seconds, restarting the
 * countdown on every enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class CLEANM : MonoBehaviour
{
    public float time;
    private float m_time;

    void OnEnable() {
        m_time = time;
    }

    // Update is called once per frame
    void Update()
    {
        m_time -= Time.deltaTime;
        if (m_time < 0) {
            ObjectPool.current.Remove(this.gameObject);
            m_time = time;
        }
    }
}
