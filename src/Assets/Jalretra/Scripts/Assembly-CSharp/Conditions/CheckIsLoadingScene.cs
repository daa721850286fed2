/*
 * Passes while a scene loader exists and reports that a scene load is in progress; the exists test
 * guards the instance access.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Check Is Loading Scene")]
[Category("Jalretra/Misc")]
public class CheckIsLoadingScene : ConditionTask {

	protected override string info{
		get {return "Check Is Loading";}
	}

	protected override bool OnCheck(){
		return SceneLoader.exists && SceneLoader.instance.IsLoadingScene;
	}
}
