using UnityEngine;

public class MakeCurrentScoreZero : MonoBehaviour {
	void Start () {
        // Clears both the current score and the high score whenever this object starts.
        GameManager.score = 0;
        GameManager.HighScore = 0;
	}
	
// Update is called once per frame
	void Update () {
		
	}
}
