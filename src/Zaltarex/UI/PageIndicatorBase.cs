/*
 * A pooled indicator bound to one anchor id. Activate reads the id, marks or unmarks itself
 * against the SnappingScrollView's CurrentAnchor, and subscribes to AnchorChangedMessage
 * refreshes. Draw repeats the check whenever that message arrives. ReturnSelf deactivates the
 * object so the pool can reuse it.
 */
using UnityEngine;
using Zaltarex.Collections;
using Zaltarex.Messages;

namespace Zaltarex.UI
{
	public abstract class PageIndicatorBase : UIView, IPoolable, IUIMessagesSubscriber
	{
		[SerializeField]
		private SnappingScrollView snappingScrollView;

		private string anchorId;

		public int Activate(params object[] activateParams)
		{
			int i = 0;
			// The first parameter must be a string (or null) for the cast. The returned i tells
			// the caller how many parameters were consumed, which is 1.
			anchorId = (string)activateParams[i++];
			// Unmarks too, so a reused indicator does not keep the mark of its previous anchor.
			if (this.snappingScrollView.CurrentAnchor == anchorId)
			{
				MarkAsCurrentAnchor();
			}
			else
			{
				UnmarkAsCurrentAnchor();
			}
			SubscribeToRefreshMessages(controller);
			return i;
		}

		public void ReturnSelf()
		{
			gameObject.SetActive(false);
		}

		public override void Draw(object message)
		{
			base.Draw(message);
			if (message != null)
			{
				System.Type messageType = message.GetType();
				// Matches the exact runtime type, so only AnchorChangedMessage itself triggers the
				// recheck.
				if (messageType == typeof(AnchorChangedMessage))
				{
					OnAnchorChanged();
				}
			}
		}

		public void SubscribeToRefreshMessages(UIController controller)
		{
			controller.SubscribeToRefreshMessage(typeof(AnchorChangedMessage));
		}

		public void SubscribeToHideMessages(UIController controller)
		{
		}

		protected abstract void MarkAsCurrentAnchor();

		protected abstract void UnmarkAsCurrentAnchor();

		private void OnAnchorChanged()
		{
			if (this.snappingScrollView.CurrentAnchor == anchorId)
			{
				MarkAsCurrentAnchor();
			}
			else
			{
				UnmarkAsCurrentAnchor();
			}
		}
	}
}
