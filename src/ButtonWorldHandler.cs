using UnityEngine;

/// <summary>
/// Attached to a world button; defines no behavior of its own.
/// </summary>
public class ButtonWorldHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
