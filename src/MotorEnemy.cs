/*
 * Keeps an enemy hovering near the object named Motor. It is detached from its parent and set to z
 * 20. A coroutine jumps it to random columns around the motor, while Update pins its height and
 * FixedUpdate removes roll.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MotorEnemy : MonoBehaviour 
{
	public float offsetX = 8f;
	private float newX;
	public GameObject bolide;
	public float z;
	private float randomX;
	public Rigidbody bol;
	public float motorZ = 30;
	public float motorY;
	public float minRandomX = 2f;
	public float maxRandomX = 4f;

	public void Start()
	{

		Vector3 startPos = transform.position;
		startPos.z = 20;
		transform.position = startPos;
		bolide = GameObject.Find("Motor");
		transform.parent = null;
		StartCoroutine(MotorRandomX());
	}
	public IEnumerator MotorRandomX()
	{
		while(true){
			// Random.Range(-1,1) is -1 or 0, so about half the time newX differs and the enemy
			// jumps to the motor's x plus -20, -10, 0, 10 or 20.
			newX = bolide.transform.position.x + Random.Range(-1,1)*5;
			if(newX != bolide.transform.position.x){
				Vector3 pos = transform.position;
				pos.x = bolide.transform.position.x + Random.Range(-2,3)*10;
				transform.position = pos;
			}
			yield return new WaitForSeconds(Random.Range(0.1f,1));
		}
		
	}	
		
	public void Update()
	{
		Vector3 pos = transform.position;
		pos.y = motorY;
		transform.position = pos;
	}
	
	public void FixedUpdate()
	{
		Vector3 angles = transform.eulerAngles;
		angles.z = 0;
		transform.eulerAngles = angles;
	}	

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position, Vector3.one);
	}	
}
