namespace Zaltarex.UI {
	/// <summary>This interface is fit for usage with the composite <see cref="MessagesUIView"/>.
	/// Such an interface would reunite all the commands needed in order to start receiving the refresh and
	/// the hide messages from a given controller. The presence of this interface in the code, row reads
	/// about some custom views which are actually subscribers to lots of different kind of messages.
	/// Those classes are not the typical IUIView based classes - it would probably be a good idea to
	/// see the bits of source code involved: 
	/// <see cref="Zaltarex.Messages.MessagesSubscriberComponent"/>,
	/// <see cref="Zaltarex.Reporting.ReportStatsByAnalyticsMessage"/></summary>
	public interface IUIMessagesSubscriber {

		void SubscribeToRefreshMessages (UIController controller);
		void SubscribeToHideMessages (UIController controller);

	}
}
