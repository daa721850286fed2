/*
 * Concrete TriggerEventSender typed for CrabPunch receivers; it adds no members.
 */
using UnityEngine;

public class CrabPunchTriggerEventSender : TriggerEventSender<CrabPunchTriggerEventSender, CrabPunch>
{
}
