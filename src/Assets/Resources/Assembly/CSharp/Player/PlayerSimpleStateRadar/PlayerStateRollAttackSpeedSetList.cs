/*
 * Keeps exactly one SpeedSet from a chosen list pushed onto PlayerSpeedSets and steps through that
 * list on request. Switching to a different list restarts at index 0. Each increment moves one
 * entry further but stops at the last one; with three entries the index goes 0, 1, 2, 2. Each
 * change pops the previously pushed set before pushing the new one. TearDown pops the last set and
 * leaves nothing pushed.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerStateRollAttackSpeedSetList
{
    public DevBool  IsLoggingEnabled;
    
    private List<SpeedSet>  mPlayerSpeedSetList = null;
    private int             mCurrentSpeedSetIndex;
    
    /// <summary>
    /// Remembered so the same object is popped later; null means nothing is currently pushed.
    /// </summary>
    private SpeedSet        mLastPushedSpeedSet;

    private PlayerSpeedSets mPlayerSpeedSets;
   
    public void Setup(PlayerSpeedSets playerSpeedSets, List<SpeedSet> initialPlayerSpeedSetList)
    {
        mPlayerSpeedSets        = playerSpeedSets;
        
        mCurrentSpeedSetIndex   = 0; 
        mLastPushedSpeedSet     = null;
        
        // Cleared so the reference check below always sees a change, and the first entry is pushed
        // even if the same list is passed again.
        mPlayerSpeedSetList     = null;
        SetSpeedSetList(initialPlayerSpeedSetList);
    }
    
    public void SetSpeedSetList(List<SpeedSet> playerSpeedSetList)
    {        
        // This compares references: passing the current list again keeps the index and the pushed
        // set unchanged.
        if (mPlayerSpeedSetList != playerSpeedSetList)
        {
            mPlayerSpeedSetList     = playerSpeedSetList;
            mCurrentSpeedSetIndex   = 0;

            SetSpeedSetFromCurrentIndex();
        }
    }
    
    public void IncrementIndexAndUpdateSpeedSet()
    {
        mCurrentSpeedSetIndex++;
        
        ClampCurrentIndex();
        
        SetSpeedSetFromCurrentIndex();
    }
    
    public void TearDown()
    {
        if (mLastPushedSpeedSet != null)
        {
            mPlayerSpeedSets.Pop(mLastPushedSpeedSet);
            mLastPushedSpeedSet         = null;
        }
    }
    
    private void SetSpeedSetFromCurrentIndex()
    {
        // An empty list has no entry 0, so indexing throws here.
        SpeedSet    playerSpeedSet  = mPlayerSpeedSetList[mCurrentSpeedSetIndex];
        
        SpeedSetListPushNew(playerSpeedSet);
    }
    
    private void SpeedSetListPushNew(SpeedSet playerSpeedSet)
    {
        // Pops the previous set first, so this class never has more than one set on the stack.
        TearDown();
        
        mLastPushedSpeedSet         = playerSpeedSet;
        mPlayerSpeedSets.Push(mLastPushedSpeedSet);
    }
    
    private void ClampCurrentIndex()
    {
        mCurrentSpeedSetIndex = Mathf.Min(mCurrentSpeedSetIndex, mPlayerSpeedSetList.Count - 1);
    }
}
