/*
 * Forces a 1280x720 fullscreen resolution in both Awake and Start.
 */
using UnityEngine;

public class Camera : MonoBehaviour
{
	private void Start()
	{
		Screen.SetResolution(1280, 720, true);
	}

	private void Awake()
	{
		Screen.SetResolution(1280, 720, true);
	}
}
