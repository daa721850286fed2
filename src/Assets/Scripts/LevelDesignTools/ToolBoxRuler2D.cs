/*
 * Plain class with no members of its own.
 */
using UnityEngine;

public class ToolBoxRuler2D
{
}
