using UnityEngine;

[System.Serializable]
public class Ball_Control_Snooker : MonoBehaviour
{
	public int ballnumber;
	private Vector3 lastposition;

	// Each ball's speed over the last frame, in units a second.
	[System.NonSerialized]
	public static float[] ballmotion = new float[22];

	public virtual void Start (){
		lastposition=transform.position;
	}

	public virtual void Update (){
		// Distance moved since the last frame divided by frame time. A zero deltaTime gives
		// infinity or NaN. ballnumber must be 0 to 21.
		ballmotion[ballnumber]=(transform.position-lastposition).magnitude/Time.deltaTime;
		lastposition=transform.position;
	}
}
