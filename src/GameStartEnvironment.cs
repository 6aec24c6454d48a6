/*
 * Holds the scene references for the start environment and runs camera fades. Initialize stores
 * the Game and hides the main camera plus three others. FadeToCamera creates a single manually
 * stepped fiber on first use and starts the fade coroutine on it.
 */
using UnityEngine;
using System.Collections;
public class GameStartEnvironment : MonoBehaviour
{
	
	public Transform PlayerLocation;
	public Transform ModuleSpawnLocation;
	public Camera camera;
	public Camera IdleCamera;
	public Camera LookAtChopper;
	public Camera IntroCamera;
	public Camera IntroCamera2;
	public Camera BoardCamera;
	public float IntroCameraDuration=3f;
	public float AlignToIdleDuration=0.4f;
	public MainMenuCharacterLocation locationFocus,locationPrev,locationNext;
	public Transform helicopterStartPosition;
	public Transform helicopterEndPosition;
	public Transform petLocation;
	public AnimationCurve IntroCameraCurve;
	public AnimationCurve AlignToIdleCurve;
	public GameObject stuffToRemove;
	public Animation rampGuyAnimation;
	
	private AudioSource rampGuyAudio;
	private Game game;
	private Fibers.Fiber fiber;
	
	public void Initialize( Game game )
	{
		this.game = game;
		camera.enabled = false;
		IdleCamera.gameObject.SetActive( false );
		LookAtChopper.gameObject.SetActive( false );
		BoardCamera.gameObject.SetActive( false );
	}
	
	
	/// <summary>
	/// A Manual-bucket fiber advances only through this Step call, once per frame; before the first
	/// FadeToCamera the fiber is null and nothing runs.
	/// </summary>
	private void Update()
	{
		if( fiber != null )
			fiber.Step();
	}

	
	public void FadeToCamera( Camera target )
	{
		if( fiber == null )
			fiber = new Fibers.Fiber( Fibers.FiberBucket.Manual );
		
		fiber.Start( FadeCamera( target ) );
	}
	
	
	public IEnumerator FadeCamera( Camera target )
	{
		var curve = AnimationCurve.EaseInOut( 0f, 0f, 1f, 1f );
		// Waits on a 0.5-second camera animation toward target, reusing one 0-to-1 ease-in-out
		// curve for all three curve arguments.
		yield return FiberAnimations.AnimateCameraLocal( camera, camera, target,0.5f,   curve, curve, curve );
	}
}
