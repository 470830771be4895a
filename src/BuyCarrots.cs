/*
 * A UI hook that adds 25 to the saved carrot count, but only if the save file exists.
 */
using UnityEngine;

public class BuyCarrots : MonoBehaviour
{
    public void BuyCarrotsFunction()
    {
        GameManager.LoadFromDiskAddCarrots(25);
    }
}
