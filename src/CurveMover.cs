/*
 * Offsets the object from its local position along a random vector, scaled by a curve over a
 * random duration; every enable rerolls both and retakes the current position as origin.
 */
using UnityEngine;


public class CurveMover : MonoBehaviour
{
	public Vector3 MinOffset;
	public Vector3 MaxOffset;
	public float MinDuration;
	public float MaxDuration;
	public AnimationCurve curve;


	private Transform _transform;

	private float timer;
	private float duration;
	private Vector3 origin;
	private Vector3 offset;


	private void Awake()
	{
		this._transform = this.transform;
	}


	private void OnEnable()
	{
		this.timer = 0f;
		this.duration = Mathf.Lerp(this.MinDuration, this.MaxDuration, Random.value);
		this.origin = this._transform.localPosition;
		// Each axis draws its own random value, so the axes vary independently.
		this.offset = new Vector3(
			Mathf.Lerp(this.MinOffset.x, this.MaxOffset.x, Random.value),
			Mathf.Lerp(this.MinOffset.y, this.MaxOffset.y, Random.value),
			Mathf.Lerp(this.MinOffset.z, this.MaxOffset.z, Random.value));
	}


	private void Update()
	{
		this.timer += Time.deltaTime;
		// The timer is not clamped, so once it passes the duration the curve is sampled beyond 1.
		this._transform.localPosition = this.origin + this.offset * this.curve.Evaluate(this.timer / this.duration);
	}
}
