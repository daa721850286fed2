/*
 * Seven FrogController actions, each exposing one of the frog's jump, fall, offset or animation
 * methods as its own node. Every task calls its method and ends with success in the same tick, so
 * any waiting between these calls must come from other nodes in the graph. The tasks share no
 * state; whatever order the calls need is kept only by how the graph arranges them.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Events;

[Category("AntiScriptos")]
public class ExecuteFunction_FrogController_Jump : ActionTask<FrogController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		// Only starts the call; the task does not wait for anything the call sets in motion.
		agent.Jump();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_FrogController_Fall : ActionTask<FrogController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.Fall();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_FrogController_UpdateOffset : ActionTask<FrogController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.UpdateOffset();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_FrogController_UpdateJumpAnim : ActionTask<FrogController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.UpdateJumpAnim();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_FrogController_FlipHorizontalJump : ActionTask<FrogController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.FlipHorizontalJump();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_FrogController_JumpIntro : ActionTask<FrogController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.JumpIntro();


		EndAction();
	}
}

[Category("AntiScriptos")]
public class ExecuteFunction_FrogController_SecondJump : ActionTask<FrogController>
{
	protected override void OnExecute()
	{
		base.OnExecute();

		agent.SecondJump();


		EndAction();
	}
}
