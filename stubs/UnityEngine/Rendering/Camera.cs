// Stand-in of the Unity engine: Camera, with real projection maths; drawing fills the target with the clear colour.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Rendering;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	[Flags]
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

	public sealed class Camera : Behaviour
	{
		public delegate void CameraCallback(Camera cam);

		public static CameraCallback onPreCull;
		public static CameraCallback onPreRender;
		public static CameraCallback onPostRender;

		static readonly List<Camera> s_Cameras = new List<Camera>();

		float m_FieldOfView = 60f;
		bool m_Orthographic;
		float m_OrthographicSize = 5f;
		float m_Aspect = -1f;
		float m_Near = 0.3f;
		float m_Far = 1000f;
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		bool m_CustomProjection;
		Matrix4x4 m_Projection;
		bool m_CustomWorldToCamera;
		Matrix4x4 m_WorldToCamera;

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			if (!s_Cameras.Contains(this))
				s_Cameras.Add(this);
		}

		internal override void OnDestroyInternal()
		{
			s_Cameras.Remove(this);
			base.OnDestroyInternal();
		}

		internal static void ResetAll()
		{
			s_Cameras.Clear();
			onPreCull = null;
			onPreRender = null;
			onPostRender = null;
		}

		internal static void RenderAll()
		{
			foreach (Camera c in s_Cameras.OrderBy(c => c.depth).ToArray())
			{
				if (!c.m_Destroyed && c.isActiveAndEnabled)
					c.Render();
			}
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in s_Cameras)
				{
					if (c != null && c.isActiveAndEnabled && c.CompareTag("MainCamera"))
						return c;
				}
				return null;
			}
		}

		public static Camera current
		{
			get { return null; }
		}

		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = Mathf.Clamp(value, 0.00001f, 179f); } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float nearClipPlane { get { return m_Near; } set { m_Near = value; } }
		public float farClipPlane { get { return m_Far; } set { m_Far = value; } }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public RenderTexture targetTexture { get; set; }
		public DepthTextureMode depthTextureMode { get; set; }
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public bool allowHDR { get; set; } = true;
		public bool allowMSAA { get; set; } = true;
		public bool useOcclusionCulling { get; set; } = true;
		public Vector3 velocity { get { return Vector3.zero; } }

		public Rect rect
		{
			get { return m_Rect; }
			set
			{
				Rect r = value;
				float xMin = Mathf.Clamp01(r.xMin), yMin = Mathf.Clamp01(r.yMin), xMax = Mathf.Clamp01(r.xMax), yMax = Mathf.Clamp01(r.yMax);
				m_Rect = Rect.MinMaxRect(xMin, yMin, Math.Max(xMin, xMax), Math.Max(yMin, yMax));
			}
		}

		float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public Rect pixelRect
		{
			get { return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight); }
			set { rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
		}

		public int pixelWidth { get { return (int)Math.Round(m_Rect.width * TargetWidth); } }
		public int pixelHeight { get { return (int)Math.Round(m_Rect.height * TargetHeight); } }

		public float aspect
		{
			get
			{
				if (m_Aspect > 0f)
					return m_Aspect;
				int h = pixelHeight;
				return h == 0 ? 1f : (float)pixelWidth / h;
			}
			set { m_Aspect = value; }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_CustomProjection)
					return m_Projection;
				if (m_Orthographic)
				{
					float h = m_OrthographicSize;
					float w = h * aspect;
					return Matrix4x4.Ortho(-w, w, -h, h, m_Near, m_Far);
				}
				return Matrix4x4.Perspective(m_FieldOfView, aspect, m_Near, m_Far);
			}
			set
			{
				m_CustomProjection = true;
				m_Projection = value;
			}
		}

		public void ResetProjectionMatrix()
		{
			m_CustomProjection = false;
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				if (m_CustomWorldToCamera)
					return m_WorldToCamera;
				return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
			set
			{
				m_CustomWorldToCamera = true;
				m_WorldToCamera = value;
			}
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		public void ResetWorldToCameraMatrix()
		{
			m_CustomWorldToCamera = false;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			float w = clip.w == 0f ? 1f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 view = ViewportToViewSpace(position.x, position.y, position.z);
			return cameraToWorldMatrix.MultiplyPoint3x4(view);
		}

		Vector3 ViewportToViewSpace(float vx, float vy, float distance)
		{
			float nx = vx * 2f - 1f;
			float ny = vy * 2f - 1f;
			Matrix4x4 inverse = projectionMatrix.inverse;
			Vector4 a = inverse * new Vector4(nx, ny, -1f, 1f);
			Vector4 b = inverse * new Vector4(nx, ny, 1f, 1f);
			Vector3 near = new Vector3(a.x, a.y, a.z) / (a.w == 0f ? 1f : a.w);
			Vector3 far = new Vector3(b.x, b.y, b.z) / (b.w == 0f ? 1f : b.w);
			float dz = far.z - near.z;
			float t = dz == 0f ? 0f : (-distance - near.z) / dz;
			return near + (far - near) * t;
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, m_Near + 1f));
			return new Ray(near, far - near);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public void Render()
		{
			List<MonoBehaviour> imageEffects = new List<MonoBehaviour>();
			foreach (Component c in gameObject.m_Components)
			{
				if (c is MonoBehaviour && !c.m_Destroyed && ((MonoBehaviour)c).isActiveAndEnabled && RenderImageMethod(c) != null)
					imageEffects.Add((MonoBehaviour)c);
			}
			RenderTexture drawn = imageEffects.Count > 0 ? RenderTexture.GetTemporary(pixelWidth, pixelHeight) : targetTexture;
			if (drawn != null && (clearFlags == CameraClearFlags.SolidColor || clearFlags == CameraClearFlags.Skybox))
				drawn.m_Clear = clearFlags == CameraClearFlags.Skybox && RenderSettings.skybox == null ? Color.gray : backgroundColor;
			if (onPreCull != null)
				onPreCull(this);
			SendRenderMessage("OnPreCull");
			SendWillRenderObject();
			if (onPreRender != null)
				onPreRender(this);
			SendRenderMessage("OnPreRender");
			if (onPostRender != null)
				onPostRender(this);
			SendRenderMessage("OnPostRender");
			for (int i = 0; i < imageEffects.Count; i++)
			{
				RenderTexture destination = i == imageEffects.Count - 1 ? targetTexture : RenderTexture.GetTemporary(pixelWidth, pixelHeight);
				try
				{
					RenderImageMethod(imageEffects[i]).Invoke(imageEffects[i], new object[] { drawn, destination });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				RenderTexture.ReleaseTemporary(drawn);
				drawn = destination;
			}
		}

		static MethodInfo RenderImageMethod(Component c)
		{
			return Array.Find(Engine.FindMethods(c.GetType(), "OnRenderImage"), m => m.GetParameters().Length == 2);
		}

		void SendWillRenderObject()
		{
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy || (cullingMask & (1 << go.layer)) == 0 || !go.m_Components.Any(c => c is Renderer && !c.m_Destroyed && ((Renderer)c).enabled))
					continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour && !c.m_Destroyed && c.m_Awoken)
						Engine.InvokeMessage(c, "OnWillRenderObject", null, false);
				}
			}
		}

		void SendRenderMessage(string message)
		{
			Engine.SendToEnabledScripts(gameObject, message);
		}

		public void CopyFrom(Camera other)
		{
			if (other == null)
				return;
			m_FieldOfView = other.m_FieldOfView;
			m_Orthographic = other.m_Orthographic;
			m_OrthographicSize = other.m_OrthographicSize;
			m_Aspect = other.m_Aspect;
			m_Near = other.m_Near;
			m_Far = other.m_Far;
			m_Rect = other.m_Rect;
			m_CustomProjection = other.m_CustomProjection;
			m_Projection = other.m_Projection;
			depth = other.depth;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			backgroundColor = other.backgroundColor;
			targetTexture = other.targetTexture;
			depthTextureMode = other.depthTextureMode;
			renderingPath = other.renderingPath;
			allowHDR = other.allowHDR;
			allowMSAA = other.allowMSAA;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}
	}
}
