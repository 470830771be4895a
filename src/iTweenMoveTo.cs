/*
 * Starts iTween animations on this object from inspector flags. Start runs a one-off move and, if
 * toLoop is set, an endless ping-pong move. Update starts a looping z rotation and a scale-up to
 * 2. Each flag is cleared after use, so each of these starts once.
 */
using UnityEngine;

public class iTweenMoveTo : MonoBehaviour {

    public Transform moveToPosition;
    public float time;
    public bool toMove;
    public bool toRotate;
    public bool toScale;
    public iTween.EaseType myEase = iTween.EaseType.easeInOutBounce;
    public bool toLoop;
    public float amountOfRotation = 1f;
    public float timeOfRotation = 3;
    int interval = 3000;
   
    void Start()
    {
        if(toMove == true)
        {
            iTween.MoveTo(this.gameObject, moveToPosition.position, time);
            toMove = false;
        }

        if(toLoop)
        {
            LoopMove();
        }
    }

    private void Update()
    {
        // The rotation and scale only start on a frame whose count is a multiple of 3000, which
        // comes about 50 seconds in at 60 frames per second.
        if (Time.frameCount % interval == 0)
        {
            if (toRotate == true)
            {
                RotateFunc();
                toRotate = false;
            }

            if (toScale == true)
            {
                ScaleFunc();
                toScale = false;
            }
        }
        
    }

    void LoopMove()
    {
        // Linear ping-pong to moveToPosition and back, each way taking time seconds, with no end;
        // passing the Transform makes iTween use its position.
        iTween.MoveTo(this.gameObject,
                      iTween.Hash("time", time, "position", moveToPosition, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }

    void RotateFunc()
    {
        // iTween's RotateBy counts z in full turns, so 1 means one turn every timeOfRotation
        // seconds.
        iTween.RotateBy(this.gameObject,
                            iTween.Hash("z", amountOfRotation, "time", timeOfRotation, 
                            "easetype", "linear", "looptype", iTween.LoopType.loop));
    }

    void ScaleFunc()
    {
        iTween.ScaleTo(this.gameObject,
                       iTween.Hash("x", 2, "y", 2, "time", 1f, "easeType", iTween.EaseType.easeInOutBounce, "loopType", iTween.LoopType.none));
    }

}
