/*
 * On each enable, places the object at a random local position inside the box between MinPosition
 * and MaxPosition, with each axis drawn separately.
 */
using UnityEngine;


public class RandomPosition : MonoBehaviour
{
	public Vector3 MinPosition;
	public Vector3 MaxPosition;


	private void OnEnable()
	{
		this.transform.localPosition = new Vector3(
			this.MinPosition.x + (this.MaxPosition.x - this.MinPosition.x) * Random.value,
			this.MinPosition.y + (this.MaxPosition.y - this.MinPosition.y) * Random.value,
			this.MinPosition.z + (this.MaxPosition.z - this.MinPosition.z) * Random.value);
	}
}
