using UnityEngine;

public class CameraFollow_BangBang : MonoBehaviour {
//1.拥有人物的引用（跟随目标）
	[Header("--------------------需拖数值属性--------------------")]
	[Tooltip("摄像机跟随人物")]
	GameObject target;

	// Use this for initialization
	void Start () {
		//2.初始化摄像机
		target = GameObject.FindGameObjectWithTag("Player");
		print(target.name);
	}
	
	// Update is called once per frame
	void Update () {
	}
	//创建摄像机移动的方法
	void LateUpdate () {
		if(target!=null)
		{
			// Only moves forward: follows the player right but never back left, keeping y and z.
			if(target.transform.position.x>transform.position.x)
			{
				Vector3 pos = new Vector3(target.transform.position.x,transform.position.y,transform.position.z);
				transform.position = pos;
			}
		}
	}	
}
