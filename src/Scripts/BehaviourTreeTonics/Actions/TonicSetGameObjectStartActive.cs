/*
 * Sets a GameObject active or inactive. When the object carries a GameObjectDataCache, it then
 * tells the cache to update its start state.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	[Name("Tonic Set Game Object Start Active")]
	[Category("Scriptos/Tonics")]
	public class TonicSetGameObjectStartActive : ActionTask 
	{		        
		public BBParameter<GameObject> GameObject;

		public BBParameter<bool> Activate;

		protected override string info
		{
			get
			{
				return string.Format("Tonic Set {0} start active {1}", GameObject, Activate);
			}
		}

		protected override void OnExecute()
		{
			base.OnExecute();
			// The cache update runs after SetActive, so it sees the object's new active state.
			GameObject.value.SetActive(Activate.value);
			GameObjectDataCache gameObjectDataCache = GameObject.value.GetComponent<GameObjectDataCache>();
			if (gameObjectDataCache)
			{
				gameObjectDataCache.UpdateStartState();
			}
			EndAction();
		}
	}
