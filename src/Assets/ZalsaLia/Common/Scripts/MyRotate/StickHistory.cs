/*
 * Keeps a circular buffer sized for 100 stick readings and uses it to judge whether the stick is
 * turning clockwise or anticlockwise. Each reading holds angle, magnitude, their change from the
 * previous reading and per-second rates. MyStart must run first because it creates the buffer.
 * Each frame, AddToHistory appends a reading. UpdateHistoryStats then walks back over a fixed span
 * of time, splits it into runs of positive and negative angle change, turns those into rates,
 * classifies the trend and times how long the trend has held. Callers read the outcome through the
 * trend sign, its duration and the shared stats object.
 */
using System;
using UnityEngine;

[Serializable]
public class StickHistory
{
    /// <summary>
    /// Only the two Certain values give a nonzero sign from GetRotateDirectionTrendSign.
    /// </summary>
    private enum RotateDirectionTrend
    {
        Stopped,
        Mixed,
        AnticlockwiseUncertain,
        ClockwiseUncertain,
        AnticlockwiseCertain,
        ClockwiseCertain
    }

    /// <summary>
    /// Pairs the raw totals from GatherRotateHistorySummary with the rates
    /// GenerateRotateAnalysisFromSummary derives from them. The instance held in
    /// CurrentHistoryStats is overwritten on each update.
    /// </summary>
    public class HistoryRotateStats
    {
        public HistoryRotateSummary Summary;

        public HistoryRotateAnalysis Analysis;

        public HistoryRotateStats()
        {
            Summary = new HistoryRotateSummary();
            Analysis = new HistoryRotateAnalysis();
        }
    }

    /// <summary>
    /// Holds per-second rates for clockwise (Positive) and anticlockwise (Negative) angle change.
    /// It also holds how many history samples were reviewed per second, both raw and limited by
    /// ControllerSamplesPerSecondCap.
    /// </summary>
    public class HistoryRotateAnalysis
    {
        public struct RotateDirection
        {
            public float TransitionsPerSecond;

            /// <summary>
            /// A ratio near 1 means nearly every reviewed sample carried a transition in this
            /// direction. The capped form divides by the capped sample rate, so it can exceed 1.
            /// </summary>
            public float RatioTransitionsPerSecondToSamplesPerSecondUncapped;
            public float RatioTransitionsPerSecondToSamplesPerSecondCapped;

            public float SpeedPerSecond;
        }

        public RotateDirection Negative;
        public RotateDirection Positive;

        public float SamplesReviewedPerSecondUncapped;
        public float SamplesReviewedPerSecondCapped;

        /// <summary>
        /// Compares absolute values because the Negative speed carries a minus sign.
        /// </summary>
        public float GetMaxStickAngularSpeedPerSecondInAnyDirection()
        {
            float negative = Mathf.Abs(Negative.SpeedPerSecond);
            float positive = Mathf.Abs(Positive.SpeedPerSecond);
            return Mathf.Max(negative, positive);
        }
    }

    public class HistoryRotateSummary
    {
        /// <summary>
        /// Totals for one sign of angle change: seconds covered, summed signed degrees, and the
        /// number of runs of change counted.
        /// </summary>
        public struct SumDeltaAngle
        {
            public float Duration;
            public float Deg;
            public int Transitions;
        }

        public SumDeltaAngle NegativeSumDeltaAngle;
        public SumDeltaAngle PositiveSumDeltaAngle;
        /// <summary>
        /// Seconds of unchanged angle at the newest end of the window before the first reading that
        /// changed it, or the whole window if nothing changed.
        /// </summary>
        public float UnaccountedRemainderDuration;

        /// <summary>
        /// TotalActualDuration equals the requested span unless the buffer runs out first.
        /// TotalActualSamplesReviewed counts the whole readings before the one cut by the window
        /// edge.
        /// </summary>
        public float TotalRequestedDuration;
        public float TotalActualDuration;
        public int TotalActualSamplesReviewed;
    }

    private const int StickHistoryArraySize = 100;
    /// <summary>
    /// Below this magnitude the stick direction is ignored and the previous angle is kept, so small
    /// jitter near the centre adds no rotation.
    /// </summary>
    private const float L3DStickCanSupplyValidAngleMagnitude = 0.01f;

    private const float OffsetToIndex = 0f;
    private const float OffsetToDeltaTime = 50f;
    private const float OffsetToStickAngle = 130f;
    private const float OffsetToStickDeltaAngle = 210f;
    private const float OffsetToStickAngularSpeed = 290f;
    private const float OffsetToStickMagnitude = 380f;
    private const float OffsetToStickDeltaMagnitude = 450f;
    private const float OffsetToStickMagnitudeSpeed = 520f;
    private const float OffsetToInputXZ = 620f;

    [Header("Development - Screen Print History")]
    public DevBool IsScreenPrintingStickHistory;

