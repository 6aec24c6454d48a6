/// <summary>
/// Swings a pointer tip in step with a rotating wheel. Each frame, when animate is set and both
/// transforms are assigned, UpdateTip builds a sixteen-key looping curve on first use. It then
/// negates the pivot's local z angle and sets the tip's z rotation to the curve's value there.
/// Because the keys run from time 0 to 15 and both wrap modes loop, the swing repeats every 15
/// degrees of wheel rotation.
/// </summary>
public class SpinTheWheelTip : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform tip;
	public UnityEngine.Transform rotationPivot;
	
	public int numberOfDots = 24;
	
	UnityEngine.AnimationCurve tipAnimCurve;
	
	public bool animate = true;
	
	void Update()
	{
		if (tip == null)
		{
			return;
		}
		
		if (rotationPivot == null)
		{
			return; 
		}
		
		if (animate)
		{
			UpdateTip();
		}
	}
	
	private void UpdateTip()
	{
		if (tipAnimCurve == null) {
			tipAnimCurve = new UnityEngine.AnimationCurve ();
			tipAnimCurve.AddKey (0, 40.78073f);
			tipAnimCurve.AddKey (1, 44.95325f);
			tipAnimCurve.AddKey (2, 48.03127f);
			tipAnimCurve.AddKey (3, 52.58661f);
			tipAnimCurve.AddKey (4, 53.2719f);
			tipAnimCurve.AddKey (5, 54.01839f);
			tipAnimCurve.AddKey (6, 54.01839f);
			tipAnimCurve.AddKey (7, 34.74519f);
			tipAnimCurve.AddKey (8, 15.0338f);
			tipAnimCurve.AddKey (9, 0f);
			tipAnimCurve.AddKey (10, 5f);
			tipAnimCurve.AddKey (11, 0f);
			tipAnimCurve.AddKey (12, 0f);
			tipAnimCurve.AddKey (13, 15.3667f);
			tipAnimCurve.AddKey (14, 25.07614f);
			tipAnimCurve.AddKey (15, 36.54741f);
			tipAnimCurve.postWrapMode = UnityEngine.WrapMode.Loop;
			tipAnimCurve.preWrapMode = UnityEngine.WrapMode.Loop;
		}

		float angle = rotationPivot.transform.localEulerAngles.z;

		tip.localRotation = UnityEngine.Quaternion.Euler (0, 0, tipAnimCurve.Evaluate (-angle));
	}
}
