/*
 * Holds one serialized instruction, None or TurnAround, on a GameObject.
 */
using UnityEngine;

public class SnailInstruction : MonoBehaviour
{
    public enum InstructionType
    {
        None = 0,
        TurnAround,
    }

    public InstructionType Instruction;
}
