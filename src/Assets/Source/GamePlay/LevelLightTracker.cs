/*
 * Registry of live LevelLights. GetLightsWithTag fills the given list with registered lights that
 * carry at least one of the given tags.
 */
using System.Collections.Generic;

public class LevelLightTracker : ComponentTracker<LevelLightTracker, LevelLight>
{
    private struct FindWithTagsMatch : IComponentMatch<LevelLight>
    {
        public List<LevelLightTag> Tags;

        public bool Match(LevelLight levelLight)
        {
            // An empty tag list matches no light.
            for (int i = 0; i < Tags.Count; ++i)
            {
                if (levelLight.HasTag(Tags[i]))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public void GetLightsWithTag(List<LevelLight> list, List<LevelLightTag> tags)
    {
        FindAll(list, new FindWithTagsMatch { Tags = tags });
    }
}
