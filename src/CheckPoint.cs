using UnityEngine;

// On layer 12: passing it sets the car's wrong-way reference to trackDirection.
public class CheckPoint : MonoBehaviour {
	public Vector3 trackDirection;
}

