/*
 * Builds the background ahead of the player: when the Player enters this piece's trigger, a copy
 * of BG appears 30 units to the right and this piece is removed.
 */
using UnityEngine;

public class BG_Create_BangBang : MonoBehaviour {

	public GameObject BG;

	public GameObject[] Yun;


	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag == "Player"){
			int Index = Random.Range(0,3);
			int Y = Random.Range(0,1);
			GameObject.Instantiate(BG,transform.position+new Vector3(30,0,0),Quaternion.identity);
			// Each piece makes one new piece and then goes, so only the pieces ahead stay in the
			// scene.
			Destroy(gameObject);
		}
	}
}
