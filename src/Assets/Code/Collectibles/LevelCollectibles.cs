/*
 * Inspector-only component that holds a start value, a count, a parent transform and a prefab for
 * each kind of collectible in a level. It has no methods of its own, so the numbers mean only what
 * the code reading them makes of them.
 */
using UnityEngine;

public class LevelCollectibles : MonoBehaviour
{
    public int pagiesStart = 2;
    public int pagiesCount = 25;
    public int coinsStart = 0;
    public int coinsCount = 200;
    public int trowzaTokensStart = 0;
    public int trowzaTokensCount = 1;
    public int transformTokensStart = 0;
    public int transformTokensCount = 1;
    public int healthExtenderStart = 0;
    public int healthExtenderCount = 1;
    public int specialExtenderStart = 0;
    public int specialExtenderCount = 1;
    public int ghostWritersStart = 0;
    public int ghostWritersCount = 5;
    public Transform pagies;
    public GameObject pagiePrefab;
    public Transform coins;
    public GameObject coinPrefab;
    public Transform trowzaTokens;
    public GameObject trowzaTokenPrefab;
    public Transform transformTokens;
    public GameObject transformTokenPrefab;
    public Transform healthExtenderTokens;
    public GameObject healthExtenderTokenPrefab;
    public Transform specialExtenderTokens;
    public GameObject specialExtenderTokenPrefab;

    public Transform ghostWriters;
    /// <summary>
    /// Sized for five prefabs to match the default ghostWritersCount of 5, but the array length is
    /// not tied to that count.
    /// </summary>
    public GameObject[] ghostWriterPrefab = new GameObject[5];
}
