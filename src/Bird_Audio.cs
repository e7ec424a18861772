/*
 * Moves a bird left toward x = -10 and plays its clip every `time` seconds after a 5-second delay.
 * When the bird falls more than 5 units behind the main camera, it moves back in front of the
 * camera.
 */
using UnityEngine;

public class Bird_Audio : MonoBehaviour {

	[Tooltip("小鸟音效")]
	public AudioClip BirdAudioClip;
	[Tooltip("重复调用时间间隔")]
	public int time;

	GameObject target;


	void Start () {
		target = GameObject.Find ("Main Camera");
		// The method is called by its name as a string, so renaming BirdAudio stops the sound.
		InvokeRepeating("BirdAudio",5,time);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(-10,transform.position.y,transform.position.z), 0.5f * Time.deltaTime);

		if(target.transform.position.x - transform.position.x >5){
			float Y = Random.Range(0,4.5f);
			// For example, camera (20,0,-10) with Y = 2 gives (25,2,0).
			transform.position = target.transform.position+new Vector3(5,Y,10);
		}
	}

	void BirdAudio(){
		GetComponent<AudioSource> ().PlayOneShot (BirdAudioClip);
	}
}
