/*
 * Empty MonoBehaviour with no fields or methods; attaching it adds no behaviour.
 */
using UnityEngine;
using TMPro;

public class TestPlayerForce : MonoBehaviour { }
