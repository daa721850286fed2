/*
 * A mega quill that must be attacked at a chain of positions taken from the children of
 * AttackSequenceHolder. Each AttackedEvent before the last position sets off that position's
 * explosion, plays a sound and an effect, and moves the quill and the next-position indicator one
 * step on. The attack at the last position disables the colliders, marks the quill used and
 * triggers the reward animation. Update runs only after that, polling animation end flags to spawn
 * the reward and then hide the quill. DoReset returns to the first position and keeps everything
 * hidden once the quill is used.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MegaQuillExploder : MonoBehaviour, IResettable, IMegaQuillCache
{
    /// <summary>
    /// Pairs one sequence position with the explosion placed at it; the last position gets no
    /// explosion.
    /// </summary>
    private class AttackSequenceItem
    {
        public Transform Transform;
        public QuillExplosion QuillExplosion;
    }

    public bool HasBeenUsed { get; set; }

    public SpawnReward SpawnRewardOnAttacked;
    public Vector3 SpawnRewardOffset;
    public QuillExplosion OnAttackedExplosionPrefab;
    public AK.Wwise.Event OnAttackedAKEvent;
    public AK.Wwise.Event OnRewardAKEvent;
    public GameObject OnAttackedFX;
    public GameObject AttackableQuill;

    [FormerlySerializedAs("IdealJumpFromPosition")]
    public Transform LastAttackedPosition;

    public Transform NextAttackPositionIndicator;
    public Vector3 IdealJumpFromPositionOffset;
    public Transform AttackSequenceHolder;

    private ObjectEventDispatcher mObjectEventDispatcher;
    private AttackableCollider[] mAttackableColliders;
    private int mCurrentAttackSequenceIndex;
    private AttackSequenceItem[] mAttackSequence;
    private Animator mAnimator;
    private AnimationEventHandler mAnimationEventHandler;

    private static readonly int sRewardHash = Animator.StringToHash("reward");
    private static readonly string sRewardEndFlag = "RewardEnd";
    private static readonly string sSpawnRewardFlag = "SpawnReward";

    private void Awake()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mAttackableColliders = this.GetComponentsInChildrenWithAssert<AttackableCollider>(false);
        mAnimator = this.GetComponentInChildrenWithAssert<Animator>(false);
        mAnimationEventHandler = mAnimator.GetComponentWithAssert<AnimationEventHandler>();

        // One item per child of AttackSequenceHolder, in hierarchy order. With three children,
        // explosions are created only under children 0 and 1, because an attack at the last
        // position gives the reward instead.
        mAttackSequence = new AttackSequenceItem[AttackSequenceHolder.childCount];
        for (int i = 0; i < mAttackSequence.Length; i++)
        {
            mAttackSequence[i] = new AttackSequenceItem { Transform = AttackSequenceHolder.GetChild(i) };
            if (i < mAttackSequence.Length - 1)
            {
                mAttackSequence[i].QuillExplosion = Instantiate(OnAttackedExplosionPrefab, mAttackSequence[i].Transform);
            }
        }

        HasBeenUsed = false;
        mCurrentAttackSequenceIndex = 0;
        mObjectEventDispatcher.Subscribe<AttackedEvent>(OnAttacked);
    }

    private void Start()
    {
        MoveToAttackPosition();
        // Update is only needed to watch the reward animation, so the component stays disabled
        // until the final attack.
        enabled = false;
    }

    private void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<AttackedEvent>(OnAttacked);
    }

    void Update()
    {
        if (mAnimationEventHandler.IsEndFlagSet(sSpawnRewardFlag))
        {
            SpawnReward();
        }

        if (mAnimationEventHandler.IsEndFlagSet(sRewardEndFlag))
        {
            Despawn();
        }
    }

    public void DoReset()
    {
        for (int i = 0; i < mAttackableColliders.Length; i++)
        {
            mAttackableColliders[i].gameObject.SetActive(!HasBeenUsed);
        }

        AttackableQuill.SetActive(!HasBeenUsed);
        mCurrentAttackSequenceIndex = 0;
        NextAttackPositionIndicator.gameObject.SetActive(!HasBeenUsed);
        MoveToAttackPosition();
        enabled = false;
    }

    private void MoveToAttackPosition()
    {
        AttackableQuill.transform.position = mAttackSequence[mCurrentAttackSequenceIndex].Transform.position;
        if (mCurrentAttackSequenceIndex < mAttackSequence.Length - 1)
        {
            NextAttackPositionIndicator.transform.position = mAttackSequence[mCurrentAttackSequenceIndex + 1].Transform.position;
        }
        else
        {
            // At the final position there is no next one to point to, so the indicator is hidden.
            NextAttackPositionIndicator.gameObject.SetActive(false);
        }
    }

    private void SpawnReward()
    {
        SpawnRewardOnAttacked.EnableReward(AttackableQuill.transform.position + SpawnRewardOffset);
    }

    private void Despawn()
    {
        AttackableQuill.SetActive(false);
    }

    private void OnAttacked(AttackedEvent obj)
    {
        LastAttackedPosition.position = AttackableQuill.transform.position + IdealJumpFromPositionOffset;
        // Example with three positions: attacks at index 0 and 1 explode and advance, and the
        // attack at index 2 takes the reward branch.
        if (mCurrentAttackSequenceIndex < mAttackSequence.Length - 1)
        {
            mAttackSequence[mCurrentAttackSequenceIndex].QuillExplosion.SpawnQuillExplosion();
            mCurrentAttackSequenceIndex++;
            if (OnAttackedAKEvent.IsValid())
            {
                OnAttackedAKEvent.Post(LastAttackedPosition.gameObject);
            }

            PlayFX(OnAttackedFX, LastAttackedPosition);

            MoveToAttackPosition();
        }
        else
        {
            if (OnRewardAKEvent.IsValid())
            {
                OnRewardAKEvent.Post(LastAttackedPosition.gameObject);
            }
            for (int i = 0; i < mAttackableColliders.Length; i++)
            {
                mAttackableColliders[i].gameObject.SetActive(false);
            }
            // Once HasBeenUsed is set, later DoReset calls keep the colliders, the quill and the
            // indicator hidden.
            HasBeenUsed = true;
            mAnimator.SetTrigger(sRewardHash);
            enabled = true;
        }
    }

    /// <summary>
    /// Takes the effect from the pool at the parent's position and rotation; a null effect plays
    /// nothing.
    /// </summary>
    protected virtual void PlayFX(GameObject effect, Transform transformParent)
    {
        if (effect != null)
        {
            PoolableGameObject poolable = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
                                effect, transformParent.position, transformParent.rotation, null);
        }
    }

    public bool GetHasBeenUsed()
    {
        return HasBeenUsed;
    }

    public void SetHasBeenUsed(bool hasBeenUsed)
    {
        HasBeenUsed = hasBeenUsed;
    }
}
