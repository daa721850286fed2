/*
 * Declares an editor-only behaviour with no members of its own.
 */
using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Tasks.Actions;

public class BossGraphPreLoader : EditorOnlyMonoBehaviour {

}
