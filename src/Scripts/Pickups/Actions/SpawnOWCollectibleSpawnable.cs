/*
 * Tells the referenced OWCollectibleSpawnable to spawn its collectible, then ends immediately.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

	[Name("SpawnOWCollectible")]
	[Category("Game/Pickups")]
	public class SpawnOWCollectibleSpawnable : ActionTask 
	{
		[RequiredField]
		public BBParameter<OWCollectibleSpawnable> OWCollectible;

		protected override void OnExecute()
		{
			base.OnExecute();
			OWCollectible.value.SpawnCollectible();
			EndAction();
		}
	}
