/*
 * Gives the main camera a fixed orthographic projection and spawns the audio prefab when no
 * AudioManager exists in the scene.
 */
using UnityEngine;

public class CameraScaleScript : MonoBehaviour
{
    public Camera camera;
    public GameObject AudioManager;

    public float orthographicSize = 5;
    public float aspect = 1.33333f;


    void Start()
    {
        // With the defaults the view spans x from about -6.67 to 6.67 and y from -5 to 5, whatever
        // the real screen shape. Near and far planes come from the assigned camera field, not
        // Camera.main.
        Camera.main.projectionMatrix = Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, camera.nearClipPlane, camera.farClipPlane);

        
        // In the type argument this is the AudioManager type; the field of the same name is the
        // prefab to copy.
        if(FindObjectOfType<AudioManager>() == null)
        {
            Instantiate(AudioManager, new Vector2(0, 0), Quaternion.identity);
        }
        else
        {
            return;
        }


    }
}
