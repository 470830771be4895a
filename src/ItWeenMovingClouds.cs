/*
 * Moves a cloud toward cloudTarget with iTween and recycles it through trigger markers in the
 * scene. A CloudTeleporter stops the tween, gives the cloud a new random size and sprite and puts
 * it back at neededStartPos. A CloudStarter starts the move again. The object needs a
 * SpriteRenderer.
 */
using UnityEngine;

public class ItWeenMovingClouds : MonoBehaviour
{
    public Transform cloudTarget;
    public Sprite[] cloudSprites;

    private SpriteRenderer cloudRenderer;

    public Vector3 neededStartPos;

    public float timeOfMove;

    int interval = 30;

    bool StartMovingAgain = true;

    
    private void Awake()
    {
        cloudRenderer = GetComponent<SpriteRenderer>();
    }
    void Start()
    {

        // Float Random.Range includes both ends, so the scale is between 0.5 and 1, the same on
        // every axis.
        float rand = Random.Range(.5f, 1f);

        this.gameObject.transform.localScale = new Vector3(rand, rand, rand);

        MoveClouds();
         
    } 

    private void Update()
    {
       
    }

    void MoveClouds()
    {
            iTween.MoveTo(this.gameObject, cloudTarget.position, timeOfMove);
    }

    /// <summary>
    /// Sets parameters according the tags of some empty objects in scene
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "CloudTeleporter")
        {
            float rand = Random.Range(.5f, 1f);

            this.gameObject.transform.localScale = new Vector3(rand, rand, rand);

            StartMovingAgain = false;
            iTween.Stop(this.gameObject);
            // Integer range excludes the top, so any index from 0 to Length-1 can be picked; an
            // empty array throws here.
            cloudRenderer.sprite = cloudSprites[Random.Range(0, cloudSprites.Length)];


            this.gameObject.transform.position = neededStartPos;

        }

        else if(other.gameObject.tag == "CloudStarter")
        {
            StartMovingAgain = true;
            MoveClouds();
            
        }
    }
}
