using UnityEngine;

public class TestVideo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
    { 
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Renderer r = GetComponent<Renderer>();
            // The cast throws if the main texture is not a MovieTexture. Down arrow toggles
            // between play and pause.
            MovieTexture movie = (MovieTexture)r.material.mainTexture;

            if (movie.isPlaying)
            {
                movie.Pause();
            }
            else
            {
                movie.Play();
            }
        }
	}
}
