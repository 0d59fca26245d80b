using UnityEngine;

public class CircleRotate : MonoBehaviour {
	public float speed;
	public bool toright;
	
	// Update is called once per frame
	void Update () {
		// Speed is in degrees per second, since it is scaled by deltaTime. toright picks the
		// rotation axis sign.
		if(toright){
			transform.Rotate(Vector3.forward, speed * Time.deltaTime);
		}
		else{
			transform.Rotate(Vector3.back, speed * Time.deltaTime);
		}
	}
}
