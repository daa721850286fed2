// Replacement of the AssetBundle manager (AssetBundles): the load operations a coroutine yields on.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
		}

		public abstract bool Update();

		public abstract bool IsDone();
	}

	public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
	{
		protected string m_AssetBundleName;
		protected string m_LevelName;
		protected bool m_IsAdditive;
		protected Func<bool> m_ActivationCheck;
		protected string m_DownloadingError;
		protected AsyncOperation m_Request;

		public AssetBundleLoadLevelOperation(string assetbundleName, string levelName, bool isAdditive, Func<bool> activationCheck = null)
		{
			m_AssetBundleName = assetbundleName;
			m_LevelName = levelName;
			m_IsAdditive = isAdditive;
			m_ActivationCheck = activationCheck;
		}

		public string Error
		{
			get { return m_DownloadingError; }
		}

		public override bool Update()
		{
			if (m_Request == null)
			{
				LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
				if (m_DownloadingError != null)
					return false;
				if (bundle == null)
					return true;
				m_Request = SceneManager.LoadSceneAsync(m_LevelName, m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
				if (m_Request == null)
				{
					m_DownloadingError = "Level " + m_LevelName + " could not be loaded from " + m_AssetBundleName;
					return false;
				}
				if (m_ActivationCheck != null)
					m_Request.allowSceneActivation = false;
			}
			if (!m_Request.allowSceneActivation)
			{
				if (m_ActivationCheck != null && !m_ActivationCheck())
					return true;
				m_Request.allowSceneActivation = true;
			}
			return false;
		}

		public override bool IsDone()
		{
			if (m_Request == null && m_DownloadingError != null)
			{
				Debug.LogError(m_DownloadingError);
				return true;
			}
			return m_Request != null && m_Request.isDone;
		}
	}

	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		public abstract T GetAsset<T>() where T : UnityEngine.Object;
	}

	public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
	{
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected string m_DownloadingError;
		protected Type m_Type;
		protected AssetBundleRequest m_Request;

		public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
		{
			m_AssetBundleName = bundleName;
			m_AssetName = assetName;
			m_Type = type;
		}

		public string Error
		{
			get { return m_DownloadingError; }
		}

		public override T GetAsset<T>()
		{
			if (m_Request != null && m_Request.isDone)
				return m_Request.asset as T;
			return null;
		}

		public override bool Update()
		{
			if (m_Request != null)
				return false;
			LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			if (m_DownloadingError != null)
				return false;
			if (bundle == null)
				return true;
			m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
			return false;
		}

		public override bool IsDone()
		{
			if (m_Request == null && m_DownloadingError != null)
			{
				Debug.LogError(m_DownloadingError);
				return true;
			}
			return m_Request != null && m_Request.isDone;
		}
	}

	public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
	{
		public AssetBundleLoadManifestOperation(string bundleName, string assetName, Type type) : base(bundleName, assetName, type)
		{
		}

		public override bool Update()
		{
			base.Update();
			if (m_Request != null && m_Request.isDone)
			{
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
				return false;
			}
			return m_DownloadingError == null;
		}

		public override bool IsDone()
		{
			bool done = base.IsDone();
			if (done && m_Request != null)
				AssetBundleManager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
			return done;
		}
	}
}