    [Header("Development - Direction Trend")]
    public DevBool IsRotateDirectionTrendOverridden;
    [Tooltip("Set -1 = Anti-clockwise, 0 = Stopped, 1 = Clockwise")]
    public DevFloat RotateDirectionTrendOverride;

    [Header("Development - Misc")]
    public DevBool IsDebugLoggingStickHistory;
    public DevBool IsDebugLoggingBasicStats;

    [Header("Development - Tests")]
    public DevBool IsTestRunningEnabled;

    [Tooltip("After a certain number of samples per second " +
        "we'll start to read repeat values, so this limit is " +
        "set to a value below which we don't get repeat values " +
        "to work around this. " +
        "This setting doesn't actually change the read rate, " +
        "instead it is used to help discount for this situation occurring.")]
    public float ControllerSamplesPerSecondCap = 59f;

    /// <summary>
    /// Seconds of history summarised on each update. At 60 readings per second the default of 0.2
    /// covers about 12 readings.
    /// </summary>
    [Range(0.001f, 1f)]
    public float HistoryStatsTotalRequestedDuration = 0.2f;
    /// <summary>
    /// A one-sided trend counts as Certain rather than Uncertain when its capped
    /// transition-to-sample ratio is at or above this value.
    /// </summary>
    public float TransToSamplesRatioThreshold = 0.9f;
    [Range(1, 60)]
    public int ScreenPrintingHistoryNumberElements = 1;

    [Tooltip("The speed of the stick is calculated per second, this value adjusts " +
        "how that is *displayed* in the debug. So at 1, then " +
        "the values are per second, at 60 then they are at every " +
        "60th of a second.")]
    public DevFloat DebugOutputSpeedDivisor = 60f;

    /// <summary>
    /// Null until MyStart runs.
    /// </summary>
    private CircularArray<StickHistoryItem> StickHistoryCircularArray;
    private HistoryRotateStats CurrentHistoryStats = new HistoryRotateStats();

    /// <summary>
    /// Written only by UpdateHistoryStats, so the sign and duration getters report the state as of
    /// its last call.
    /// </summary>
    private RotateDirectionTrend mRotateDirectionTrend;
    private float mRotateDirectionTrendActiveDuration;

    /// <summary>
    /// Calling this again replaces the buffer, discarding all history, and resets the stored trend
    /// to Stopped.
    /// </summary>
    public void MyStart()
    {
        mRotateDirectionTrend = RotateDirectionTrend.Stopped;

        StickHistoryCircularArray = new CircularArray<StickHistoryItem>(StickHistoryArraySize);
    }

    public void AddToHistory(Vector2 axis2D)
    {
        float axis2DMagnitude = axis2D.magnitude;
        bool validAxis2DAngle = (axis2DMagnitude >= L3DStickCanSupplyValidAngleMagnitude);
        // SignedAngle from the stick to up gives right +90 and left -90. Moving the stick from up
        // to right therefore raises the angle, so clockwise turning yields positive deltas,
        // matching the Positive-means-clockwise mapping used later.
        float axis2DAngleSigned = !validAxis2DAngle ? 0f : Vector2.SignedAngle(axis2D, Vector2.up);

        StickHistoryItem previous;

        if (StickHistoryCircularArray.Count == 0)
        {
            // With no history, the reading acts as its own predecessor with zero magnitude. The
            // first sample therefore has zero angle change and a magnitude change equal to its
            // full magnitude.
            previous = new StickHistoryItem(axis2D, axis2DAngleSigned,
                0f, 0f, 0f, 0f, 0f, 0f);
        }
        else
        {
            previous = StickHistoryCircularArray.IndexFromHead(0);
            if (!validAxis2DAngle)
            {
                // A centred stick keeps the last valid angle, so releasing the stick does not
                // register as a turn back to zero.
                axis2DAngleSigned = previous.AngleSigned;
            }
        }

        // Time.deltaTime is taken as the gap since the previous reading.
        float deltaTime = Time.deltaTime;

        float deltaMagnitude = axis2DMagnitude - previous.Magnitude;
        // DeltaAngle wraps to the shortest signed step within -180..180: going from 170 to -170
        // gives +20, not -340.
        float deltaAngleSigned = Mathf.DeltaAngle(previous.AngleSigned, axis2DAngleSigned);

        // A zero frame time yields zero speeds instead of dividing by zero.
        float magnitudeSpeed = deltaTime > 0f ? (deltaMagnitude / deltaTime) : 0f;
        float angularSpeed = deltaTime > 0f ? (deltaAngleSigned / deltaTime) : 0f;

        StickHistoryItem newItem = new StickHistoryItem(
            axis2D, axis2DAngleSigned, deltaAngleSigned, angularSpeed, axis2DMagnitude,
            deltaMagnitude, magnitudeSpeed, deltaTime);

        StickHistoryCircularArray.Add(newItem);
    }

