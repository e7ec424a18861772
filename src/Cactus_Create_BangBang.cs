/*
 * Spawns the next obstacle: a Player touch creates one of three OBJ prefabs just ahead and adds 1
 * point through the camera's ScreenInit_BangBang. The object deletes itself once it is 5 units
 * behind the camera.
 */
using UnityEngine;

public class Cactus_Create_BangBang : MonoBehaviour {

	public GameObject[] OBJ;
	GameObject target;

	// Use this for initialization
	void Start () {
		target = GameObject.Find ("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
		if(target.transform.position.x - transform.position.x >5){
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if(collision.gameObject.tag == "Player"){
			// The upper bound of the integer Random.Range is excluded, so Index is 0–2 and OBJ
			// needs three entries.
			int Index = Random.Range(0,3);
			float Y = Random.Range(1.0f,2f);
			// For example, Y = 1.4 places the new object 7.4 units to the right.
			GameObject.Instantiate(OBJ[Index],transform.position+new Vector3(6+Y,0,0),Quaternion.identity);
			GameObject.Find("Main Camera").GetComponent<ScreenInit_BangBang>().Cause_Scoreadd(1);
		}
	}
}
