using UnityEngine;

public class RotationScript : MonoBehaviour {

    public Vector3 rotationVector;
    private int speed;
	void Awake () {
        // Integer Range excludes the max, so speed is 1–9, fixed per object.
        speed = Random.Range(1, 10);
	}
	
	// Update is called once per frame
	void Update () {
        // Scaled by deltaTime, so rotation is per second and stops when the time scale is 0.
        transform.Rotate(rotationVector * speed * Time.deltaTime);
	}
}