    public void UpdateHistoryStats()
    {
        // A trend matching the stored one adds this frame's time to the active duration. A
        // different trend resets the duration to zero and is stored immediately, so the duration
        // reads 0 on the first frame of a new trend.
        RotateDirectionTrend currentRotateDirectionTrend = UpdateHistoryStatsAndRotateDirectionTrend();

        if (currentRotateDirectionTrend == mRotateDirectionTrend)
        {
            mRotateDirectionTrendActiveDuration += Time.deltaTime;
        }
        else
        {
            mRotateDirectionTrendActiveDuration = 0f;
            mRotateDirectionTrend = currentRotateDirectionTrend;
        }

        if (IsScreenPrintingStickHistory)
        {
            DebugScreenPrint();
        }
        if (IsDebugLoggingStickHistory)
        {
            DebugLogging();
        }
        if (IsDebugLoggingBasicStats)
        {
            DebugLoggingBasicStats();
        }
    }

    /// <summary>
    /// Returns a zeroed item when the buffer is empty, so callers need no count check.
    /// </summary>
    public StickHistoryItem GetLatestItem()
    {
        if (StickHistoryCircularArray.Count == 0)
        {
            return new StickHistoryItem(Vector3.zero, 0f, 0f,
                0f, 0f, 0f, 0f, 0f);
        }
        else
        {
            return StickHistoryCircularArray.IndexFromHead(0);
        }
    }

    public void GenerateRotateAnalysisFromSummary(HistoryRotateSummary summary,
        HistoryRotateAnalysis analysis)
    {
        // Every division is guarded, so an empty or zero-length summary yields zeros, which the
        // classifier reads as Stopped. Example: 12 positive transitions over 0.2 s give 60 per
        // second.
        analysis.Negative.TransitionsPerSecond = (summary.NegativeSumDeltaAngle.Duration == 0f) ? 0f :
            (summary.NegativeSumDeltaAngle.Transitions / summary.NegativeSumDeltaAngle.Duration);

        analysis.Positive.TransitionsPerSecond = (summary.PositiveSumDeltaAngle.Duration == 0f) ? 0f :
            (summary.PositiveSumDeltaAngle.Transitions / summary.PositiveSumDeltaAngle.Duration);

        analysis.SamplesReviewedPerSecondUncapped = (summary.TotalActualDuration == 0f) ? 0f :
            summary.TotalActualSamplesReviewed / summary.TotalActualDuration;
        // Example: 11 samples over 0.2 s give 55 per second, both uncapped and capped. A rate of
        // 70 per second would be capped to 59 at the default setting.
        analysis.SamplesReviewedPerSecondCapped = Mathf.Min(analysis.SamplesReviewedPerSecondUncapped, 
            ControllerSamplesPerSecondCap);

        analysis.Negative.RatioTransitionsPerSecondToSamplesPerSecondUncapped =
            (analysis.SamplesReviewedPerSecondUncapped == 0f) ? 0f :
            analysis.Negative.TransitionsPerSecond / analysis.SamplesReviewedPerSecondUncapped;

        analysis.Positive.RatioTransitionsPerSecondToSamplesPerSecondUncapped =
            (analysis.SamplesReviewedPerSecondUncapped == 0f) ? 0f :
            analysis.Positive.TransitionsPerSecond / analysis.SamplesReviewedPerSecondUncapped;

        // Dividing by the capped rate raises the ratio when the controller reports faster than the
        // cap. Example: 60 transitions per second against 70 samples per second is 0.86 uncapped,
        // but 60/59, about 1.02, capped, which passes the default 0.9 threshold.
        analysis.Negative.RatioTransitionsPerSecondToSamplesPerSecondCapped =
            (analysis.SamplesReviewedPerSecondCapped == 0f) ? 0f :
            analysis.Negative.TransitionsPerSecond / analysis.SamplesReviewedPerSecondCapped;

        analysis.Positive.RatioTransitionsPerSecondToSamplesPerSecondCapped =
            (analysis.SamplesReviewedPerSecondCapped == 0f) ? 0f :
            analysis.Positive.TransitionsPerSecond / analysis.SamplesReviewedPerSecondCapped;

        // Gives average degrees per second while turning that way. The Negative side comes out
        // negative because its degrees are summed with their sign.
        analysis.Negative.SpeedPerSecond =
            (summary.NegativeSumDeltaAngle.Duration == 0f) ? 0f :
            summary.NegativeSumDeltaAngle.Deg / summary.NegativeSumDeltaAngle.Duration;

        analysis.Positive.SpeedPerSecond =
            (summary.PositiveSumDeltaAngle.Duration == 0f) ? 0f :
            summary.PositiveSumDeltaAngle.Deg / summary.PositiveSumDeltaAngle.Duration;
    }

