using UnityEngine;

/// <summary>
/// Has no behaviour; adding it to a scene changes nothing.
/// </summary>
public class TimeManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
