/*
 * Describes a controller vibration effect as a set of configs, each tagged with a RumbleConfig
 * kind and driven either by a start-to-end tween or by two animation curves. When the asset is
 * enabled, every config caches a duration taken from its curves, which curve-driven playback uses
 * to know when a one-shot effect ends.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RumbleData.asset", menuName = "Briveria/Create Rumble Data", order = 1000)]
public class RumbleData : ScriptableObject
{
    public enum RumbleConfig
    {
        Default = 0,		
        Xbox = 1,			
        PS4 = 2,
        Switch = 3,
        Weak = 4,
    }
    
    public enum RumbleMethod
    {
        Tween,
        AnimationCurve,
    }

    [System.Serializable]
    public class ConfigData
    {
        public RumbleConfig Config;
        public RumbleMethod Method;

        public TweenParams TweenParams;
        public float CoarseIntensityStart = 1.0f;
        public float CoarseIntensityEnd = 0.25f;
        public float FineIntensityStart = 1.0f;
        public float FineIntensityEnd = 0.25f;

        public AnimationCurve CourseAnimationCurve = new AnimationCurve();
        public AnimationCurve FineAnimationCurve = new AnimationCurve();

        public float Duration { get; private set; }

        /// <summary>
        /// Duration is the later of the two curves' last key times, or 0 for an empty curve; for
        /// example, a coarse curve ending at 0.5 and a fine curve ending at 0.8 give 0.8. It only
        /// changes when this method runs, so later curve edits leave it stale.
        /// </summary>
        public void CacheDuration()
        {
            Duration = Mathf.Max(CourseAnimationCurve.length > 0 ? CourseAnimationCurve.keys[CourseAnimationCurve.length - 1].time : 0f, FineAnimationCurve.length > 0 ? FineAnimationCurve.keys[FineAnimationCurve.length - 1].time : 0f);
        }
    }

    public ConfigData[] Configs;

    /// <summary>
    /// Configs must be non-null here because each entry is dereferenced.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < Configs.Length; i++)
		{
			Configs[i].CacheDuration();
		}
    }
}
