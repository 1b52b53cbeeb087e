/*
 * Once the "test" GUI button is pressed, moves this object from sunrise to sunset along a
 * spherical arc over journeyTime seconds.
 */
using UnityEngine;

public class MoveTester : MonoBehaviour {

	public float journeyTime = 1.0F;
	public float centery = 8.0F;

	public Transform sunrise;
	public Transform sunset;
	private float startTime;
	private Rect btn;
	private bool isAct;

	void Start() 
	{
		btn = new Rect(0, 0, 100, 100);
		startTime = Time.time;
	}

	void Update() 
	{
		if(isAct)
        {
			Vector3 centerPos = (sunrise.position + sunset.position) * 0.5F;
			// Lowering the pivot centery units below the midpoint makes the slerp trace an upward
			// arc.
			centerPos -= new Vector3(0, centery, 0);
			Vector3 riseRelCenter = sunrise.position - centerPos;
			Vector3 setRelCenter = sunset.position - centerPos;
			// Slerp clamps this value to 0..1. With journeyTime 1, after 0.5 s the object is
			// halfway along the arc.
			float fracComplete = (Time.time - startTime) / journeyTime;
			transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
			transform.position += centerPos;
		}
	}

	private void Init()
    {
		transform.position = sunrise.position;
		// Resets the clock so the fraction starts again at 0.
		startTime = Time.time;
		isAct = true;
    }

	private void OnGUI()
    {
		if (GUI.Button(btn, "test")) {
			Init ();
        }
    }
}
