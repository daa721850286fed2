/*
 * Drives the animator's MouthOpen flag from a counter, so nested opens keep the mouth open until
 * each is matched by a Close. The flag is only written when the count crosses zero, and only while
 * the animator is active.
 */
using UnityEngine;

[System.Serializable]
public class PlayerMouth 
{
	private Animator mYookaAnimator;
	
	private int mCountOpenClose;
	
	public void MyStart(Animator animator)
	{
		mYookaAnimator = animator;
		mCountOpenClose = 0;
	}

	public DevBool IsLoggingEnabled = false;
	
	private void setOpenClosed( int previousCount, int newCount)
	{
		// Only the zero-to-nonzero and nonzero-to-zero steps touch the animator; for example,
		// going from 1 to 2 leaves MouthOpen as it is.
		if (previousCount == 0 && newCount != 0)	
		{
			if (mYookaAnimator.isActiveAndEnabled)
			{
         		mYookaAnimator.SetBool( "MouthOpen", true);
		 	}
		}
		else if (previousCount != 0 && newCount == 0)
		{
			if (mYookaAnimator.isActiveAndEnabled)
			{
				mYookaAnimator.SetBool( "MouthOpen", false);
			}
		}
	}
	
	public void Open()
	{
		int oldCount = mCountOpenClose;
		mCountOpenClose++;
		setOpenClosed( oldCount, mCountOpenClose);
	}
	
	public void Close()
	{
		int oldCount = mCountOpenClose;
		mCountOpenClose--;
		setOpenClosed( oldCount, mCountOpenClose);
	}
	
	

}
