using UnityEngine;
using UnityEngine.SceneManagement;

public class StartButtonScript : MonoBehaviour {  // Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    public void StartLevel ()
    {
        // This loads the scene at build index 1, so the scene order in the build settings matters.
        SceneManager.LoadScene(1);
    }


}
