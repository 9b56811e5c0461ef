using UnityEngine;

public class NewOne : MonoBehaviour {

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {



        // Runs every frame; 1 is normal speed, 0 is paused.
        Debug.Log(Time.timeScale);
	}
}
