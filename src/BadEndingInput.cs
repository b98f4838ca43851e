/*
 * Passes each mouse release on this object to the BadEnding component found on the SceneLoad
 * object.
 */
using UnityEngine;

public class BadEndingInput:MonoBehaviour{

  private BadEnding setupScript;

  public BadEndingInput(){
  }

  private void Start(){
    // This is looked up once at start; a missing SceneLoad object makes this line throw.
    setupScript = GameObject.Find("SceneLoad").GetComponent<BadEnding>();
  }

  private void OnMouseUp(){
    setupScript.DialogAction();
  }

}
