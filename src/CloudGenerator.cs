using UnityEngine;

/// <summary>
/// Not a MonoBehaviour, so it is created with new rather than attached to an object.
/// </summary>
public class CloudGenerator
{
    public GameObject[] clouds;

    public void GenerateClouds(GameObject[] m_clouds)
    {

    }
}
