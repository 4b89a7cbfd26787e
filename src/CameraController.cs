/*
 * Drives the main camera as a singleton that persists across scene loads. Each LateUpdate picks
 * one mode in priority order: orbiting the flag after a hole-in, a fixed end-of-set view, orbiting
 * the level for an overview, aiming at an out-of-bounds ball, or following the current ball read
 * from GameController.control. Most modes first place the cameraHelper object, then ease the main
 * camera toward it with SmoothDamp or Lerp, aim it at the target and add cameraXView to the pitch.
 * AdjustYZ shortens the follow offset wartoscY/wartoscZ when a linecast finds geometry between the
 * ball and the camera. In scene index 0 the camera orbits a fixed point instead.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour {

	public GameObject cameraHelper;
	
	private Vector2 firstPosition;
	private Vector2 lastPosition;
	
	private float beginTime;
	public static CameraController control;
	private Vector3 lastBallPosition;
	
	private	Vector3	cameraSmoothVelocity;
	private float smoothTime = 0.3f;
	private float smoothTimeX = 0.9f;
	private float lerpFactor = 0.05f;
	public	bool holeIn;
	public	Vector3 flagaAround;
	public	float wartoscY;
	public	float wartoscZ;
	
	private	float wartoscYPierwotna;
	private	float wartoscZPierwotna;
	
	public float cameraXView;
	public bool showWorld;
	public bool EndOfSet;
	public Vector3 PozycjaNaKoniec;
	public bool outOfBounds;
	LineRenderer test;

	public float liczba;

	GameObject helperGO;
	GameObject helperGOSec;
	Vector3 cameraStartPosition;
	public	bool	bTest;
	Vector3	normalizedDirectionToCamera;

	// Use this for initialization
	void Awake () {
		// Keeps the first instance across scene loads and destroys later copies; Destroy is
		// deferred, so the rest of Awake still runs on a copy.
		if (control == null)
		{
			DontDestroyOnLoad(gameObject);
			control = this;
		} 
		else if (control != this)
		{
			Destroy(gameObject);
		}

		// Added to the pitch after each LookAt; the negative value tilts the view up by 19
		// degrees, so the target sits below the centre of the view.
		cameraXView = -19;
		EndOfSet = false;
		outOfBounds = false;

		liczba = 3f;
		// The Pierwotna pair is the unobstructed follow offset (5.5 up, 7 back); wartoscY/wartoscZ
		// are the working copy that AdjustYZ shortens.
		wartoscYPierwotna = 5.5f;
		wartoscZPierwotna = -7f;
		wartoscY = 5.5f;
		wartoscZ = -7f;
	}
	
	void Start () {
		// Scratch objects for AdjustYZ's linecasts; AdjustYZ recreates them if they have been
		// destroyed.
		helperGO = new GameObject();
		helperGOSec = new GameObject();
	}
	
	void LateUpdate(){
		// Recomputes the offset every frame while ballCameraPositioner spins faster than 0.1,
		// before any mode runs.
		if (GameController.control.ballCameraPositioner.rigidbody.angularVelocity.magnitude > 0.1) {
			AdjustYZ ();	
		}

		if (Application.loadedLevel!=0){
			
			
			if (holeIn && !EndOfSet) {
				// This is the TransformPositionExtend overload: it puts the helper at flagaAround,
				// turns it to 15 × Time.time degrees about Y and steps (0,1,2) × 5 in local space,
				// so the angle comes from elapsed time and not from per-frame increments.
				cameraHelper.transform.RotateAround(flagaAround, new Vector3(0, 1, 2), 15 * Time.time, 5f);
				// X eases over 0.9 s and Y/Z over 0.3 s, so the camera settles height and depth
				// before its sideways position.
				float x = Mathf.SmoothDamp (Camera.main.transform.position.x, cameraHelper.transform.position.x, ref cameraSmoothVelocity.x, smoothTimeX);	
				float y = Mathf.SmoothDamp (Camera.main.transform.position.y, cameraHelper.transform.position.y, ref cameraSmoothVelocity.y, smoothTime);	
				float z = Mathf.SmoothDamp (Camera.main.transform.position.z, cameraHelper.transform.position.z, ref cameraSmoothVelocity.z, smoothTime);	
				Camera.main.transform.position = new Vector3(x,y,z);
				Camera.main.transform.LookAt (flagaAround);
				Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));
			}
			else if (holeIn && EndOfSet) {
				// The end-of-set view uses one fixed point for level set 0 and another for every
				// other set, still aimed at flagaAround.
				if (MainMenuControl.control.levelSetSelected == 0) {
					cameraHelper.transform.position = new Vector3(32f, 14.8f, -65f);
				} else {
					cameraHelper.transform.position = new Vector3(0f, 7.8f, -65f);
				}

				float x = Mathf.SmoothDamp (Camera.main.transform.position.x, cameraHelper.transform.position.x, ref cameraSmoothVelocity.x, smoothTimeX);	
				float y = Mathf.SmoothDamp (Camera.main.transform.position.y, cameraHelper.transform.position.y, ref cameraSmoothVelocity.y, smoothTime);	
				float z = Mathf.SmoothDamp (Camera.main.transform.position.z, cameraHelper.transform.position.z, ref cameraSmoothVelocity.z, smoothTime);	
				Camera.main.transform.position = new Vector3(x,y,z);
				Camera.main.transform.LookAt (flagaAround);
				Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));
			}
			else if (showWorld) {								
				// Overview settings are re-read from the DanePoziomu-tagged object each frame; for
				// example height 1 and range 10 put the helper at local (0, 10, 20) from the
				// centre.
				GameController.control.showWorldCoordinates = GameObject.FindGameObjectWithTag("DanePoziomu").transform.position;
				DanePoziomu danePoziomu = GameObject.FindGameObjectWithTag("DanePoziomu").GetComponent<DanePoziomu>();
				GameController.control.showWorldHeight = danePoziomu.ShowWorldHeight;
				GameController.control.showWorldSpeed = danePoziomu.ShowWorldSpeed;
				GameController.control.showWorldRange = danePoziomu.ShowWorldRange;
				cameraHelper.transform.RotateAround(GameController.control.showWorldCoordinates, new Vector3(0, GameController.control.showWorldHeight, 2), GameController.control.showWorldSpeed * Time.time, GameController.control.showWorldRange);

				float x = Mathf.SmoothDamp (Camera.main.transform.position.x, cameraHelper.transform.position.x, ref cameraSmoothVelocity.x, smoothTimeX);	
				float y = Mathf.SmoothDamp (Camera.main.transform.position.y, cameraHelper.transform.position.y, ref cameraSmoothVelocity.y, smoothTime);	
				float z = Mathf.SmoothDamp (Camera.main.transform.position.z, cameraHelper.transform.position.z, ref cameraSmoothVelocity.z, smoothTime);	
				Camera.main.transform.position = new Vector3(x,y,z);
				Camera.main.transform.LookAt (GameController.control.showWorldCoordinates);
				Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));
			}
			else if (GameController.control.coroutineOutOfBoundsStarted) {
				// Only re-aims at the ball; the camera's position is left where it was.
				Camera.main.transform.LookAt(GameController.control.currentBall.transform.position);
				Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));
			}
			else {
				// When isShootable and the aim is still, the helper goes one extra unit back
				// (wartoscZ - 1) and the camera covers 5% of the remaining gap per frame, e.g. 0.5
				// of a 10 unit gap.
				if (GameController.control.isShootable && GameController.control.ballCameraPositioner.rigidbody.angularVelocity.magnitude == 0.0f) {
					AdjustYZ();
					cameraHelper.transform.position = GameController.control.currentBall.transform.position;
					cameraHelper.transform.rotation = GameController.control.ballCameraPositioner.transform.rotation;
					cameraHelper.transform.Translate(new Vector3(0,wartoscY,wartoscZ - 1));
					cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
					lastBallPosition = GameController.control.currentBall.transform.position;
			
			
					float x = Mathf.Lerp (Camera.main.transform.position.x, cameraHelper.transform.position.x, lerpFactor);	
					float y = Mathf.Lerp (Camera.main.transform.position.y, cameraHelper.transform.position.y, lerpFactor);	
					float z = Mathf.Lerp (Camera.main.transform.position.z, cameraHelper.transform.position.z, lerpFactor);	

					Camera.main.transform.position = new Vector3(x,y,z);
					Camera.main.transform.LookAt(GameController.control.currentBall.transform.position);
					Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));
					
				}
				else if (GameController.control.isShootable) {

					// While the aim rotates the camera snaps instead of easing, so it follows the
					// turn with no lag.
					InstantCameraRotation();
				} else if (lastBallPosition != GameController.control.currentBall.transform.position) {
					AdjustYZ();
					cameraHelper.transform.position = lastBallPosition;
					cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
					cameraHelper.transform.rotation = Quaternion.Euler(new Vector3 (0, cameraHelper.transform.rotation.eulerAngles.y, cameraHelper.transform.rotation.eulerAngles.z));
					cameraHelper.transform.Translate(new Vector3(0,wartoscY,wartoscZ));
					cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
					lastBallPosition = GameController.control.currentBall.transform.position;
					
					
					float x = Mathf.SmoothDamp (Camera.main.transform.position.x, cameraHelper.transform.position.x,ref cameraSmoothVelocity.x, smoothTimeX);	
					float y = Mathf.SmoothDamp (Camera.main.transform.position.y, cameraHelper.transform.position.y,ref cameraSmoothVelocity.y, smoothTime);	
					float z = Mathf.SmoothDamp (Camera.main.transform.position.z, cameraHelper.transform.position.z,ref cameraSmoothVelocity.z, smoothTime);	
					Camera.main.transform.position = new Vector3(x,y,z);
					Camera.main.transform.LookAt(GameController.control.currentBall.transform.position);
				
					Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));	
				}
			}
		}else{
			// Scene 0 orbits (0,14,-10) at radius 40 through the extension overload, with angle 10
			// × Time.time.
			Camera.main.transform.RotateAround(new Vector3 (0f, 14f, -10f), new Vector3(0,0.2f,1),10 * Time.time, 40f );
		}
		
	}
	
	/// <summary>
	/// Places the camera at once with no smoothing: step one unit back along the aim, face the ball
	/// so the offset is relative to the line from behind it, apply wartoscY/wartoscZ, then face the
	/// ball again.
	/// </summary>
	public void InstantCameraSet(){
		cameraHelper.transform.position = GameController.control.currentBall.transform.position;
		cameraHelper.transform.rotation = GameController.control.ballCameraPositioner.transform.rotation;
		cameraHelper.transform.Translate(-Vector3.forward);
		cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
		cameraHelper.transform.Translate(new Vector3(0,wartoscY,wartoscZ));
		cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
		lastBallPosition = GameController.control.currentBall.transform.position;
		
		
		Camera.main.transform.position = cameraHelper.transform.position;
		Camera.main.transform.LookAt(GameController.control.currentBall.transform.position);
		Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));
	}

	/// <summary>
	/// Same steps as the overload above, with a caller-supplied offset in place of
	/// wartoscY/wartoscZ.
	/// </summary>
	public void InstantCameraSet(float changeY, float changeZ){
		cameraHelper.transform.position = GameController.control.currentBall.transform.position;
		cameraHelper.transform.rotation = GameController.control.ballCameraPositioner.transform.rotation;
		cameraHelper.transform.Translate(-Vector3.forward);
		cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
		cameraHelper.transform.Translate(new Vector3(0,changeY,changeZ));
		cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
		lastBallPosition = GameController.control.currentBall.transform.position;
		
		
		Camera.main.transform.position = cameraHelper.transform.position;
		Camera.main.transform.LookAt(GameController.control.currentBall.transform.position);
		Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));
	}
	
	/// <summary>
	/// Same steps as the parameterless InstantCameraSet; LateUpdate calls it while the aim rotates.
	/// </summary>
	public void InstantCameraRotation(){
		cameraHelper.transform.position = GameController.control.currentBall.transform.position;
		cameraHelper.transform.rotation = GameController.control.ballCameraPositioner.transform.rotation;
		cameraHelper.transform.Translate(-Vector3.forward);
		cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
		cameraHelper.transform.Translate(new Vector3(0,wartoscY,wartoscZ));
		cameraHelper.transform.LookAt(GameController.control.currentBall.transform.position);
		lastBallPosition = GameController.control.currentBall.transform.position;
		
		
		Camera.main.transform.position = cameraHelper.transform.position;
		Camera.main.transform.LookAt(GameController.control.currentBall.transform.position);
		Camera.main.transform.rotation = Quaternion.Euler(new Vector3 (Camera.main.transform.rotation.eulerAngles.x + cameraXView, Camera.main.transform.rotation.eulerAngles.y, Camera.main.transform.rotation.eulerAngles.z));

	}
	
	//Adjusting Y and Z of Camera to be sure We are not getting inside a wall	
	public void AdjustYZ () {
		// Starts from the unobstructed offset, not the working one, so an earlier shortening never
		// compounds.
		cameraHelper.transform.position = GameController.control.currentBall.transform.position;
		cameraHelper.transform.rotation = GameController.control.ballCameraPositioner.transform.rotation;
		cameraHelper.transform.Translate(new Vector3(0,wartoscYPierwotna,wartoscZPierwotna -1));
		
		if(!helperGO) {
			helperGO = new GameObject();
			helperGOSec = new GameObject ();
		}
		
		helperGO.transform.position = cameraHelper.transform.position;
		helperGO.transform.LookAt (GameController.control.currentBall.transform.position);
		// helperGO faces the ball and moves 3.2 toward it; cameraStartPosition records that point
		// as the zero for the distance measured below.
		helperGO.transform.Translate (Vector3.forward * 3.2f);
		cameraStartPosition = helperGO.transform.position;
		
		helperGOSec.transform.position = GameController.control.currentBall.transform.position;
		helperGOSec.transform.LookAt (helperGO.transform.position);
		// helperGOSec sits 0.9 from the ball toward the camera, so the test segment stops short of
		// the ball's centre.
		helperGOSec.transform.Translate (Vector3.forward * 0.9f);
		
		// Each blocked step moves helperGO 0.1 nearer the ball, capping the search at 10 units; if
		// all 100 steps are blocked, wartoscY/wartoscZ keep their previous values.
		for (int i = 0; i < 100; i++) {		
			
			// Casting both ways catches a surface from either side, since a linecast that starts
			// inside a collider does not report it.
			if (Physics.Linecast (helperGO.transform.position, helperGOSec.transform.position)){
				helperGO.transform.Translate (Vector3.forward * 0.1f);
			} else if (Physics.Linecast (helperGOSec.transform.position, helperGO.transform.position)){
				helperGO.transform.Translate (Vector3.forward * 0.1f);
			} else {
				// The distance moved plus 0.2 is applied along the reversed unit of (0,5.5,-7),
				// about (0,-0.618,0.786); e.g. 10 steps give 1.2, so wartoscY ≈ 4.76 and wartoscZ
				// ≈ -6.06. A clear first check still shortens the offset by 0.2.
				normalizedDirectionToCamera = new Vector3(0,5.5f,-7f);
				normalizedDirectionToCamera.Normalize();
				normalizedDirectionToCamera*=-1;
				float lengthX = Vector3.Distance(cameraStartPosition,helperGO.transform.position) + 0.2f;
				normalizedDirectionToCamera *= lengthX;
				wartoscY = wartoscYPierwotna + normalizedDirectionToCamera.y;
				wartoscZ = wartoscZPierwotna + normalizedDirectionToCamera.z;
				return;
			}
		}
	}
	
	public void ChangeShowWorldState(){
		// Leaving the overview restores the circle and world button and plays a click; entering it
		// hides them and starts waiting for a tap.
		if (showWorld == true) {
			showWorld = false;
			AudioManagment.control.MenuClick();
			GameController.control.circle.SetActive(true);
			HudManagment.control.WorldButton.SetActive(true);
		}
		else {
			showWorld = true;
			GameController.control.circle.SetActive(false);
			HudManagment.control.WorldButton.SetActive(false);
			StartCoroutine(TurnOffViewLevelOnTouch());
		}
	}
	
	IEnumerator TurnOffViewLevelOnTouch ()
	{
		// Polls once per frame until a single touch begins or either mouse button is pressed.
		while ( !((Input.touchCount == 1 && 
		           Input.GetTouch(0).phase == TouchPhase.Began )
		          || Input.GetMouseButtonDown(0) ||  Input.GetMouseButtonDown(1) )){
			yield return null;	
		}
		
		// Toggles back out of the overview and snaps the camera behind the ball.
		ChangeShowWorldState ();
		InstantCameraSet ();
	}
	

	
	
}
