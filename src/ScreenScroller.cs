/*
 * Scrolls the city map camera vertically by drag with momentum and routes taps on the map to level
 * markers and map buttons. Update turns pointer movement into a speed, moves the camera by it and
 * keeps the camera between the saved lowest position and zero. OnMouseDown records the press;
 * OnMouseUp raycasts at the pointer and forwards the click with the press position so each
 * receiver can reject drags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenScroller : MonoBehaviour {
    public Vector3 CameraPositionOnMouseDown = new Vector3(0f, 0f, 0f);

    private float last_pos;
    private float cur_pos;
    
    public float speed;
    
    private bool isMouseDown;
    private bool isBouncing;
    private bool refreshTriggered;
    
    /// <summary>
    /// Static, so it is shared by all instances and kept between presses; Reset sets it to the
    /// current pointer position.
    /// </summary>
    private static Vector3 down_pos;
    
    private Camera mainCamera;
    
    private Vector3 translationVector;
    /// <summary>
    /// With this false, going above y zero snaps the camera back to zero and the pull-to-refresh
    /// bounce path never runs.
    /// </summary>
    private static bool REFRESH_SCROLLING_ENABLED = false;

    private CityMapScreenSetup setupScript;

	void Start() {
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        translationVector = new Vector3(0f, 0f, 0f);

        setupScript = GameObject.Find("SceneLoad").GetComponent<CityMapScreenSetup>();
    }

	void Update() {
        if (!setupScript.RegularInputsEnabled || GameData.IntroPhase == 2) {
            return;
        }

        // A pending refresh waits until the bounce has ended and starts the data refresh only
        // outside the intro.
        if (refreshTriggered && !isBouncing) {
            if (GameData.IntroPhase <= 0) {
                StartCoroutine(setupScript.RefreshData(false));
            }

            refreshTriggered = false;
        }
        else if (isMouseDown) {
            last_pos = cur_pos;
            cur_pos = Input.mousePosition.y;
            
            // Speed is pointer travel in pixels since the last frame, clamped to ±300; after
            // release it moves 3 per frame toward zero.
            speed = cur_pos - last_pos;
            if (speed > 300f) speed = 300f;
            if (speed < -300f) speed = -300f;
        } else if (isBouncing) {
            speed = 10f;
        } else if (speed > 0f) {
            speed -= 3f;
        } else if (speed < 0f) {
            speed += 3f;
        }
        
        // Once below 5 in size the speed is zeroed and the BGM call is made; e.g. a release at 20
        // goes 17, 14, 11, 8, 5, 2 and then stops.
        if (speed < 5f && speed > -5f && speed != 0f) {
            setupScript.PlayBGM();
            speed = 0f;
        }
        
        if (speed != 0f) {
            // Dividing by -200 turns pointer travel into world units with the direction reversed:
            // a 100-pixel upward move shifts the camera 0.5 units down.
            translationVector.y = speed / -200f;
            mainCamera.transform.Translate(translationVector);

            if (mainCamera.transform.position.y > 0f) {
                if (REFRESH_SCROLLING_ENABLED) {
                    if (isMouseDown) {
                        isBouncing = true;
                        if (mainCamera.transform.position.y > 1f) {
                            mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, 1f, mainCamera.transform.position.z);
                            refreshTriggered = true;
                        }
                    }
                    else if (!isBouncing) {
                        if (mainCamera.transform.position.y > 0f) {
                            mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, 0f, mainCamera.transform.position.z);
                        }
                    }
                }
                else {
                    mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, 0f, mainCamera.transform.position.z);
                }
            } else {
                if (isBouncing) {
                    mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, 0f, mainCamera.transform.position.z);
                    speed = 0f;
                    isBouncing = false;
                }
                // The lower limit is the saved MaxY, raised to -148.8 if it is below that.
                if (GameData._SavedData.MaxY < -148.8) GameData._SavedData.MaxY = -148.8f;
                if (mainCamera.transform.position.y < GameData._SavedData.MaxY) {
                    mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, GameData._SavedData.MaxY, mainCamera.transform.position.z);
                }
            }
        }
	}

    /// <summary>
    /// While regular inputs are off, a release either advances the intro and then goes on as a
    /// normal release, or is ignored. Every hit at the pointer is handled, so overlapping objects
    /// each get TriggerClick; a map button on an object is used instead of a level on that object.
    /// </summary>
    void OnMouseUp() {
        if (!setupScript.RegularInputsEnabled) {
            if (setupScript.IntroInputsEnabled) {
                setupScript.IntroNextStep();
            }
            else {
                return;
            }
        }

        isMouseDown = false;

        RaycastHit2D[] hits;
        var worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
        hits = Physics2D.LinecastAll(worldPos, worldPos);  // Since we are raycasting from the mouse position, this is a single pixel point (vs "multiple pixel points" if I was raycasting a line)
        if(hits.Length != 0) {
            foreach (RaycastHit2D rayHit in hits) {
                var buttonScript = rayHit.transform.gameObject.GetComponent<CityMapButtonInput>();
                if (buttonScript != null) { 
                    buttonScript.TriggerClick(down_pos);
                    continue; // Next hit...
                }  
                else {
                    GameLevel gl = rayHit.transform.gameObject.GetComponent<GameLevel>();
                    if (gl != null) { 
                        gl.TriggerClick(down_pos);
                    }
                }
            }
        }
    }

    void OnMouseDown() {
        CameraPositionOnMouseDown = mainCamera.transform.position;
        down_pos = Input.mousePosition;

        if (!setupScript.RegularInputsEnabled) {
            return;
        }

        // A press during a bounce does not restart tracking.
        if (!isBouncing) {
            cur_pos = Input.mousePosition.y;
            last_pos = cur_pos;
            speed = 0f;
            isMouseDown = true;
        }
    }

    /// <summary>
    /// Stops any scroll motion and bounce at once and sets the shared press position to the current
    /// pointer.
    /// </summary>
    public void Reset() {
        last_pos = 0f;
        cur_pos = 0f;
        speed = 0f;
        isMouseDown = false;
        isBouncing = false;
        refreshTriggered = false;
        down_pos = Input.mousePosition;
    }
}
