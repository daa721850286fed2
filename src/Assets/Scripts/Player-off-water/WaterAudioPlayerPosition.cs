/*
 * Tracks the player's audio position as a state (under water, on ground, in air) and two switches
 * (in water or not, shallow or deep). All three are recomputed from grounding and the water depth
 * zone on each UpdateStateAndSwitches call and are read through the public fields.
 */
using UnityEngine;

public class PlayerAudioPlayerPosition
{
    public enum PlayerPositionStates {
        None,
        On_Ground,
        Under_Water,
        In_Air
    };
    
    public enum InWaterSwitches {
        No_Water,
        Yes_Water
    };
    
    public enum WaterDepthSwitches {
        Deep,
        Shallow
    };

    public PlayerPositionStates     StatePlayerPositionCurrent = PlayerPositionStates.None;
    public InWaterSwitches          SwitchInWaterCurrent       = InWaterSwitches.No_Water;
    public WaterDepthSwitches       SwitchWaterDepthCurrent    = WaterDepthSwitches.Deep;
   
    public PlayerAudioPlayerPosition(GameObject g)
    {
      
    }
    
    private void mSetState(PlayerPositionStates newState) {
      if (StatePlayerPositionCurrent == newState) {
        return;
      } else {
        StatePlayerPositionCurrent = newState;
      }
    }
    
    private void mInWaterSetSwitch(InWaterSwitches newSwitch) {
      if (SwitchInWaterCurrent == newSwitch) {
        return;
      } else {
        SwitchInWaterCurrent = newSwitch;
      }
    }
    
    private void mWaterDepthSetSwitch(WaterDepthSwitches newSwitch) {
      if (SwitchWaterDepthCurrent == newSwitch) {
        return;
      } else {
        SwitchWaterDepthCurrent = newSwitch;
      }
    }
    
    public void UpdateStateAndSwitches(bool isGrounded, 
                                       WaterDepth.DepthZone depthZone, 
                                       GameObject currentObject)
    {
      // State
      if (depthZone == WaterDepth.DepthZone.SwimUnder) {
        mSetState(PlayerPositionStates.Under_Water);
      }
      else if (isGrounded)
      {
        mSetState(PlayerPositionStates.On_Ground);;
      } else {
        mSetState(PlayerPositionStates.In_Air);
      }
      
      // Switches
      if (depthZone == WaterDepth.DepthZone.AboveAwater) {
        mInWaterSetSwitch(InWaterSwitches.No_Water);
      } else {
        mInWaterSetSwitch(InWaterSwitches.Yes_Water);
        // This relies on the DepthZone enum order: zones whose value is at or below SwimUnder
        // count as Shallow, and later ones count as Deep. While above water, the depth switch
        // keeps its last value.
        if (depthZone <= WaterDepth.DepthZone.SwimUnder) {
          mWaterDepthSetSwitch(WaterDepthSwitches.Shallow);
        } else {
          mWaterDepthSetSwitch(WaterDepthSwitches.Deep);
        }
      }
    }
    
}
