/*
 * Sets a random local scale on enable; one fraction drives all three axes.
 */
using UnityEngine;


public class RandomScale : MonoBehaviour
{
	public Vector3 MinScale;
	public Vector3 MaxScale;




	private void OnEnable()
	{
		this.transform.localScale = Vector3.Lerp(this.MinScale, this.MaxScale, Random.value);
	}
}
