/*
 * Trigger volume forwarding enter and exit events to StrengthTest.
 */
using UnityEngine;

public class StrengthTestAlertArea : TriggerEventSender<StrengthTestAlertArea, StrengthTest>
{
}
