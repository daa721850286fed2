/*
 * Listens to two trigger channels. The enter-level trigger starts the Pagie interaction for a
 * player-tagged collider that carries PlayerLogic. The engage-player trigger sets the animator
 * bool IsEngagingPlayer to true on entry and false on exit. Leaving the enter-level trigger does
 * nothing, so an interaction that has started is not cancelled by walking out.
 */
using UnityEngine;
using NodeCanvas.StateMachines;

[RequireComponent(typeof(FSMOwner))]
[RequireComponent(typeof(LevelEntranceEnemyPagieInteractionController))]
public class LevelEntranceEnemyPagieInteractionTrigger : MonoBehaviour,
    ITriggerEventReceiver<LevelEntranceEnemyPagieEnterLevelTriggerEventSender, LevelEntranceEnemyPagieInteractionTrigger>,
    ITriggerEventReceiver<LevelEntranceEnemyPagieEngagePlayerTriggerEventSender, LevelEntranceEnemyPagieInteractionTrigger>
{
    /// <summary>
    /// Hashed once and shared by all instances.
    /// </summary>
    private static readonly int sEngagePlayerHash = Animator.StringToHash("IsEngagingPlayer");

    private LevelEntranceEnemyPagieInteractionController mInteractionController;
    private Animator mAnimator;

    private void Awake()
    {
        mInteractionController = this.GetComponentWithAssert<LevelEntranceEnemyPagieInteractionController>();
        // The Animator may sit on a child object.
        mAnimator = this.GetComponentInChildrenWithAssert<Animator>();
    }

    public void OnTriggerEnterEvent(Collider collider, LevelEntranceEnemyPagieEnterLevelTriggerEventSender sender)
    {
        if(!collider.gameObject.CompareTag(Tags.TagPlayer))
            return;

        PlayerLogic player = collider.GetComponent<PlayerLogic>();

        // The tag alone is not enough: PlayerLogic must be on the collider's own object.
        if(!player)
            return;

        mInteractionController.StartInteraction(player);
    }

    public void OnTriggerExitEvent(Collider collider, LevelEntranceEnemyPagieEnterLevelTriggerEventSender sender)
    {
    }

    public void OnTriggerEnterEvent(Collider collider, LevelEntranceEnemyPagieEngagePlayerTriggerEventSender sender)
    {
        if(!collider.gameObject.CompareTag(Tags.TagPlayer))
            return;

        // Only player-tagged colliders change the bool, so other objects passing through leave the
        // animation untouched.
        mAnimator.SetBool(sEngagePlayerHash, true);
    }

    public void OnTriggerExitEvent(Collider collider, LevelEntranceEnemyPagieEngagePlayerTriggerEventSender sender)
    {
        if(!collider.gameObject.CompareTag(Tags.TagPlayer))
            return;

        mAnimator.SetBool(sEngagePlayerHash, false);
    }
}
