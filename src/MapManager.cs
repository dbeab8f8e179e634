using UnityEngine;

/// <summary>
/// Stands in for the missing manager of the 3D area map scene: the map's named objects (the
/// camps' points, the ship's routes) are game objects of the scene, found by name, and the map
/// has its own camera.
/// </summary>
public class MapManager
{
	private static MapManager _instance = null;
	private Camera _camera;

	public static MapManager GetInstance()
	{
		if (_instance == null) {
			_instance = new MapManager();
		}
		return _instance;
	}

	public Camera GetMapCamera()
	{
		if (_camera == null) {
			_camera = new GameObject("MapCamera").AddComponent<Camera>();
		}
		return _camera;
	}

	public GameObject GetMapObject(string name)
	{
		return GameObject.Find(name);
	}

	public bool HasMapObject(string name)
	{
		return GetMapObject(name) != null;
	}

	//! 無い物は原点
	public Vector3 GetMapObjectPosition(string name)
	{
		GameObject obj = GetMapObject(name);
		return (obj != null) ? obj.transform.position : Vector3.zero;
	}
}
