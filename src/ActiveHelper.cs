using UnityEngine;

/// <summary>
/// Holds no state or behaviour; attaching it changes nothing at runtime.
/// </summary>
public class ActiveHelper : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
