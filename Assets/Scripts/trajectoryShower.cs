/*
 * A physics probe used to preview a trajectory. shoot clears hitted, places the body and applies a
 * velocity change equal to the direction times _force. The next collision records its first
 * contact point and sets hitted.
 */
using UnityEngine;

public class trajectoryShower : MonoBehaviour {

	public  bool hitted = false;
	public  Vector3 contactPoint;

	public int numShow = 2;

	public float _force = 200;

	void Start () {

	}

	public void showBars()
	{
	}

	public void hideBars()
	{
	}

	public void destroyThis()
	{
		Destroy(this.gameObject);
	}

	void OnCollisionEnter(Collision c)
	{
		hitted = true;
		contactPoint = c.contacts[0].point;
	}

	public void shoot (Vector2 _direction, Vector2 pos)
	{
		hitted = false;
		transform.position = pos;
		// The z force is zero, so the shot stays in the x-y plane.
		rigidbody.AddForce(_direction.x * _force, _direction.y * _force, 0, ForceMode.VelocityChange);
	}

	void Update () {
	
	}
}
