/*
 * Moves a UI Text along a precomputed parabolic arc, heading left or right at random, and shrinks
 * its font as it goes. Start builds the arc points. Update moves toward each point in order and
 * destroys the object after the last one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class TextBounce : MonoBehaviour {
	public static System.Random r = new System.Random(System.DateTime.Now.Second);
	
	private int numberOfPoints;
	private float speed;
	private float yFactor;
	private float xDistance;
	
	private List<Vector3> points = new List<Vector3>();
	private Text label;
	private int nextIndex;
	
	private int reverseMultiplier = 1;
	
	private float a;
	private float b;
	// Use this for initialization
	void Start () {		
		numberOfPoints = 30;
		speed = numberOfPoints * 20;
		xDistance = Screen.width / 3f;
		a = 0.3f;
		b = 10f;
		
		label = gameObject.GetComponent<Text>();
		float x = label.rectTransform.position.x;
		float baseY = label.rectTransform.position.y;
		float z = label.rectTransform.position.z;
		
		float xIncrement = (xDistance/numberOfPoints);
		float maxY = -1e+10f;
		
		if(r.Next(100) < 50)
		{
			reverseMultiplier = -1;
		}
		// The arc is y = -0.3x² + 10x + baseY, which peaks about 83 units above baseY. The loop
		// stops once y drops below baseY by as much as the peak rose above it.
		for(int i=0; i <= numberOfPoints; i++){
			
			float nextX = x + (reverseMultiplier * xIncrement * i);
			
			Vector3 v = new Vector3(nextX, calcY(xIncrement * i, baseY), z);
			points.Add(v);
			
			if(v.y > maxY){
				maxY = v.y;
			}
			if(v.y < ((baseY) - ((maxY - baseY)))){
				break;
			}
		}
	}
	
	private float calcY(float x, float baseY){
		return a*x*x * -1 + b*x + baseY;
	}	
	
	void Update () {
		Vector3 current = label.rectTransform.position;
		if(nextIndex <= points.Count && current != points[nextIndex]){
			Vector3 next = points[nextIndex];
			
			label.rectTransform.position = Vector3.MoveTowards(current, next, speed * Time.deltaTime);
			
			// The font shrinks by 5% per moving frame, floored; for example 20 becomes 19, then
			// 18.
			label.fontSize = (int)(System.Math.Floor(label.fontSize * 0.95));
		}else if(nextIndex < (points.Count - 1))
		{
			nextIndex = nextIndex + 1;
		}else{
			DestroyImmediate(this.gameObject);
		}
	}
}
