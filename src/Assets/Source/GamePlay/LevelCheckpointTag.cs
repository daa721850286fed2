/*
 * Asset that labels LevelCheckpoints for tag lookups, created from the Tags/LevelCheckpointTag
 * menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelCheckpointTag", menuName = "Tags/LevelCheckpointTag")]
public class LevelCheckpointTag : Tag
{
}
