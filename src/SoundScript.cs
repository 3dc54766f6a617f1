using UnityEngine;

public class SoundScript : MonoBehaviour {

	public static AudioSource s_instance;

	// Use this for initialization
	void Start () {
		// Filled in Start, so calls to Instance made before this object's Start return null.
		s_instance = this.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake(){
		// Keeps the audio object across scene loads so a click still plays while the title scene
		// changes to Main.
		DontDestroyOnLoad(this);
	}

	public static AudioSource Instance(){
		return s_instance;
	}

}
