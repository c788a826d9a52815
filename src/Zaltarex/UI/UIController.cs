/*
 * Drives one UI node: it listens on a parent message hub, asks its IShouldDraw components whether
 * to draw, and then either draws its IUIView components or hides. A root node uses the hub on its
 * own object. A nested node uses a hub found among its parents and, if it has its own hub,
 * forwards messages to its children. Awake subscribes only to UIOneTimeInitializationMessage; that
 * message runs one-time view setup and then subscribes to refresh, root-hidden and the configured
 * refresh and hide messages. A refresh-triggering message makes a root dispatch UIRefreshMessage
 * so its whole tree refreshes, while a nested node refreshes only itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.UI.Messages;
using Zaltarex.Utils;

namespace Zaltarex.UI
{
    [DisallowMultipleComponent]
    public class UIController : ZaltarexBehaviour, IMessageHandler
    {
        [ImplementsAllInterfaces(typeof(IMessageGenerator))]
        [SerializeField] private UnityEngine.Object[] refreshMessages;
        [ImplementsAllInterfaces(typeof(IMessageGenerator))]
        [SerializeField] private UnityEngine.Object[] hideMessages;
        [SerializeField][Tooltip("If true, will not listen to UIRefreshMessage passed down from the RootUIController or UIManager")] private bool refreshOnlyThroughCode;

        [ReadOnly][SerializeField][Header("Debug")] protected string saidDontDraw;

        /// <summary>
        /// For each message type, handlers that get the message after this node refreshes, and only
        /// if it decided to draw; filled by the two-argument SubscribeToRefreshMessage.
        /// </summary>
        private Dictionary<Type, List<IMessageHandler>> refreshMessageHandlers = new Dictionary<Type, List<IMessageHandler>>();
        /// <summary>
        /// Message types that refresh the node without notifying handlers. Cleared when the owning
        /// root is hidden and rebuilt on each Refresh.
        /// </summary>
        private HashSet<Type> refreshMessagesTypes;
        private HashSet<Type> hideMessagesTypes;

        protected MessagesHub parentMessagesHub;
        private MessagesHub forwardingMessagesHub;
        private IShouldDraw[] shouldDrawables;
        private IUIView[] views;
        private IUIMessagesSubscriber[] messagesSubscribers;

        private bool shouldDraw;
        private string rootName;

        /// <summary>
        /// Is attached to a root object or to a submenu
        /// </summary>
        private bool isAttachedToRoot;

        protected bool IsParentEnabled { get => transform.parent.gameObject.activeSelf; }

        protected void Awake()
        {
            // A RootUIController on the same object makes this node a root, which uses its own hub
            // as the parent hub and never gets a forwarding hub.
            isAttachedToRoot = GetComponent<RootUIController>() != null;
            if (isAttachedToRoot)
            {
                parentMessagesHub = GetComponent<MessagesHub>();
            }
            else
            {
                // A nested node listens on the nearest parent hub, and a hub on its own object
                // becomes the forwarding hub for its children.
                ComponentUtils.AssertReferenceToComponentInParent(transform.parent, ref parentMessagesHub);
                forwardingMessagesHub = GetComponent<MessagesHub>();
                if (forwardingMessagesHub != null)
                {
                    forwardingMessagesHub.AutoSubscribeToParentHub(parentMessagesHub, this);
                }
            }
            parentMessagesHub.Subscribe<UIOneTimeInitializationMessage>(this);
            
            refreshMessagesTypes = new HashSet<Type>();
            hideMessagesTypes = new HashSet<Type>();

            // Components are collected once here, so IShouldDraw, IUIView or subscriber components
            // added later are never consulted.
            shouldDrawables = GetComponents<IShouldDraw>();
            views = GetComponents<IUIView>();
            messagesSubscribers = GetComponents<IUIMessagesSubscriber>();
        }

        protected void Start()
        {
            if (isAttachedToRoot)
            {
                // rootName is compared with RootUIHiddenMessage.UIName so refresh and hide
                // subscriptions are dropped when the owning root closes.
                rootName = name;
            }
            else
            {
                RootUIController parentController = GetComponentInParent<RootUIController>();
                rootName = parentController.name;
            }
        }

        protected void OnDestroy()
        {
            parentMessagesHub.Unsubscribe<UIOneTimeInitializationMessage>(this);
            parentMessagesHub.Unsubscribe<UIRefreshMessage>(this);
            parentMessagesHub.Unsubscribe<RootUIHiddenMessage>(this);
            foreach (var type in refreshMessageHandlers.Keys)
            {
                parentMessagesHub.Unsubscribe(type, this);
            }
            
            UnsubscribeFromRefreshAndHide();
        }

        public void OnMessage<T>(T message) where T : class
        {
            var type = message.GetType();
            // Returning here means UIRefreshMessage is not forwarded by the code at the end; Draw
            // sends its own refresh to children instead.
            if(type == typeof(UIRefreshMessage))
            {
                Refresh();
                return;
            }
            else if(type == typeof(UIOneTimeInitializationMessage))
            {
                foreach (var view in views)
                {
                    view.OneTimeInitialization();
                }
                // Unsubscribing after the first delivery makes OneTimeInitialization run once per
                // view.
                parentMessagesHub.Unsubscribe<UIOneTimeInitializationMessage>(this);
                SubscribeToLifetimeEvents();
            }
            else if (type == typeof(RootUIHiddenMessage) && (message as RootUIHiddenMessage).UIName == rootName)
            {
                // Only the hiding of this node's own root drops the fixed refresh and hide sets;
                // handler subscriptions and the UIRefreshMessage subscription remain.
                UnsubscribeFromRefreshAndHide();
            }
            else 
            {
                // Refresh ui first if needed then notify handlers
                if (refreshMessageHandlers.ContainsKey(type))
                {
                    // A root refreshes its whole tree through its hub, while a nested node
                    // refreshes itself with the triggering message so IShouldDraw components and
                    // views can inspect it.
                    if (isAttachedToRoot)
                    {
                        parentMessagesHub.Dispatch(UIRefreshMessage.instance);
                    }
                    else
                    {
                        Refresh(message);
                    }
                    // Handlers are notified only when the latest Refresh decided to draw.
                    if (shouldDraw)
                    {
                        var handlers = refreshMessageHandlers[type];
                        foreach (var handler in handlers)
                        {
                            handler.OnMessage(message);
                        }
                    }
                }
                else if (refreshMessagesTypes.Contains(type))
                {
                    // Handlers are unaware of this refresh happening without them. Just refresh the parent
                    if (isAttachedToRoot)
                    {
                        parentMessagesHub.Dispatch(UIRefreshMessage.instance);
                    }
                    else
                    {
                        Refresh(message);
                    }
                }
                // This is checked separately from the refresh branches, so a type in both sets
                // first refreshes and then hides.
                if (hideMessagesTypes.Contains(type))
                {
                    Hide();
                }
            }
            // Every message that reaches here is passed on to children while this node is active
            // in the hierarchy, so inactive subtrees receive nothing.
            if(forwardingMessagesHub != null && gameObject.activeInHierarchy)
            {
                forwardingMessagesHub.OnMessage(message);
            }
        }

        private void SubscribeToLifetimeEvents()
        {
            if (!refreshOnlyThroughCode)
            {
                parentMessagesHub.Subscribe<UIRefreshMessage>(this);
            }
            parentMessagesHub.Subscribe<RootUIHiddenMessage>(this);
            SubscribeToFixedRefreshAndHide();
        }

        private void SubscribeToFixedRefreshAndHide()
        {
            // This runs again on every Refresh, but the single-type subscribe methods skip types
            // already in their sets, so repeats do not subscribe twice.
            for (int i = 0; i < refreshMessages.Length; i++)
            {
                // Entries are expected to implement IMessageGenerator through the inspector
                // attribute; any other object makes generator null and the next line throws.
                var generator = refreshMessages[i] as IMessageGenerator;
                var type = generator.GetMessageType();
                SubscribeToRefreshMessage(type);
            }
            for (int i = 0; i < hideMessages.Length; i++)
            {
                var generator = hideMessages[i] as IMessageGenerator;
                var type = generator.GetMessageType();
                SubscribeToHideMessage(type);
            }
        }

        private void UnsubscribeFromRefreshAndHide()
        {
            foreach (var type in refreshMessagesTypes)
            {
                parentMessagesHub.Unsubscribe(type, this);
            }
            foreach (var type in hideMessagesTypes)
            {
                parentMessagesHub.Unsubscribe(type, this);
            }
            // Clearing the sets lets the next Refresh subscribe again once the root is shown
            // again.
            refreshMessagesTypes.Clear();
            hideMessagesTypes.Clear();
        }

        public void SubscribeToRefreshMessage(Type messageType, IMessageHandler messageHandler)
        {
            // Unlike the fixed sets, handlers are not deduplicated; a handler added twice gets
            // each message twice.
            refreshMessageHandlers.EnsureListForKey(messageType).Add(messageHandler);
            parentMessagesHub.Subscribe(messageType, this);
        }

        public void SubscribeToRefreshMessage(Type messageType)
        {
            if (refreshMessagesTypes.Contains(messageType))
                return;
            
            refreshMessagesTypes.Add(messageType);
            parentMessagesHub.Subscribe(messageType, this);
        }

        public void SubscribeToHideMessage(Type messageType)
        {
            if (hideMessagesTypes.Contains(messageType))
                return;
            
            hideMessagesTypes.Add(messageType);
            parentMessagesHub.Subscribe(messageType, this);
        }

        private void Refresh(object message = null)
        {
            // Subscriptions are renewed before deciding, so a node whose sets were cleared by a
            // root hide starts listening again once refreshed.
            SubscribeToFixedRefreshAndHide();
            foreach (var subscriber in messagesSubscribers)
            {
                subscriber.SubscribeToRefreshMessages(this);
            }
            shouldDraw = true;
            // Every IShouldDraw must agree, and the first false one ends the check and hides the
            // node. With no such components, the node always draws.
            foreach (var shouldDrawable in shouldDrawables)
            {
                if(!shouldDrawable.ShouldDraw(message))
                {
                    shouldDraw = false;
                    break;
                }
            }
            if(shouldDraw)
            {
                Draw(message);
            }
            else
            {
                Hide();
            }
        }

        private void Draw(object message)
        {
            gameObject.SetActive(true);
            // Subscribers register hide messages only when the node draws, while refresh messages
            // are registered on every refresh.
            foreach (var subscriber in messagesSubscribers)
            {
                subscriber.SubscribeToHideMessages(this);
            }
            foreach (var view in views)
            {
                view.Draw(message);
            }

            if (forwardingMessagesHub != null)
            {
                // Children receive a plain UIRefreshMessage, not the message that triggered this
                // draw.
                forwardingMessagesHub.OnMessage(UIRefreshMessage.instance);
            }

            // In this class a root is refreshed only without a message, so a drawn root announces
            // itself globally by name.
            if (message == null && isAttachedToRoot)
            {
                GlobalMessagesHub.Instance.Dispatch(new RootUIShownMessage(name));
            }
        }

        private void Hide()
        {
            // Assuming this won't cause super long recursions, but if it slows performance, should cache a UI manager reference
            if (isAttachedToRoot)
            {
                // A root object is closed through UIManager, as a popup if its name ends in
                // "Popup" and otherwise as a menu; a nested node is just deactivated.
                if (name.EndsWith("Popup"))
                {
                    UIManager.instance.HidePopup(name, false);
                }
                else
                {
                    UIManager.instance.HideMenu(name, false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
