using UnityEngine;


public class AudioDetective : MonoBehaviour 
{
	AudioSource[] sources;

	// Use this for initialization
	void Start () {
		// Collected once at start, so AudioSources created later are never listed here.
		sources = FindObjectsOfType<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.A))
		{
			foreach(AudioSource source in sources)
			{
				if(source.isPlaying)
				{
					Debug.Log(source.name + " is playing " + source.clip.name);
				}
			}
			Debug.Log("---------------------------");
			Debug.Break();
		}
	}
}
