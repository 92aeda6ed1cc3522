/*
 * Spins its object continuously, turning it by rotation degrees per second about either its own
 * axes or the world axes.
 */
using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour
{
	public Vector3 rotation = Vector3.zero;
	public Space space = Space.Self;
	
	void Update()
	{
		this.transform.Rotate(rotation * Time.deltaTime, space);
	}
}
