/*
 * On each enable, sets a random local rotation from Euler angles in degrees, drawn separately per
 * axis between MinRotation and MaxRotation.
 */
using UnityEngine;


public class RandomRotation : MonoBehaviour
{
	public Vector3 MinRotation;
	public Vector3 MaxRotation;


	private void OnEnable()
	{
		this.transform.localRotation = Quaternion.Euler(
			this.MinRotation.x + (this.MaxRotation.x - this.MinRotation.x) * Random.value,
			this.MinRotation.y + (this.MaxRotation.y - this.MinRotation.y) * Random.value,
			this.MinRotation.z + (this.MaxRotation.z - this.MinRotation.z) * Random.value);
	}
}