    private RotateDirectionTrend UpdateHistoryStatsAndRotateDirectionTrend()
    {
        // The development override returns a fixed trend and skips gathering, so the shared stats
        // keep their last values while it is on.
        if (IsRotateDirectionTrendOverridden)
        {
            if (RotateDirectionTrendOverride == 0f)
            {
                return RotateDirectionTrend.Stopped;
            }
            else if (RotateDirectionTrendOverride < 0f)
            {
                return RotateDirectionTrend.AnticlockwiseCertain;
            }
            else
            {
                return RotateDirectionTrend.ClockwiseCertain;
            }
        }

        // Rebuilds the shared summary in place, so anyone holding the object from GetHistoryStats
        // sees the new numbers.
        GatherRotateHistorySummary(HistoryStatsTotalRequestedDuration, CurrentHistoryStats.Summary);

        HistoryRotateSummary summary = CurrentHistoryStats.Summary;
        HistoryRotateAnalysis analysis = CurrentHistoryStats.Analysis;

        GenerateRotateAnalysisFromSummary (summary, analysis);

        RotateDirectionTrend result;

        // Stopped
        //
        if (analysis.Negative.RatioTransitionsPerSecondToSamplesPerSecondCapped == 0f &&
            analysis.Positive.RatioTransitionsPerSecondToSamplesPerSecondCapped == 0f)
        {
            result = RotateDirectionTrend.Stopped;
        }

        // Due to floating point precision, we can't rely on zero
        // so to work around this we check for both not being zero
        //
        else if (analysis.Negative.RatioTransitionsPerSecondToSamplesPerSecondCapped != 0f &&
                 analysis.Positive.RatioTransitionsPerSecondToSamplesPerSecondCapped != 0f)
        {
            result = RotateDirectionTrend.Mixed;
        }

        // Approaching Anti-Clockwise
        else if (analysis.Negative.RatioTransitionsPerSecondToSamplesPerSecondCapped != 0f)
        {
            // With change on one side only, the ratio against the threshold decides between
            // Certain and Uncertain.
            if (analysis.Negative.RatioTransitionsPerSecondToSamplesPerSecondCapped >=
                TransToSamplesRatioThreshold)
            {
                result = RotateDirectionTrend.AnticlockwiseCertain;
            }
            else
            {
                result = RotateDirectionTrend.AnticlockwiseUncertain;
            }
        }

        // Approaching Clockwise
        else
        {
            if (analysis.Positive.RatioTransitionsPerSecondToSamplesPerSecondCapped >=
                TransToSamplesRatioThreshold)
            {
                result = RotateDirectionTrend.ClockwiseCertain;
            }
            else
            {
                result = RotateDirectionTrend.ClockwiseUncertain;
            }
        }

        return result;
    }

    /// <summary>
    /// Reads the stored trend rather than classifying afresh: -1 for anticlockwise, +1 for
    /// clockwise, and 0 for Stopped, Mixed and both Uncertain states.
    /// </summary>
    public float GetRotateDirectionTrendSign()
    {
        switch (mRotateDirectionTrend)
        {
            case RotateDirectionTrend.AnticlockwiseCertain:
                return -1f;

            case RotateDirectionTrend.ClockwiseCertain:
                return 1f;

            // Both uncertain and Mixed are zero
            //
            default:
                return 0f;
        }
    }

    public float GetRotateDirectionTrendActiveDuration()
    {
        return mRotateDirectionTrendActiveDuration;
    }

    /// <summary>
    /// Averages the stored per-reading speeds of the newest steps readings, without weighting by
    /// frame time. Both outputs are zero if there are fewer readings than steps. Example: angular
    /// speeds of 600 and 300 with steps 2 give 450.
    /// </summary>
    public void CalculateAverageSpeeds(int steps, out float averageAngularSpeed, out float averageMagnitudeSpeed)
    {
        if (StickHistoryCircularArray.Count < steps)
        {
            averageAngularSpeed = 0f;
            averageMagnitudeSpeed = 0f;
            return;
        }

        float sumAngularSpeed = 0f;
        float sumMagnitudeSpeed = 0f;
        for (int offset = 0; offset < steps; ++offset)
        {
            StickHistoryItem item = StickHistoryCircularArray.IndexFromHead(offset);
            sumAngularSpeed += item.AngularSpeed;
            sumMagnitudeSpeed += item.MagnitudeSpeed;
        }

        averageAngularSpeed = sumAngularSpeed / steps;
        averageMagnitudeSpeed = sumMagnitudeSpeed / steps;
    }

