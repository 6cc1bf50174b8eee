/*
 * Rolls a ball by device tilt. Update pushes the Rigidbody with accelerometer force, and
 * LateUpdate spins it by distance moved over circumference, so one circumference of travel gives
 * 360 degrees.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof (Rigidbody))]
public class RollABall : MonoBehaviour
{
	public Vector3 tilt;
	public float speed;
	private float circ;
	private Vector3 previousPosition;
	
	public RollABall()
	{
		tilt = Vector3.zero;
	}
	
	public virtual void Start()
	{
		circ = 2 * Mathf.PI * ((Collider) GetComponent(typeof (Collider))).bounds.extents.x;
		previousPosition = transform.position;
	}
	
	public virtual void Update()
	{
		tilt.x = -Input.acceleration.y;
		tilt.z = Input.acceleration.x;
		((Rigidbody) GetComponent(typeof (Rigidbody))).AddForce(tilt * speed * Time.deltaTime);
	}
	
	public virtual void LateUpdate()
	{
		Vector3 movement = transform.position - previousPosition;
		// The rotation axis is at right angles to the horizontal motion.
		movement = new Vector3(movement.z, 0, -movement.x);
		transform.Rotate((movement / circ) * 360, Space.World);
		previousPosition = transform.position;
	}
}
