/*
 * Drives the game's continue flow after the player loses: the continue menu, a plain continue, a
 * rewarded video, a timeout and a second loss. The constructor registers four menu prefabs, boots
 * a GameScene with ad assets and waits for the game to load. It then subscribes an inbox to every
 * global message and requests a game start. Each test causes losses through Lose and reads the
 * inbox, the current menu and the scene's run state.
 */
using System.Linq;
using Product;
using Product.Gameplay;
using UnityEngine;
using Xunit;
using Zaltarex;
using Zaltarex.Advertising;
using Zaltarex.Messages;
using Zaltarex.UI;

namespace Game.Tests
{
	/// <summary>The run of the start with its ads: a continue is offered from the first stage on.</summary>
	public class ContinueTests
	{
		readonly GameScene scene;
		readonly AdsAssets ads = new AdsAssets();
		readonly Inbox inbox = new Inbox();

		public ContinueTests()
		{
			World.Fresh();
			foreach (var menu in new[] { "MainMenu", "GameGuiMenu", "ContinueMenu", "GameOverMenu" }) UIKit.Menu(menu);
			scene = new GameScene();
			// The game scene is built by setting up the UI kit first and then the gameplay scene.
			World.Boot(scene.Assets().Concat(ads.Assets()).ToArray(), scene.Services(), buildGameScene: () => { UIKit.Scene(); scene.Build(); });
			// The inbox is subscribed and the start is requested only once the game reports it has
			// loaded.
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
			GlobalMessagesHub.Instance.Dispatch(RequestStartGameMessage.instance);
		}

		void Lose()
		{
			// Lose clears the inbox first, so later assertions see only messages from that loss
			// on. That is why the first test finds no RequestGameOverMessage after the first loss
			// but does find one after the second.
			inbox.Messages.Clear();
			World.RunUntil(() => inbox.Messages.Contains(PlayerLostMessage.instance), 60f);
		}

		/// <summary>
		/// Lists the spawning-sequence index of every entity controller found in the scene.
		/// </summary>
		static System.Collections.Generic.IEnumerable<int> Spawned()
		{
			return Object.FindObjectsOfType<Product.Gameplay.Entities.EntityController>().Select(entity => entity.SpawningSequenceIndex);
		}

		[Fact]
		public void After_a_loss_the_continue_menu_shows_continuing_resumes_the_stage_without_the_done_entities_and_a_second_loss_ends_the_game()
		{
			World.RunUntil(() => scene.Targeting.CurrentTarget != null, 3f);
			var killed = scene.Targeting.CurrentTarget.SpawningSequenceIndex;
			// A touch at 540, 960 shoots the current target, which marks its spawning-sequence
			// entry as done.
			PlayerLoop.Touch(540, 960);
			Assert.True(scene.Stage.SpawningSequence[killed].IsDone);
			Lose();
			Assert.Equal("ContinueMenu", UIManager.instance.currentMenu);
			Assert.DoesNotContain(RequestGameOverMessage.instance, inbox.Messages);

			GlobalMessagesHub.Instance.Dispatch(RequestContinueStageMessage.instance);
			Assert.True(scene.Run.IsGameRunning);
			Assert.Equal("GameGuiMenu", UIManager.instance.currentMenu);
			// After the continue, the test waits up to 5 seconds for the request to continue
			// spawning and for at least one entity to exist.
			World.RunUntil(() => inbox.Messages.Contains(RequestContinueSpawningMessage.instance) && Spawned().Any(), 5f);
			Assert.DoesNotContain(killed, Spawned());
			// The lowest spawned index must equal the number of done entries at the start of the
			// sequence, so spawning picks up at the first entry not done. For example, if entries
			// 0 and 1 are done and entry 2 is not, the smallest spawned index is 2.
			Assert.Equal(scene.Stage.SpawningSequence.TakeWhile(entry => entry.IsDone).Count(), Spawned().Min());

			Lose();
			Assert.Contains(RequestGameOverMessage.instance, inbox.Messages);
		}

		[Fact]
		public void The_continue_menu_timing_out_ends_the_game()
		{
			Lose();
			GlobalMessagesHub.Instance.Dispatch(ContinueTimeoutMessage.instance);
			Assert.Contains(RequestGameOverMessage.instance, inbox.Messages);
			Assert.Equal("GameOverMenu", UIManager.instance.currentMenu);
		}

		[Fact]
		public void A_rewarded_video_watched_to_its_end_continues_the_stage_a_skipped_one_does_not_and_a_second_loss_ends_the_game()
		{
			Lose();
			// With WatchVideosToEnd off, the ad agent skips the video. The video is logged under
			// the "Continue" placement, but the game stays stopped on the continue menu.
			IronSource.Agent.WatchVideosToEnd = false;
			GlobalMessagesHub.Instance.Dispatch(RequestContinueRewardedVideoMessage.instance);
			// One second of player loop lets the ad callbacks arrive before the assertions run.
			PlayerLoop.Run(1f);
			Assert.Equal(new[] { "Continue" }, IronSource.Agent.RewardedVideosShown);
			Assert.False(scene.Run.IsGameRunning);
			Assert.Equal("ContinueMenu", UIManager.instance.currentMenu);

			// The same request made a second time, with the video now watched to its end, sends
			// the success message and resumes the run.
			IronSource.Agent.WatchVideosToEnd = true;
			GlobalMessagesHub.Instance.Dispatch(RequestContinueRewardedVideoMessage.instance);
			PlayerLoop.Run(1f);
			Assert.Contains(ContinueRewardedVideoSuccessMessage.instance, inbox.Messages);
			Assert.True(scene.Run.IsGameRunning);
			Assert.Equal("GameGuiMenu", UIManager.instance.currentMenu);

			Lose();
			Assert.Contains(RequestGameOverMessage.instance, inbox.Messages);
			Assert.Equal("GameOverMenu", UIManager.instance.currentMenu);
		}
	}
}
