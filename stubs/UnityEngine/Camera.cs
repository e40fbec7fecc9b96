// Stands in for part of the Unity engine: the Camera, as a plain perspective projection from its transform
// (screen origin bottom-left, z = distance along the camera's forward). Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f; // vertical, degrees
		public float nearClipPlane = 0.3f;
		float aspectSet; // 0 = follow the screen

		public float near { get => nearClipPlane; set => nearClipPlane = value; }
		public float aspect { get => aspectSet > 0 ? aspectSet : (float)Screen.width / Screen.height; set => aspectSet = value; }
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);

		// First enabled camera of an active scene object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled) return c;
				}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Camera c in (Camera[])Object.FindObjectsOfType(typeof(Camera)))
					if (c && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				return list.ToArray();
			}
		}

		float TanHalf => MathF.Tan(fieldOfView * MathF.PI / 360f);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect r = pixelRect;
			float h = local.z * TanHalf, w = h * aspect;
			return new Vector3(r.x + (local.x / w + 1) * 0.5f * r.width, r.y + (local.y / h + 1) * 0.5f * r.height, local.z);
		}

		// The camera-space direction through a screen point, with z = 1.
		Vector3 Through(Vector3 screen)
		{
			Rect r = pixelRect;
			float nx = (screen.x - r.x) / r.width * 2 - 1, ny = (screen.y - r.y) / r.height * 2 - 1;
			return new Vector3(nx * TanHalf * aspect, ny * TanHalf, 1);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (Through(position) * position.z);

		// From the near plane, through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 d = transform.rotation * Through(position);
			return new Ray(transform.position + d * nearClipPlane, d);
		}
	}
}
