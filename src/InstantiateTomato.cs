/*
 * Spawns the tomato prefab at spawnPosition, using this object's rotation.
 */
using UnityEngine;

public class InstantiateTomato : MonoBehaviour
{
    public GameObject m_Tomato;
    public Transform spawnPosition;

    public void TomatoThrow()
    {
        Instantiate(m_Tomato, spawnPosition.position, this.gameObject.transform.rotation);
    }
}
