/*
 * Empty property attribute marking string fields that hold actor names.
 */
using UnityEngine;

public class ActorNameAttribute : PropertyAttribute { }
