/*
 * Drives the main blob during play: it attaches gun visuals to the Spine skeleton, turns to face
 * the current target, fires on touch, and reacts to game messages with animations, effects and
 * vibration. Touches reach Shoot through GameInputCapture.OnTouchDown. Targeting changes go
 * through ChangeTarget, which restarts one coroutine that waits out the shot cooldown, any death
 * state and a running shot animation before it turns the blob and plays aim effects. The flags
 * mainBlobVisuallyDead, inShootAnimation and nextTimeCanShoot are shared by these paths and gate
 * both shooting and re-aiming.
 */
using System.Collections;
using System.Collections.Generic;
using Product.Effects;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine;
using Spine.Unity;
using Zaltarex;
using Zaltarex.Animation;
using Zaltarex.Gameplay.UI;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;
using Zaltarex.UI;
using Zaltarex.Utils;
using Zaltarex.UX;

namespace Product.Gameplay
{
    public class MainBlobController : MonoBehaviour, IMessageHandler, ITargetModel
    {
        [SerializeField] private Transform gunMuzzle;
        [SerializeField] private SkeletonAttachmentsUtility skeletonAttacher;
        private Skeleton mainBlobSkeleton;
        /// <summary>
        /// Cooldown between shots, in seconds. Shoot adds it to Time.time to set nextTimeCanShoot.
        /// </summary>
        [SerializeField] private float minimalShootDelay;

        [Header("Gun")]
        [SerializeField] private SkeletonAnimationPlayer animationPlayer;
        [SerializeField] private MainBlobMenuAnimationController menuAnimator;
        [SpineSlot(dataField = "animationPlayer")]
        public string gunSlotOver;
        [SpineSlot(dataField = "animationPlayer")]
        public string gunSlotUnder;
        
        [SpineAttachment(slotField = "gunSlotOver")]
        public string gunAttachmentOver;
        [SpineAttachment(slotField = "gunSlotUnder")]
        public string gunAttachmentUnder;
        
        [Header("Animations")]
        [SpineAnimation(dataField = "animationPlayer")]
        [SerializeField] private string equipGunAnimation;
        [SpineAnimation(dataField = "animationPlayer")]
        [SerializeField] private string shootAnimation;
        [SpineAnimation(dataField = "animationPlayer")]
        [SerializeField] private string gameStartAnimation;
        [SerializeField] private EffectsPlayer gameStartedEffects;
        [SpineAnimation(dataField = "animationPlayer")]
        [SerializeField] private string continueAnimation;

        [Header("Aim Effects")]
        [SerializeField] private EffectsPlayer aimAtMonsterEffect;
        [SerializeField] private EffectsPlayer aimAtBlobEffect;
        [SerializeField] private EffectsPlayer noTargetEffects;
        
        [Header("Death Effects")]
        [SerializeField] private EffectsPlayer shotBlobEffect;
        [SerializeField] private EffectsPlayer eatenByMonsterAnim;
        [SerializeField] private LineRendererEffect aimLine;

        [SerializeField] private Vibration eatenByMonsterVibration = Vibration.SHORT_BUZZ_33;
        [SerializeField] private Vibration shotBlobVibration = Vibration.SHARP_CLICK_66;

        private GunEffectsController gunEffect;
        public GunModel testGun;

        private GameRunModel gameRunModel;
        private TargetingModel targetingModel;
        private EquippedGunModel equippedGunModel;

        /// <summary>
        /// Resolved once in Start from the slot names, before any equip handler is subscribed.
        /// </summary>
        private int gunSlotIndexOver;
        private int gunSlotIndexUnder;
        private SpineIKMatcher gunAimIKMatcher;
        /// <summary>
        /// True from a shot until the shoot animation completes or the blob turns.
        /// DelayedChangeTarget waits on it when the angle is unchanged.
        /// </summary>
        private bool inShootAnimation = false;
        /// <summary>
        /// Angle last applied by TurnBlobTowardsTarget, in degrees from Vector2.right.
        /// </summary>
        private float currentAngle;

        /// <summary>
        /// The single pending re-aim coroutine. A new target change stops it before starting
        /// another.
        /// </summary>
        private Coroutine aimCoroutine;
        
        /// <summary>
        /// Last values passed to ChangeTarget, used to drop repeated identical reports. They start
        /// at 0, false and false, so a first report with exactly those values is dropped as well.
        /// </summary>
        private float lastReportedAngle;
        private bool lastReportedHasTarget;
        private bool lastReportedIsFriendly;