    /// <summary>
    /// Sums signed angle and magnitude changes from the newest reading back until
    /// minimumHistoricalDuration seconds are covered. Only the needed fraction of the reading that
    /// crosses the limit is taken.
    /// </summary>
    public void CalculateSumDeltas(float minimumHistoricalDuration, out float sumDeltaAngle, out float sumDeltaMagnitude)
    {
        sumDeltaAngle = 0f;
        sumDeltaMagnitude = 0f;
        int count = StickHistoryCircularArray.Count;
        if (count == 0)
        {
            return;
        }
        StickHistoryItem item = StickHistoryCircularArray.IndexFromHead(0);
        // If the newest reading alone spans the duration, or is the only one, its full deltas are
        // returned without scaling.
        if (item.DeltaTime >= minimumHistoricalDuration || count == 1)
        {
            sumDeltaAngle = item.DeltaAngleSigned;
            sumDeltaMagnitude = item.DeltaMagnitude;
            return;
        }
        float cumulativeHistoricalDuration = 0f;
        // Walks from newest to oldest. If the buffer runs out before the limit, the sums cover all
        // readings.
        for (int offset = 0; offset < count; ++offset)
        {
            item = StickHistoryCircularArray.IndexFromHead(offset);
            float nextCumulativeHistoricalDuration = cumulativeHistoricalDuration + item.DeltaTime;
            if (nextCumulativeHistoricalDuration >= minimumHistoricalDuration)
            {
                // Example: a 0.05 s limit with 0.02 s readings whose angle changes are 4, 4, 4.
                // The first two add 8 and reach 0.04 s, and the third contributes 0.01/0.02 of its
                // 4, giving 10.
                float potentialDeltaTime = minimumHistoricalDuration - cumulativeHistoricalDuration;
                float proportion = potentialDeltaTime / item.DeltaTime;
                cumulativeHistoricalDuration += potentialDeltaTime;
                sumDeltaAngle += item.DeltaAngleSigned * proportion;
                sumDeltaMagnitude += item.DeltaMagnitude * proportion;
                return;
            }
            else
            {
                cumulativeHistoricalDuration = nextCumulativeHistoricalDuration;
                sumDeltaAngle += item.DeltaAngleSigned;
                sumDeltaMagnitude += item.DeltaMagnitude;
            }
        }
    }

    /// <summary>
    /// Returns the live object that UpdateHistoryStats overwrites, not a copy.
    /// </summary>
    public HistoryRotateStats GetHistoryStats()
    {
        return CurrentHistoryStats;
    }

