using UnityEngine;
using Spine;
using Spine.Unity;

public class Player_BangBang : MonoBehaviour {
	//添加组件
	Rigidbody2D rig2d;

	//添加按钮时间
	private float _stateTime;

	bool can_Jump = false;
	bool is_Jump = false;
	float is_Jumptimer = 0;
	bool is_Ground = false;
	bool is_Charge = false;

	string last_Name;



	SkeletonAnimation skeletonAnimation;
	public float Factoer = 1;

	// Use this for initialization
	void Start () {
		rig2d = GetComponent<Rigidbody2D>();
		skeletonAnimation =GetComponent<SkeletonAnimation>();

	}
	// Input is read every frame, as a press or release lasts only the frame it happens in.
	void Update(){
		Spine.AnimationState state = skeletonAnimation.state; 
		// Presses over UI elements, or while the game is stopped, do not charge or release a jump.
		if(Time.timeScale != 0 && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject() == false)
		{
			Debug.Log("不是UI");
			// Only a Pipeblank landing sets is_Ground, so input counts only while standing.
			if(is_Ground == true){
				if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)){
					if((can_Jump == true && is_Jump == false)){
						is_Charge = true;
						// Press time starts the charge.
						_stateTime = Time.time;
						skeletonAnimation.skeleton.SetToSetupPose();
						state.ClearTracks();
						state.SetAnimation(0,"xia",false);
					}
				}
				if(Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space)){
					// is_Charge ensures the release follows a press made while standing.
					if((can_Jump == true && is_Jump == false && is_Charge == true)){
						float elapse = Time.time - _stateTime;
						OnJump(elapse);

						skeletonAnimation.skeleton.SetToSetupPose();
						state.ClearTracks();
						skeletonAnimation.AnimationState.Complete -= completeEvent;
						skeletonAnimation.AnimationState.Complete += completeEvent;
						state.SetAnimation(0,"shang",false);
						state.AddAnimation (0, "budong",false, 0.1f);

						GameObject.Find("Main Camera").GetComponent<ScreenInit_BangBang>().Cause_Jump_Music(true);
						can_Jump = false;
						is_Jump = true;
						is_Ground = false;
						is_Charge = false;
					}
				}
				// This sits inside the is_Ground check, so the one-second lockout counts only after
				// landing.
				if(is_Jump == true){
					is_Jumptimer = is_Jumptimer +Time.deltaTime;
					if(is_Jumptimer >= 1f ){
						is_Jump = false;
						is_Jumptimer = 0;
					}
				}
			}

		}
	}
	public void completeEvent(TrackEntry trackEntry)
	{
		print("播放完毕！！！！");
	}
	void  OnJump(float elapse)
	{
		// Hold clamped to 0.2–1 s; a 0.5 s hold gives impulse (0.75, 2.025) times Factoer.
		if (elapse >= 1f) 
		{
			elapse = 1f;
		}
		if (elapse <= 0.2f) 
		{
			elapse = 0.2f;
		}
		rig2d.AddForce(new Vector3(1.5f, 4.05f, 0)*elapse*Factoer, ForceMode2D.Impulse);
		print( elapse);
	}
	void OnCollisionEnter2D (Collision2D other)
	{
		Spine.AnimationState state = skeletonAnimation.state; 
		if(other.gameObject.tag == "Pipeblank"){
			skeletonAnimation.skeleton.SetToSetupPose();
			state.ClearTracks();
			state.SetAnimation(0,"shang",false);
			can_Jump = true;
			is_Ground = true;
			// Landing sound only for a different platform than last time, never for 仙人掌1.
			if (other.gameObject.name != last_Name && other.gameObject.name != "仙人掌1") {
				GameObject.Find ("Main Camera").GetComponent<ScreenInit_BangBang> ().Cause_Scoreadd_Music (true);
			}
			last_Name = other.gameObject.name;
		}
		if(other.gameObject.tag == "Pipe"){
			GameObject.Find("Main Camera").GetComponent<ScreenInit_BangBang>().Cause_Die(true); 
		}
	}
}
