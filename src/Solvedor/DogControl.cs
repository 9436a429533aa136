/*
 * Drives a character controller toward the object named "MainCharacter" through a small state
 * machine run by a coroutine started in Start. Each frame, Follow re-aims at the player, moves
 * forward while turning toward it, and picks a speed from the distance to it: 0 under 7 units, 3
 * from 7 to 10, and 6 beyond 10. Update separately pulls the controller down when it is not
 * grounded, and FixedUpdate copies speed to the animator's "Speed" parameter.
 */
using UnityEngine;
using System.Collections;

namespace Solvedor
{	// namespace
public class DogControl : MonoBehaviour {
	private enum State { Idle, Follow};
	State state;

	CharacterController charContrl;
	protected Animator animator;

	private GameObject	Player;

	Vector3 target;

	Vector3 moveDirection = Vector3.zero;
	public float gravity = 10.0f;
	public float speed = 6.0f;

	Vector3 lookDirection;

	public bool idling;
	bool alive = true;

		void Start() {
		animator = GetComponent<Animator>();
		charContrl = GetComponent<CharacterController>();
		Player=GameObject.Find("MainCharacter");

		state = State.Follow;
		StartCoroutine("FSMach");
	}

	// Hiding the dog while the player is in a vehicle stops the coroutine; showing it starts it again.
	void OnEnable() {
		if (Player) {
			StartCoroutine("FSMach");
		}
	}

	/// <summary>
	/// Ticks once per frame for as long as alive is true, and alive is never cleared in this class.
	/// </summary>
	IEnumerator FSMach() {
		while (alive)
		{
			switch (state)
			{
			case State.Idle:
				Idle();
				break;
			case State.Follow:
				Follow();
				break;
			}

			yield return null;
		}
	}
	void Update () {
		if(!charContrl.isGrounded)
		{
			charContrl.SimpleMove(this.gameObject.transform.up * -9.8f * Time.deltaTime);
		}
	}



	private void Idle()
	{
		speed = 0;

		if(idling == false){
			state = State.Follow;
		}
		idling = true;
	}

	private void Follow()
	{

		// Move torward target
		target =Player.transform. position;

		// Moving runs before the speed is chosen below, so each frame moves at the speed picked on
		// the previous frame.
		Moving();

		if((Player.transform.position- transform.position).magnitude < 7)
		{
			speed = 0;
		}
		else{
			speed=3;
		}

		// Example: at distance 12 the test above sets 3 and this one raises it to 6, while at
		// distance 8 it stays 3.
		if((Player.transform.position- transform.position).magnitude > 10)
		{
			speed = 6;
		}
		if((Player.transform.position- transform.position).magnitude > 30)
		{
		}
	}

	void Moving () 
	{
		// Moving and turning happen only while idling is false, even when speed is zero.
		if (idling == false) {
			moveDirection = transform.TransformDirection (Vector3.forward);
			moveDirection.y -= gravity * Time.deltaTime * 10; 
			charContrl.Move (moveDirection * speed * Time.deltaTime);

			// Look at player
			lookDirection = target - transform.position;
			lookDirection.y = 0.0f;
			var moveRotation = Quaternion.LookRotation (lookDirection);
			transform.rotation = Quaternion.Slerp (transform.rotation, moveRotation, Time.deltaTime * 3f);
		}
	}

	void FixedUpdate() {
		animator.SetFloat("Speed",speed);
	}


}
}
