/*
 * Holds two serializable lists of SpeedSet entries that Unity stores and edits, with no logic of
 * its own.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerStateRollAttackCommon
{    
    public List<SpeedSet>           Speed2DRollYookaSoloRampUp;
    
    public List<SpeedSet>           Speed2DRollYLTeamRampUp;
}
