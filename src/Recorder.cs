using System.Collections.Generic;
using UnityEngine;

// Keeps the car's pose each physics step while recording.
public class Recorder : MonoBehaviour {

	public List<Vector3> positions = new List<Vector3>();
	public List<Quaternion> rotations = new List<Quaternion>();
	private bool recording;

	public void startRecording()
	{
		positions.Clear();
		rotations.Clear();
		recording = true;
	}

	public void stopRecording()
	{
		recording = false;
	}

	void FixedUpdate()
	{
		if(recording)
		{
			positions.Add(transform.position);
			rotations.Add(transform.rotation);
		}
	}
}
