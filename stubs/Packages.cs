// Stand-ins for two outside packages that the game names but does not call: DOTween (DG.Tweening, only
// imported; a namespace is seen from another assembly only through a type in it) and Simple Sprite
// Packer's SPSpriteInfo (held by SPAction, read by nothing).
namespace DG.Tweening
{
    class TweeningNamespace
    {
    }
}

namespace SimpleSpritePacker
{
    [System.Serializable]
    public class SPSpriteInfo
    {
    }
}