    public void GatherRotateHistorySummary(
        float totalRequestedDuration,
        HistoryRotateSummary historyRotateSummary)
    {
        // Totals are cleared first because the summary object is reused between calls.
        historyRotateSummary.TotalRequestedDuration = totalRequestedDuration;
        historyRotateSummary.NegativeSumDeltaAngle.Deg = 0f;
        historyRotateSummary.NegativeSumDeltaAngle.Duration = 0f;
        historyRotateSummary.NegativeSumDeltaAngle.Transitions = 0;
        historyRotateSummary.PositiveSumDeltaAngle.Deg = 0f;
        historyRotateSummary.PositiveSumDeltaAngle.Duration = 0f;
        historyRotateSummary.PositiveSumDeltaAngle.Transitions = 0;
        historyRotateSummary.UnaccountedRemainderDuration = 0f;

        int count = StickHistoryCircularArray.Count;

        // With one reading or none there is no change to measure. The totals stay zero, which
        // makes every derived rate zero and the trend Stopped.
        if (count <= 1)
        {
            historyRotateSummary.TotalActualDuration = 0f;
            historyRotateSummary.TotalActualSamplesReviewed = 0;
            return;
        }

        // Assumes the full window is covered. This is overwritten after the loop only if the
        // buffer runs out first.
        historyRotateSummary.TotalActualDuration = totalRequestedDuration;

        StickHistoryItem item;
        // Set once a reading with nonzero angle change has been met. Before that, zero-change
        // readings at the newest end build up the unaccounted time.
        bool initialZeroChangeInterval = false;
        // The open run: the angle change of the last nonzero reading met, and the seconds it
        // covers, including older unchanged readings that follow it in this walk.
        float previousDeltaAngle = 0f;
        float currentDeltaDuration = 0f;
        float cumulativeHistoricalDuration = 0f;

        // Walks from newest to oldest. Each nonzero reading starts a run that also absorbs the
        // older unchanged readings behind it. The run counts as one transition on its sign's side
        // when the next nonzero reading closes it. Example at 1/60 s per reading with changes 0,
        // +3, 0, 0, +2: the newest 1/60 s is unaccounted, the +3 run covers 3/60 s, and the +2 run
        // stays open.
        for (int offset = 0; offset < count; ++offset)
        {
            item = StickHistoryCircularArray.IndexFromHead(offset);
            float deltaAngle = item.DeltaAngleSigned;

            float nextCumulativeHistoricalDuration = cumulativeHistoricalDuration + item.DeltaTime;
            if (nextCumulativeHistoricalDuration >= totalRequestedDuration)
            {
                // this will end the loop, so we need to do the last processing too
                //
                float potentialDeltaTime = totalRequestedDuration - cumulativeHistoricalDuration;
                // Only the part of this reading inside the window counts. Example: with 0.19 s
                // already covered and a 0.2 s window, a 1/60 s reading adds 0.01 s, a proportion
                // of 0.6, and the same share of its angle change.
                float proportion = potentialDeltaTime / item.DeltaTime;
                cumulativeHistoricalDuration += potentialDeltaTime;

                float potentialDeltaAngle = deltaAngle * proportion;

                bool zeroDeltaAngleInterval = (item.DeltaAngleSigned == 0f);

                // A zero-change reading at the edge closes the open run and adds its in-window
                // time to it. With no run open, that time goes to the unaccounted total.
                if (zeroDeltaAngleInterval)
                {
                    if (previousDeltaAngle > 0f)
                    {
                        ++historyRotateSummary.PositiveSumDeltaAngle.Transitions;
                        historyRotateSummary.PositiveSumDeltaAngle.Duration +=
                            currentDeltaDuration + potentialDeltaTime;
                        historyRotateSummary.PositiveSumDeltaAngle.Deg +=
                            previousDeltaAngle + potentialDeltaAngle;
                    }
                    else if (previousDeltaAngle < 0f)
                    {
                        ++historyRotateSummary.NegativeSumDeltaAngle.Transitions;
                        historyRotateSummary.NegativeSumDeltaAngle.Duration +=
                            currentDeltaDuration + potentialDeltaTime;
                        historyRotateSummary.NegativeSumDeltaAngle.Deg +=
                            previousDeltaAngle + potentialDeltaAngle;
                    }
                    else if (previousDeltaAngle == 0f)
                    {
                        historyRotateSummary.UnaccountedRemainderDuration += 
                            currentDeltaDuration + potentialDeltaTime;
                    }
                }
                else
                {
                    // When the first nonzero reading falls at the edge, the unchanged time so far
                    // becomes unaccounted and the run starts empty.
                    if (!initialZeroChangeInterval)
                    {
                        initialZeroChangeInterval = true;
                        historyRotateSummary.UnaccountedRemainderDuration = currentDeltaDuration;
                        currentDeltaDuration = 0f;
                    }

                    // A sign flip closes the open run on its own side before the edge reading is
                    // counted.
                    if (previousDeltaAngle > 0f && item.DeltaAngleSigned < 0f)
                    {
                        ++historyRotateSummary.PositiveSumDeltaAngle.Transitions;
                        historyRotateSummary.PositiveSumDeltaAngle.Duration += currentDeltaDuration;
                        historyRotateSummary.PositiveSumDeltaAngle.Deg += previousDeltaAngle;
                        previousDeltaAngle = 0f;
                        currentDeltaDuration = 0f;
                    }
                    else if (previousDeltaAngle < 0f && item.DeltaAngleSigned > 0f)
                    {
                        ++historyRotateSummary.NegativeSumDeltaAngle.Transitions;
                        historyRotateSummary.NegativeSumDeltaAngle.Duration += currentDeltaDuration;
                        historyRotateSummary.NegativeSumDeltaAngle.Deg += previousDeltaAngle;
                        previousDeltaAngle = 0f;
                        currentDeltaDuration = 0f;
                    }

                    // The edge reading is counted together with any open run of the same sign, so
                    // the two make a single transition.
                    if (item.DeltaAngleSigned > 0f)
                    {
                        ++historyRotateSummary.PositiveSumDeltaAngle.Transitions;
                        historyRotateSummary.PositiveSumDeltaAngle.Duration +=
                            currentDeltaDuration + potentialDeltaTime;
                        historyRotateSummary.PositiveSumDeltaAngle.Deg +=
                            previousDeltaAngle + potentialDeltaAngle;
                    }
                    else if (item.DeltaAngleSigned < 0f)
                    {
                        ++historyRotateSummary.NegativeSumDeltaAngle.Transitions;
                        historyRotateSummary.NegativeSumDeltaAngle.Duration +=
                            currentDeltaDuration + potentialDeltaTime;
                        historyRotateSummary.NegativeSumDeltaAngle.Deg +=
                            previousDeltaAngle + potentialDeltaAngle;
                    }
                }

                // Counts the whole readings before the edge one. Example: with 1/60 s readings and
                // a 0.2 s window, exact arithmetic gives offset 11, meaning 11 samples over 0.2 s,
                // or 55 per second.
                historyRotateSummary.TotalActualSamplesReviewed = offset;
                return;
            }
            else
            {
                cumulativeHistoricalDuration = nextCumulativeHistoricalDuration;

                bool zeroDeltaAngleInterval = (item.DeltaAngleSigned == 0f);

                if (zeroDeltaAngleInterval)
                {
                    // An unchanged reading extends the open run or, before any change has been
                    // met, the unaccounted span.
                    currentDeltaDuration += item.DeltaTime;
                }
                else
                {
                    if (!initialZeroChangeInterval)
                    {
                        initialZeroChangeInterval = true;
                        // Everything before the first change was unchanged time at the newest end.
                        historyRotateSummary.UnaccountedRemainderDuration = currentDeltaDuration;
                    }
                    else
                    {
                        if (previousDeltaAngle > 0f)
                        {
                            ++historyRotateSummary.PositiveSumDeltaAngle.Transitions;
                            historyRotateSummary.PositiveSumDeltaAngle.Duration += currentDeltaDuration;
                            historyRotateSummary.PositiveSumDeltaAngle.Deg += previousDeltaAngle;
                        }
                        else if (previousDeltaAngle < 0f)
                        {
                            ++historyRotateSummary.NegativeSumDeltaAngle.Transitions;
                            historyRotateSummary.NegativeSumDeltaAngle.Duration += currentDeltaDuration;
                            historyRotateSummary.NegativeSumDeltaAngle.Deg += previousDeltaAngle;
                        }
                        else if (previousDeltaAngle == 0f)
                        {
                            // don't accumulate these zero delta chunks, they are valid noise
                            // because of the rate at which the controller reports in the OS
                            //
                        }
                    }

                    // This reading opens the next run.
                    previousDeltaAngle = item.DeltaAngleSigned;
                    currentDeltaDuration = item.DeltaTime;
                }
            }
        }

        // Reached only when the buffered readings span less than the window, so the totals cover
        // all of them.
        historyRotateSummary.TotalActualDuration = cumulativeHistoricalDuration;
        historyRotateSummary.TotalActualSamplesReviewed = count;
    }

