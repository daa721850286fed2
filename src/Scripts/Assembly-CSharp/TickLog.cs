/*
 * Counts Update and FixedUpdate ticks and how many of each ran back to back, to build a log
 * prefix. The owner calls MyStart once, then the Begin and End pair around each Update and
 * FixedUpdate. Begin tracks consecutive runs; End increments the totals.
 */
using UnityEngine;

[System.Serializable]
public class TickLog
{
	[SerializeField]
	public bool isLogBeginUpdateEnabled;
	[SerializeField]
	public bool isLogBeginFixedUpdateEnabled;
	[SerializeField]
	public bool isLogEndUpdateEnabled;
	[SerializeField]
	public bool isLogEndFixedUpdateEnabled;

	enum TickPlace
	{
		Null = 0,
		FixedUpdate = 1,
		Update = 2
	}

	TickPlace tickPlace;
	int countUpdateTicks;
	int countFixedUpdateTicks;
	/// <summary>
	/// Reset to 0 when a tick follows the other phase, so Update, Update, Update after a
	/// FixedUpdate counts 0, 1, 2.
	/// </summary>
	int countConsecutiveUpdateTicks;
	int countConsecutiveFixedUpdateTicks;

	public string	Prefix()
	{
		string t1, t2;
		// Brackets mark the phase last begun; Null before any tick shows as Update. E.g. 10 fixed
		// and 7 update ticks during a fixed step give "(F)10-0 U7-0 T1.234: ".
		if (tickPlace == TickPlace.FixedUpdate)
		{
			t1 = "(F)"; 
			t2 = " U";
		}
		else
		{
			t1 = "F"; 
			t2 = " (U)";
		}
		return t1 + countFixedUpdateTicks + "-" + countConsecutiveFixedUpdateTicks
			+ t2 + countUpdateTicks + "-" + countConsecutiveUpdateTicks
			+ " T" + Time.time.ToString("0.000") + ": ";
	}

	public bool		IsConsecutiveUpdate()
	{
		return countConsecutiveUpdateTicks > 0;
	}


	public void MyStart()
	{
		tickPlace = TickPlace.Null;
	}

	public void UpdateBegin()
	{
		if (tickPlace == TickPlace.Update)
		{
			++countConsecutiveUpdateTicks;
		}
		else
		{
			countConsecutiveUpdateTicks = 0;
		}
		tickPlace = TickPlace.Update;
		if (isLogBeginUpdateEnabled)
            {}
	}

	public void UpdateEnd()
	{
		if (isLogEndUpdateEnabled)
            {}
		++countUpdateTicks;
	}

	public void FixedUpdateBegin()
	{
		if (tickPlace == TickPlace.FixedUpdate)
		{
			++countConsecutiveFixedUpdateTicks;
		}
		else
		{
			countConsecutiveFixedUpdateTicks = 0;
		}
		tickPlace = TickPlace.FixedUpdate;
		if (isLogBeginFixedUpdateEnabled)
            {}
	}

	public void FixedUpdateEnd()
	{
		if (isLogEndFixedUpdateEnabled)
            {}
		++countFixedUpdateTicks;
	}

// END TickLog
}
