// Stands in for Unity's engine: Camera (perspective and orthographic projection onto the 720 x 1280 screen; no rendering).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Projects points and rays over the full Screen size, as if Unity's Camera.rect always covered
    /// the whole screen; nothing is rendered, so depthTextureMode and cullingMask change nothing.
    /// </summary>
    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1 }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public int cullingMask = -1;
        public DepthTextureMode depthTextureMode;

        public float aspect => (float)Screen.width / Screen.height;

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (GameObject go in GameObject.all)
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components) if (c is Camera cam && cam.enabled) list.Add(cam);
                return list.ToArray();
            }
        }

        // half width and height of the view at distance 1 (perspective) or of the view (orthographic)
        Vector2 HalfExtent()
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        Vector3 ToView(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
        Vector3 FromView(Vector3 view) => transform.position + transform.rotation * view;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = ToView(position);
            Vector2 e = HalfExtent();
            float s = orthographic ? 1f : v.z;
            return new Vector3((v.x / (e.x * s) + 1f) * 0.5f, (v.y / (e.y * s) + 1f) * 0.5f, v.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 e = HalfExtent();
            float s = orthographic ? 1f : position.z;
            return FromView(new Vector3((position.x * 2f - 1f) * e.x * s, (position.y * 2f - 1f) * e.y * s, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
