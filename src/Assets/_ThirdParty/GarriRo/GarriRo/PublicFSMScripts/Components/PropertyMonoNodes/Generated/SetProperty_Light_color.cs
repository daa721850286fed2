/*
 * Assigns the Color in value to the agent Light's color and ends at once; the light shows the new
 * color in the same frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Set Light.color</summary>
[Category("GarriRo")]
public class SetProperty_Light_color : ActionTask<Light>{

		public BBParameter<Color> value = new BBParameter<Color>();

		protected override void OnExecute(){
			base.OnExecute();
			agent.color = value.value;
			EndAction();
		}
}
