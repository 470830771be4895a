/*
 * Creates one scene copy of each given prefab and stores the copies in clouds, replacing any
 * earlier array.
 */
using UnityEngine;

public class CloudGenerator
{
    public GameObject[] clouds;

    public void GenerateClouds(GameObject[] m_clouds)
    {
        clouds = new GameObject[m_clouds.Length];
        for (int i = 0; i < m_clouds.Length; i++)
        {
            clouds[i] = Object.Instantiate(m_clouds[i]);
        }
    }
}
