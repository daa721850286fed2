using UnityEngine;

public class CSVReader : MonoBehaviour
{
}