    public void DebugScreenPrint()
    {
        // Builds layout positions and display values from the shared stats, scaling per-second
        // rates by 1/60. It then picks a label and colour for the stored trend.
        const float x = 10f;
        float y = 80f;
        const float step = 12f;
        const float DebugOutputSpeedScale = 1f / 60f;

        Color defaultColour = DevColours.Cyan;

        int historyNumberToPrint = Mathf.Min(
            ScreenPrintingHistoryNumberElements, StickHistoryCircularArray.Count);

        // History
        //
        y += step; // header
        y += step; // separator

        for (int offset = 0; offset < historyNumberToPrint; ++offset)
        {
            StickHistoryItem item = StickHistoryCircularArray.IndexFromHead(offset);
        }
        y += step * (historyNumberToPrint + 1); // +1 for header

        // Controller Sample Rate
        //
        float totalBufferDuration = CalculateTotalBufferDuration();

        y += step; // header
        y += step; // separator

        float uncappedSampleReadsPerSecond =
            CurrentHistoryStats.Analysis.SamplesReviewedPerSecondUncapped *
                DebugOutputSpeedScale;

        float stickAngularSpeedPerSecondNegative =
            CurrentHistoryStats.Analysis.Negative.SpeedPerSecond *
                DebugOutputSpeedScale;

        float stickAngularSpeedPerSecondPositive =
            CurrentHistoryStats.Analysis.Positive.SpeedPerSecond *
                DebugOutputSpeedScale;

        float negativeDeltaAngleTransitionsPerSecond =
            CurrentHistoryStats.Summary.NegativeSumDeltaAngle.Transitions == 0 ? 0f :
            (CurrentHistoryStats.Summary.NegativeSumDeltaAngle.Transitions /
                CurrentHistoryStats.Summary.NegativeSumDeltaAngle.Duration *
                DebugOutputSpeedScale);

        float positiveDeltaAngleTransitionsPerSecond =
            CurrentHistoryStats.Summary.PositiveSumDeltaAngle.Transitions == 0 ? 0f :
            (CurrentHistoryStats.Summary.PositiveSumDeltaAngle.Transitions /
                CurrentHistoryStats.Summary.PositiveSumDeltaAngle.Duration *
                DebugOutputSpeedScale);

        // Gives transitions per reviewed sample, a per-sample counterpart to the analysis ratios.
        float negativeTransitionsPerAngleReadRatio =
            CurrentHistoryStats.Summary.TotalActualSamplesReviewed == 0f ? 0f :
            (CurrentHistoryStats.Summary.NegativeSumDeltaAngle.Transitions /
                (float)CurrentHistoryStats.Summary.TotalActualSamplesReviewed);

        float positiveTransitionsPerAngleReadRatio =
            CurrentHistoryStats.Summary.TotalActualSamplesReviewed == 0f ? 0f :
            (CurrentHistoryStats.Summary.PositiveSumDeltaAngle.Transitions /
                (float)CurrentHistoryStats.Summary.TotalActualSamplesReviewed);

        y += step;

        float totalDurationAccountedFor =
            CurrentHistoryStats.Summary.NegativeSumDeltaAngle.Duration +
                CurrentHistoryStats.Summary.PositiveSumDeltaAngle.Duration +
                CurrentHistoryStats.Summary.UnaccountedRemainderDuration;

        float totalTransitionSamples =
            CurrentHistoryStats.Summary.NegativeSumDeltaAngle.Transitions +
                CurrentHistoryStats.Summary.PositiveSumDeltaAngle.Transitions;

        string currentStickState;
        Color currentStickStateColour;

        switch(mRotateDirectionTrend)
        {
            case RotateDirectionTrend.Stopped:
                currentStickState = "Stopped";
                currentStickStateColour = DevColours.Grey50;
                break;

            case RotateDirectionTrend.Mixed:
                currentStickState = "Mixed +/-";
                currentStickStateColour = DevColours.Blue;
                break;

            case RotateDirectionTrend.AnticlockwiseUncertain:
                currentStickState = "Anti-clockwise (uncertain)";
                currentStickStateColour = DevColours.BlueLight;
                break;

            case RotateDirectionTrend.ClockwiseUncertain:
                currentStickState = "Clockwise (uncertain)";
                currentStickStateColour = DevColours.BlueLight;
                break;

            case RotateDirectionTrend.AnticlockwiseCertain:
                currentStickState = "Anti-clockwise";
                currentStickStateColour = DevColours.Red;
                break;

            case RotateDirectionTrend.ClockwiseCertain:
                currentStickState = "Clockwise";
                currentStickStateColour = DevColours.Green;
                break;

            default:
                currentStickState = "[ERROR]";
                currentStickStateColour = DevColours.Magenta;
                break;
        }

        // The sign replaces the label. Mixed and Uncertain states read as 0 == Stopped but keep
        // the colour chosen above.
        float sign = GetRotateDirectionTrendSign();
        if (sign == 0f)
        {
            currentStickState = "0 == Stopped";
        }
        else if (sign > 0f)
        {
            currentStickState = "+1 == Clockwise";
            currentStickStateColour = DevColours.Green;
        }
        else
        {
            currentStickState = "-1 == Anti-clockwise";
            currentStickStateColour = DevColours.Red;
        }
    }

