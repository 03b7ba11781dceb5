using UnityEngine; 
using UnityEngine.SceneManagement; 

//General script; contains key functions that should be override in
// any other class project: the escape key press to exitting.

public class Standard : MonoBehaviour {

	// Use this for initialization 
	void Start () {
		
	}
	
	// Update is called once per frame 
	void Update () {
		// Quitting runs OnApplicationQuit, which saves the quantities.
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Application.Quit has no effect in the editor.
            Application.Quit();
        }
	}
}
