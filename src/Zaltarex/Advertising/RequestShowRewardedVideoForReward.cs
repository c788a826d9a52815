/*
 * Pays out rewards for watched rewarded videos. Request messages derive from
 * RequestShowRewardedVideoForRewardMessage, each exposing a placement and a Response object, and
 * their generators are listed in rewardedVideoMessages. On game awake the controller subscribes to
 * the success and failure messages and to each listed generator's message type. A request whose
 * video starts becomes the single pending request; success dispatches its Response through
 * GlobalMessagesHub, and success or failure then clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltarex.Messages;
using Zaltarex.Utils;

namespace Zaltarex.Advertising
{
	public abstract class RequestShowRewardedVideoForRewardMessageGenerator<T> : MessageGeneratorBase<T>, IRequestShowRewardedVideoForRewardMessageGenerator where T : RequestShowRewardedVideoForRewardMessage {}
	public abstract class RequestShowRewardedVideoForRewardMessageComponent<T> : MessageGeneratorComponent<T>, IRequestShowRewardedVideoForRewardMessageGenerator where T : RequestShowRewardedVideoForRewardMessage {}

	public abstract class RequestShowRewardedVideoForRewardMessage
	{
		string placement;
		public abstract object Response { get; }

		public RequestShowRewardedVideoForRewardMessage(string placement)
		{
			this.placement = placement;
		}

		public string Placement { get { return placement; } }
	}

	[CreateAssetMenu(menuName = "Setup/RewardedVideoController", fileName = "RewardedVideoController")]
	public class RewardedVideoController : ZaltarexScriptableObject, IMessageHandler
	{
		[ImplementsAllInterfaces(typeof(IRequestShowRewardedVideoForRewardMessageGenerator))]
		[SerializeField] UnityEngine.Object[] rewardedVideoMessages;

		public RewardedVideoController() {}

		public override void OnGameAwake()
		{
			base.OnGameAwake();
			RegisterMessages();
		}

		public virtual void OnMessage<T>(T message) where T : class
		{
			var type = message.GetType();
			// Matching uses the exact runtime type, so a subclass of a subscribed message type is
			// not recognised by these checks.
			if (type == typeof(RewardedVideoSuccessfulMessage))
			{
				OnRVSuccessful();
			}
			else if (type == typeof(RewardedVideoFailedMessage))
			{
				OnRVFailed();
			}
			else if (messageTypes.Contains(type))
			{
				var request = message as RequestShowRewardedVideoForRewardMessage;
				// A request is kept only when its video actually starts; a refused request is
				// dropped, and an accepted one replaces any request still pending.
				if (request != null && InitiateRV(request.Placement))
				{
					currentMessage = request;
				}
			}
		}

		public bool InitiateRV(string placement)
		{
			// Ads decides whether this placement may show a video now; true means only that the
			// show call was made, not that the video finished.
			if (Ads.Instance.ShouldShowRewardedVideo(placement))
			{
				Ads.ShowRewardedVideo(placement);
				return true;
			}

			return false;
		}

		protected void OnRVSuccessful()
		{
			// Sends the reward of the pending request, then clears it so each request pays out
			// once. A video started by a button has no pending request here.
			if (currentMessage == null) return;
			GlobalMessagesHub.Instance.Dispatch(currentMessage.Response);
			currentMessage = null;
		}

		protected void OnRVFailed()
		{
			currentMessage = null;
		}

		protected void RegisterMessages()
		{
			GlobalMessagesHub.Instance.Subscribe<RewardedVideoSuccessfulMessage>(this);
			GlobalMessagesHub.Instance.Subscribe<RewardedVideoFailedMessage>(this);

			// Every entry must implement the generator interface, or the cast gives null and
			// GetMessageType throws.
			foreach (var message in rewardedVideoMessages)
			{
				var messageType = (message as IRequestShowRewardedVideoForRewardMessageGenerator).GetMessageType();
				messageTypes.Add(messageType);
				GlobalMessagesHub.Instance.Subscribe(messageType, this);
			}
		}

		RequestShowRewardedVideoForRewardMessage currentMessage;
		HashSet<Type> messageTypes = new HashSet<Type>();
	}
}
