/*
 * Checks the message hub: typed subscribers get only their own message type, global subscribers
 * get every dispatch, compound messages are unpacked, a child hub forwards the types subscribed on
 * it, a UI node hides on a generated camera message, and a one-time handler fires once. xUnit
 * builds a new class instance for each fact, so the constructor's World.Fresh() runs before every
 * test.
 */
using System;
using UnityEngine;
using Xunit;
using Zaltarex;
using Zaltarex.Messages;
using Zaltarex.UI;
using Zaltarex.UI.Messages;

namespace Game.Tests
{
	/// <summary>
	/// Registers a one-time handler for RequestPauseGameMessage, and Calls counts how often it ran.
	/// WhenPaused must be called for the handler to exist, and the test calls it before subscribing
	/// the object to the hub.
	/// </summary>
	public class OneTimeHandlers : MessageHandlerScriptableObject
	{
		public int Calls;

		public void WhenPaused() { RegisterOneTimeHandler(typeof(RequestPauseGameMessage), message => Calls++); }
	}

	public class MessagesTests
	{
		public MessagesTests() { World.Fresh(); }

		[Fact]
		public void Subscribers_get_their_types_global_subscribers_get_all_and_unsubscribed_get_none()
		{
			var hub = GlobalMessagesHub.Instance;
			var paused = new Inbox();
			var everything = new Inbox();
			hub.Subscribe<RequestPauseGameMessage>(paused);
			hub.SubscribeGlobalSubscriber(everything);

			hub.Dispatch(World.Asset<RequestPauseGameMessageGenerator>().New());
			hub.Dispatch(RequestUnpauseGameMessage.instance);
			hub.Unsubscribe<RequestPauseGameMessage>(paused);
			hub.Dispatch(RequestPauseGameMessage.instance);

			// The generator's New() is expected to yield the same
			// RequestPauseGameMessage.instance. paused sees only that first message, because the
			// unpause is another type and the last pause arrives after Unsubscribe. everything
			// counts all three dispatches.
			Assert.Equal(new object[] { RequestPauseGameMessage.instance }, paused.Messages);
			Assert.Equal(3, everything.Messages.Count);
		}

		[Fact]
		public void A_compound_message_delivers_each_message_inside_it()
		{
			var inbox = new Inbox();
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);

			// The compound is expected to arrive as its two inner messages, in order. The compound
			// object itself is not recorded.
			GlobalMessagesHub.Instance.Dispatch(new CompoundMessage(new object[] { RequestPauseGameMessage.instance, GotUTCTimeMessage.instance }));

			Assert.Equal(new object[] { RequestPauseGameMessage.instance, GotUTCTimeMessage.instance }, inbox.Messages);
		}

		[Fact]
		public void A_child_hub_asks_its_parent_for_the_types_subscribed_on_it()
		{
			var parent = new GameObject("Parent").AddComponent<MessagesHub>();
			var child = new GameObject("Child").AddComponent<MessagesHub>();
			var forwarder = new Inbox();
			// One type is subscribed before linking to the parent and one after. The assertion
			// expects both to reach the forwarder, so types added after AutoSubscribeToParentHub
			// are still requested. The unpause, which nothing on the child subscribes to, is not
			// forwarded.
			child.Subscribe<RequestPauseGameMessage>(new Inbox());
			child.AutoSubscribeToParentHub(parent, forwarder);
			child.Subscribe<GotUTCTimeMessage>(new Inbox());

			parent.Dispatch(RequestPauseGameMessage.instance);
			parent.Dispatch(GotUTCTimeMessage.instance);
			parent.Dispatch(RequestUnpauseGameMessage.instance);

			Assert.Equal(new object[] { RequestPauseGameMessage.instance, GotUTCTimeMessage.instance }, forwarder.Messages);
		}

		[Fact]
		public void A_node_hides_on_the_screen_percent_camera_message_its_hide_generator_makes()
		{
			var menu = UIKit.Menu("StatsPopup");
			var camera = ScriptableObject.CreateInstance<MoveCameraToScreenPercentMessageGenerator>();
			// Puts the camera generator into the panel controller's hideMessages field before
			// UIKit.Boot, so the booted menu node hides on what that generator makes.
			PlayerLoop.SetField(UIKit.Child(menu, "Panel", typeof(UIController)).GetComponent<UIController>(), "hideMessages", new UnityEngine.Object[] { camera });
			UIKit.Boot();
			GlobalMessagesHub.Instance.Dispatch(new RequestShowUIMessage("StatsPopup"));
			var node = UIKit.Root("StatsPopup").transform.Find("Panel").gameObject;
			Assert.True(node.activeSelf);

			// A fresh message from the same generator, not the generator itself, is expected to
			// hide the node.
			GlobalMessagesHub.Instance.Dispatch(camera.New());

			Assert.False(node.activeSelf);
		}

		[Fact]
		public void A_one_time_handler_runs_once()
		{
			var handlers = ScriptableObject.CreateInstance<OneTimeHandlers>();
			handlers.WhenPaused();
			GlobalMessagesHub.Instance.Subscribe<RequestPauseGameMessage>(handlers);

			// Two dispatches, but Calls ends at 1, because the handler is dropped after its first
			// run.
			GlobalMessagesHub.Instance.Dispatch(RequestPauseGameMessage.instance);
			GlobalMessagesHub.Instance.Dispatch(RequestPauseGameMessage.instance);

			Assert.Equal(1, handlers.Calls);
		}
	}
}
