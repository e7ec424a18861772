/*
 * Drifts an object slowly left at 0.2 units per second. When it lags more than 5 units behind the
 * camera, it reappears 5 units ahead and 4 to 6.5 units above.
 */
using UnityEngine;

public class Move : MonoBehaviour {


	GameObject target;

	// Use this for initialization
	void Start () {
		target = GameObject.Find ("Main Camera");
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, new Vector3(-10,transform.position.y,transform.position.z), 0.2f * Time.deltaTime);

		if(target.transform.position.x - transform.position.x >5){
			float Y = Random.Range(4f,6.5f);
			transform.position = target.transform.position+new Vector3(5,Y,10);
		}
	}
}
