using System;

[Flags]
public enum CarryBehaviourFlag
{
	None = 0,
	CanPick = 1,
	CanThrow = 2,
	CanDrop = 4,
	Drop = 8,
	DropDestroy = 16
}
