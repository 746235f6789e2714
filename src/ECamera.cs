using System;
using UnityEngine;

/// <summary>
/// Serializable so a camera and its flag can be set together in the Inspector.
/// </summary>
[System.Serializable]
public class ECamera
{
	public Camera camera;
	/// <summary>
	/// Is your camera has GUILayer
	/// </summary>
	public bool guiCamera;	
	
	public ECamera(Camera cam, bool gui)
	{
		camera = cam;
		guiCamera = gui;
	}
}
