/*
 * Connects the secret hint detector's collider events to PlayerSecretHintDetector.
 */
using UnityEngine;

public class PlayerSecretHintDetectorTriggerEventSender : TriggerEventSender<PlayerSecretHintDetectorTriggerEventSender, PlayerSecretHintDetector>
{

}
