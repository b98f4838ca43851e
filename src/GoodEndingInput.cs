using UnityEngine;

public class GoodEndingInput : MonoBehaviour
{

    GoodEnding setupScript;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object named "SceneLoad" with a GoodEnding component.
        setupScript = GameObject.Find("SceneLoad").GetComponent<GoodEnding>();
    }

    /// <summary>
    /// Fires only when press and release land on this object's collider.
    /// </summary>
    void OnMouseUp()
    {  
        setupScript.DialogAction();
    }
}