        /// <summary>
        /// Set by the shot-blob and eaten-by-monster messages. It is cleared when the continue
        /// animation completes or when a menu is entered, and re-aiming waits while it is set.
        /// </summary>
        private bool mainBlobVisuallyDead;
        /// <summary>
        /// Time.time before which touches are ignored and re-aiming is delayed.
        /// </summary>
        private float nextTimeCanShoot;

        /// <summary>
        /// Runs as a coroutine. It resolves services, subscribes to messages, input, targeting and
        /// animation events, then waits one frame and equips the current gun without playing the
        /// equip animation.
        /// </summary>
        protected IEnumerator Start()
        {
	    gameRunModel = ServiceLocator.Get<GameRunModel>();
            targetingModel = ServiceLocator.Get<TargetingModel>();
            equippedGunModel = ServiceLocator.Get<EquippedGunModel>();
            
            GlobalMessagesHub.Instance.Subscribe<GameStartedMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<MainBlobShotBlobMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<MainBlobEatenByMonsterMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RequestContinueStageMessage>(this);

            gunAimIKMatcher = GetComponent<SpineIKMatcher>();
            
            targetingModel.OnTargetingChanged += ChangeTarget;

            GameInputCapture.OnTouchDown += Shoot;

            mainBlobSkeleton = animationPlayer.skeletonAnimation.SkeletonAnimation.Skeleton;
            gunSlotIndexOver = mainBlobSkeleton.FindSlotIndex(gunSlotOver);
            gunSlotIndexUnder = mainBlobSkeleton.FindSlotIndex(gunSlotUnder);
            
            menuAnimator.OnGunEquipped += OnGunEquipped;
            menuAnimator.OnEnteredMenu += OnEnteredMenu;
            
	    animationPlayer.skeletonAnimation.AnimationState.Complete += OnAnimationComplete;

            // Resumes on the next frame, so the initial equip runs after this frame's other Start
            // calls.
            yield return null;
            
            OnGunEquipped(equippedGunModel.Model, false);
        }

        /// <summary>
        /// Removes each subscription made in Start, so the hub and the events keep no reference to
        /// this destroyed object.
        /// </summary>
        protected void OnDestroy()
        {
            targetingModel.OnTargetingChanged -= ChangeTarget;
            
            GameInputCapture.OnTouchDown -= Shoot;
            
            animationPlayer.skeletonAnimation.AnimationState.Complete -= OnAnimationComplete;

            menuAnimator.OnGunEquipped -= OnGunEquipped;
            menuAnimator.OnEnteredMenu -= OnEnteredMenu;

            GlobalMessagesHub.Instance.Unsubscribe<GameStartedMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<MainBlobShotBlobMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<MainBlobEatenByMonsterMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RequestContinueStageMessage>(this);
        }

        /// <summary>
        /// Dispatches on message type. Any type not listed falls through the switch and is ignored.
        /// </summary>
        public void OnMessage<T>(T message) where T : class
        {
            switch (message)
            {
                case GameStartedMessage m:
                    if (gameStartedEffects != null)
                    {
                        gameStartedEffects.Play();
                    }

                    // After a death, the continue animation plays instead of the start animation,
                    // and its completion clears the dead flag.
                    if (mainBlobVisuallyDead)
                    {
                        animationPlayer.SetAnimation(continueAnimation, false, 0);
                    }
                    else
                    {
                        animationPlayer.SetAnimation(gameStartAnimation, false, 0);
                    }
                    
                    TurnOnAimLine();
                    break;
                // Both death messages mark the blob dead, reset targeting and hide the aim line.
                // They differ only in their effect and vibration.
                case MainBlobShotBlobMessage m:
                    mainBlobVisuallyDead = true;
                    if (shotBlobEffect != null)
                    {
                        shotBlobEffect.Play();
                    }
                    
                    targetingModel.ReturnToDefaultTargeting();
                    TurnOffAimLine();
                    VibrationManager.PlayEffect(shotBlobVibration);
                    break;
                case MainBlobEatenByMonsterMessage m:
                    mainBlobVisuallyDead = true;
                    if (eatenByMonsterAnim != null)
                    {
                        eatenByMonsterAnim.Play();
                    }
                    
                    targetingModel.ReturnToDefaultTargeting();
                    TurnOffAimLine();
                    VibrationManager.PlayEffect(eatenByMonsterVibration);
                    break;
                // Continuing a stage plays the continue animation; the dead flag stays set until
                // that animation completes.
                case RequestContinueStageMessage m:
                    animationPlayer.SetAnimation(continueAnimation, false, 0);
                    TurnOnAimLine();
                    break;
            }
        }