    /// <summary>
    /// Total seconds spanned by all buffered readings, independent of the stats window.
    /// </summary>
    private float CalculateTotalBufferDuration()
    {
        int count = StickHistoryCircularArray.Count;
        float result = 0f;
        for (int offset = 0; offset < count; ++offset)
        {
            StickHistoryItem item = StickHistoryCircularArray.IndexFromHead(offset);
            result += item.DeltaTime;
        }
        return result;
    }

    // Debug Methods
    //
    public void DebugLogging()
    {
        int count = StickHistoryCircularArray.Count;
        if (count == 0)
        {
            return;
        }

        // Averages over the newest two to five readings. Any average lacking enough readings comes
        // back as zero.
        float avg2a, avg2m;
        CalculateAverageSpeeds(2, out avg2a, out avg2m);
        float avg3a, avg3m;
        CalculateAverageSpeeds(3, out avg3a, out avg3m);
        float avg4a, avg4m;
        CalculateAverageSpeeds(4, out avg4a, out avg4m);
        float avg5a, avg5m;
        CalculateAverageSpeeds(5, out avg5a, out avg5m);

        // At the default divisor of 60, a speed of 600 degrees per second prints as 10.
        avg2a /= DebugOutputSpeedDivisor;
        avg2m /= DebugOutputSpeedDivisor;
        avg3a /= DebugOutputSpeedDivisor;
        avg3m /= DebugOutputSpeedDivisor;
        avg4a /= DebugOutputSpeedDivisor;
        avg4m /= DebugOutputSpeedDivisor;
        avg5a /= DebugOutputSpeedDivisor;
        avg5m /= DebugOutputSpeedDivisor;

        // 60fps as input assumption throughout
        //
        float sumDeltaAngle1, sumDeltaMagnitude1;
        // The windows span one, two and four 60 Hz frames.
        CalculateSumDeltas(0.016666668f, out sumDeltaAngle1, out sumDeltaMagnitude1);
        float sumDeltaAngle2, sumDeltaMagnitude2;
        CalculateSumDeltas(0.033333335f, out sumDeltaAngle2, out sumDeltaMagnitude2);
        float sumDeltaAngle4, sumDeltaMagnitude4;
        CalculateSumDeltas(0.06666667f, out sumDeltaAngle4, out sumDeltaMagnitude4);

        StickHistoryItem head = StickHistoryCircularArray.IndexFromHead(0);
    }

    public void DebugLoggingBasicStats()
    {
        if (StickHistoryCircularArray.Count == 0)
        {
            return;
        }

        StickHistoryItem item = StickHistoryCircularArray.IndexFromHead(0);
    }
}
