/*
 * Serializable holder grouping player object references, here the landing shadow.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerLogicObjects
{
    [SerializeField]
    public PlayerLandingShadow PlayerLandingShadow;
}
