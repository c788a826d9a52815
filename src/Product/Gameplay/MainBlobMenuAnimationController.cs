/*
 * Switches the main blob's idle animation between the main menu and the guns shop as root UI
 * screens open and close, and relays gun and menu changes to MainBlobController through its two
 * events. Opening a menu queues its idle to start when the current animation completes, using a
 * one-shot Complete handler that unsubscribes itself before playing. Closing the guns menu plays
 * the main-menu idle at once.
 */
using System;
using UnityEngine;
using Zaltarex.Animation;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;
using Zaltarex.UI;
using Spine;
using Spine.Unity;
using Zaltarex;

namespace Product.Gameplay
{
    public class MainBlobMenuAnimationController : MonoBehaviour, IMessageHandler
    {
        private EquippedGunModel equippedGunModel;

        public event Action<GunModel> OnGunEquipped;
        public event Action OnEnteredMenu;
        
        [SerializeField] private SkeletonAnimationPlayer animationPlayer;
        
        [SpineAnimation(dataField = "animationPlayer")]
        [SerializeField] private string MenuIdle;
        [SpineAnimation(dataField = "animationPlayer")]
        [SerializeField] private string ShopIdle;

        /// <summary>
        /// Animation and loop flag that the one-shot Complete handler plays next; Start queues the
        /// looping menu idle.
        /// </summary>
        private string nextAnimationToPlay;
        private bool nextAnimationLoop;

        protected void Start()
        {
            equippedGunModel = ServiceLocator.Get<EquippedGunModel>();
            
            GlobalMessagesHub.Instance.Subscribe<GunEquippedMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RootUIShownMessage>(this);
            GlobalMessagesHub.Instance.Subscribe<RootUIHiddenMessage>(this);

            nextAnimationToPlay = MenuIdle;
            nextAnimationLoop = true;

            // Removing before adding keeps at most one subscription of the handler.
            animationPlayer.skeletonAnimation.AnimationState.Complete -= OnMenuAnimationFinished;
            animationPlayer.skeletonAnimation.AnimationState.Complete += OnMenuAnimationFinished;
        }

        protected void OnDestroy()
        {
            GlobalMessagesHub.Instance.Unsubscribe<GunEquippedMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RootUIShownMessage>(this);
            GlobalMessagesHub.Instance.Unsubscribe<RootUIHiddenMessage>(this);
            
            animationPlayer.skeletonAnimation.AnimationState.Complete -= OnMenuAnimationFinished;
        }
        
        public void OnMessage<T>(T message) where T : class
        {
            // A disabled component ignores every message.
            if (!enabled)
            {
                return;
            }
            
            switch (message)
            {
                case GunEquippedMessage m:
                    // Forwards the model read from EquippedGunModel, not data from the message.
                    OnGunEquipped?.Invoke(equippedGunModel.Model);
                    break;
                case RootUIShownMessage m:
                    // Screen names are compared as strings with the Menu enum names, and any other
                    // screen is ignored.
                    var inShop = m.UIName == Menu.GunsMenu.ToString();
                    var inMainMenu = m.UIName == Menu.MainMenu.ToString();
                    
                    if (!inShop && !inMainMenu)
                    {
                        return;
                    }
                
                    if (inShop)
                    {
                        nextAnimationToPlay = ShopIdle;
                    }
                    else if (inMainMenu)
                    {
                        nextAnimationToPlay = MenuIdle;
                    }
                    
                    nextAnimationLoop = true;
                    
                    animationPlayer.skeletonAnimation.AnimationState.Complete -= OnMenuAnimationFinished;
                    animationPlayer.skeletonAnimation.AnimationState.Complete += OnMenuAnimationFinished;
                    
                    // Broadcasts EnteredMenuMessage globally and raises the local event, which
                    // MainBlobController uses to revive a dead blob.
                    GlobalMessagesHub.Instance.Dispatch(EnteredMenuMessage.instance);
                    OnEnteredMenu?.Invoke();
                    break;
                case RootUIHiddenMessage m:
                    // Closing the guns menu switches straight to the looping main-menu idle, and
                    // drops a shop idle still waiting for the current animation to complete.
                    if (m.UIName == Menu.GunsMenu.ToString())
                    {
                        animationPlayer.skeletonAnimation.AnimationState.Complete -= OnMenuAnimationFinished;
                        animationPlayer.SetAnimation(MenuIdle, true, 0);
                        // Closing the guns menu also raises OnEnteredMenu, but it sends no
                        // EnteredMenuMessage.
                        OnEnteredMenu?.Invoke();
                    }
                    break;
            }
        }

        /// <summary>
        /// Unsubscribes itself first, so it runs once per arming and later completions don't replay
        /// the idle.
        /// </summary>
        private void OnMenuAnimationFinished(TrackEntry trackEntry)
        {
            animationPlayer.skeletonAnimation.AnimationState.Complete -= OnMenuAnimationFinished;
            animationPlayer.SetAnimation(nextAnimationToPlay, nextAnimationLoop, 0);
        }
    }
}
