/*
 * Forwards three UI button presses to the matching buy method on the shared Purchaser instance.
 */
using UnityEngine;

public class CallBuying : MonoBehaviour
{
    public void Buy50()
    {
        Purchaser.Instance.Buy50Carrots();
    }
    public void Buy150()
    {
        Purchaser.Instance.Buy150Carrots();
    }
    public void Buy300()
    {
        Purchaser.Instance.Buy300Carrots();
    }
}