        private void TurnOnAimLine()
        {
            aimLine.gameObject.SetActive(true);
        }

        private void TurnOffAimLine()
        {
            aimLine.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns Vector2.zero until a gun effect exists; after that it returns the gun effect's
        /// own target position.
        /// </summary>
        public Vector2 GetTargetPosition()
        {
            if (gunEffect == null)
            {
                return Vector2.zero;
            }

            return gunEffect.GetTargetPosition();
        }
        
        /// <summary>
        /// Editor context-menu action that equips testGun and plays the equip animation.
        /// </summary>
        [ContextMenu("AttachTestGun")]
        public void EquipTestGun()
        {
            OnGunEquipped(testGun);
        }
        
        private void OnGunEquipped(GunModel gun)
        {
            OnGunEquipped(gun, true);
        }

        /// <summary>
        /// Replaces the current gun. It destroys the previous effect object, swaps skeleton
        /// attachments, spawns the new effect as a child at this transform's origin, then faces the
        /// current target.
        /// </summary>
        private void OnGunEquipped(GunModel gun, bool playEquipAnim)
        {
            if (gunEffect != null)
            {
                Destroy(gunEffect.gameObject);
            }

            // Only a gun with exactly one image changes attachments: an over-only gun fills the
            // over slot and clears the under slot, and an under-only gun does the reverse. With
            // both images or neither set, nothing is prepared or removed here.
            if (gun.AttachmentImageOver != null && gun.AttachmentImageUnder == null)
            {
                skeletonAttacher.PrepareAttachment(gunSlotIndexOver, gunAttachmentOver, gun.AttachmentImageOver);
                skeletonAttacher.RemoveAttachment(gunSlotIndexUnder, gunAttachmentUnder);
            }
            else if (gun.AttachmentImageUnder != null && gun.AttachmentImageOver == null)
            {
                skeletonAttacher.PrepareAttachment(gunSlotIndexUnder, gunAttachmentUnder, gun.AttachmentImageUnder);
                skeletonAttacher.RemoveAttachment(gunSlotIndexOver, gunAttachmentOver);
            }
            
            gunEffect = Instantiate(gun.EffectsPrefab, transform);
            gunEffect.transform.localPosition = Vector3.zero;
            gunEffect.transform.localRotation = Quaternion.identity;
            
            // Applies whatever attachments were prepared above.
            skeletonAttacher.UsePreparedAttachments(true);
            
            gunEffect.SetMuzzleFollower(gunMuzzle);

            // Vector2.Angle is unsigned, from 0 to 180 degrees: a target at (1, 1) gives 45 and
            // one at (-1, 1) gives 135.
            Vector2 target = targetingModel.GetTargetPosition();
            
            TurnBlobTowardsTarget(Vector2.Angle(Vector2.right, target));

            // Skipped for the initial equip from Start, so neither the equip animation nor the gun
            // effect plays at load.
            if (playEquipAnim)
            {
                animationPlayer.SetAnimation(equipGunAnimation, false, 0);
                gunEffect.Play();
            }
            
            // Reported with no target. ChangeTarget ignores it while no game is running, or when
            // it repeats the last report.
            ChangeTarget(Vector2.Angle(Vector2.right, target), false);
        }

        /// <summary>
        /// Touch handler. It ignores touches while no game runs or during the cooldown; otherwise
        /// it marks the touch handled, plays the shot, hits and clears the current target, and
        /// starts the cooldown.
        /// </summary>
        public void Shoot(PointerEventData pointerEvent, MutableBool handled)
        {
            // Equality passes the check: with a 0.5 delay and a shot at t=10, a touch at 10.5
            // fires but a touch at 10.4 is ignored.
            if (!gameRunModel.IsGameRunning || nextTimeCanShoot > Time.time)
            { 
                return;
            }
            
            // Set only when a shot fires, so ignored touches are left unhandled.
            handled.value = true;
            
            animationPlayer.SetAnimation(shootAnimation, false, 0);
            gunEffect.Play();

            var target = targetingModel.CurrentTarget;

            if (target != null)
            {
                target.OnHit();
                targetingModel.SetTarget(null);
            }

            inShootAnimation = true;
            nextTimeCanShoot = Time.time + minimalShootDelay;
        }

        /// <summary>
        /// Matches completed animations by name: the end of the shot clears inShootAnimation, and
        /// the end of the continue animation clears the dead flag.
        /// </summary>
        private void OnAnimationComplete(TrackEntry trackEntry)
        {
            if (trackEntry.Animation.Name == shootAnimation)
            {
                inShootAnimation = false;
            }
            else if (trackEntry.Animation.Name == continueAnimation)
            {
                mainBlobVisuallyDead = false;
            }
        }

        /// <summary>
        /// Entering a menu revives the blob at once. The continue animation plays only if the blob
        /// was dead, and the flag is cleared without waiting for that animation to complete.
        /// </summary>
        private void OnEnteredMenu()
        {
            if (mainBlobVisuallyDead)
            {
                animationPlayer.SetAnimation(continueAnimation, false, 0);
            }
            
            mainBlobVisuallyDead = false;
        }

        /// <summary>
        /// Entry point for targeting changes. It ignores them while no game runs or when all three
        /// values equal the last report; otherwise it replaces the pending re-aim coroutine, so
        /// only the latest request is applied.
        /// </summary>
        private void ChangeTarget(float angle, bool hasTarget, bool isFriendly = false)
        {
            if (!gameRunModel.IsGameRunning)
            {
                return;
            }

            if (lastReportedAngle == angle && lastReportedHasTarget == hasTarget && lastReportedIsFriendly == isFriendly)
            {
                return;
            }
            
            lastReportedAngle = angle;
            lastReportedHasTarget = hasTarget;
            lastReportedIsFriendly = isFriendly;
            
            if (aimCoroutine != null)
            {
                StopCoroutine(aimCoroutine);
                aimCoroutine = null;
            }
            
            aimCoroutine = StartCoroutine(DelayedChangeTarget(angle, hasTarget, isFriendly));
        }
        
        /// <summary>
        /// Waits out the shot cooldown, stops if the game has ended, and waits while the blob is
        /// dead. It turns only when the angle differs; with an unchanged angle it waits for the
        /// shot animation to end instead. Finally it plays the monster, friendly or no-target aim
        /// effect.
        /// </summary>
        private IEnumerator DelayedChangeTarget(float angle, bool hasTarget, bool isFriendly = false)
        {
            if (nextTimeCanShoot > Time.time)
            {
                // For example, if the cooldown ends at 10.5 and it is now 10.2, this waits 0.3
                // seconds.
                yield return new WaitForSeconds(nextTimeCanShoot - Time.time);
            }

            if (!gameRunModel.IsGameRunning)
            {
                yield break;
            }

            while (mainBlobVisuallyDead)
            {
                yield return null;
            }
            
            // No turn is needed here, so it waits for the shot animation to finish and rechecks
            // that the game still runs before playing effects.
            if (Mathf.Approximately(currentAngle, angle))
            {
                while (inShootAnimation)
                {
                    yield return null;
                }

                if (!gameRunModel.IsGameRunning)
                {
                    yield break;
                }
            }
            else
            {
                // Turning also clears inShootAnimation.
                TurnBlobTowardsTarget(angle);
            }

            // Hostile targets play aimAtMonsterEffect, friendly ones aimAtBlobEffect, and no
            // target plays noTargetEffects. Each is skipped when it is unassigned.
            if (hasTarget)
            {
                if (!isFriendly)
                {
                    if (aimAtMonsterEffect)
                    {
                        aimAtMonsterEffect.Play();
                    }
                }
                else if (aimAtBlobEffect)
                {
                    aimAtBlobEffect.Play();
                }

            }
            else if (noTargetEffects)
            {
                noTargetEffects.Play();
            }
        }

        /// <summary>
        /// Records the angle, ends any shot-animation wait, and aims the skeleton at the targeting
        /// model's position; the angle only decides the flip.
        /// </summary>
        private void TurnBlobTowardsTarget(float angle)
        {
            inShootAnimation = false;
            currentAngle = angle;

            // Callers pass unsigned angles, so this reduces to angle below 90. Targets to the
            // right flip the skeleton; targets straight up or to the left do not.
            var flip = angle < 90 && angle > -90;

            var target = targetingModel.GetTargetPosition();
            
            // When flipped, x is negated to match the skeleton's mirrored X axis. For example, a
            // target at (2, 3), about 56 degrees, gives the IK position (-2, 3, 0).
            gunAimIKMatcher.SetIKPosition(new Vector3(target.x * (flip ? -1 : 1),target.y, 0));

            animationPlayer.skeletonAnimation.SkeletonAnimation.Skeleton.FlipX = flip;
        }
    }
}
