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
			World.Boot(scene.Assets().Concat(ads.Assets()).ToArray(), scene.Services(), buildGameScene: () => { UIKit.Scene(); scene.Build(); });
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
			GlobalMessagesHub.Instance.Dispatch(RequestStartGameMessage.instance);
		}

		void Lose()
		{
			inbox.Messages.Clear();
			World.RunUntil(() => inbox.Messages.Contains(PlayerLostMessage.instance), 60f);
		}

		[Fact]
		public void After_a_loss_the_continue_menu_shows_continuing_resumes_the_stage_and_a_second_loss_ends_the_game()
		{
			Lose();
			Assert.Equal("ContinueMenu", UIManager.instance.currentMenu);
			Assert.DoesNotContain(RequestGameOverMessage.instance, inbox.Messages);

			GlobalMessagesHub.Instance.Dispatch(RequestContinueStageMessage.instance);
			Assert.True(scene.Run.IsGameRunning);
			Assert.Equal("GameGuiMenu", UIManager.instance.currentMenu);
			World.RunUntil(() => Object.FindObjectsOfType<Product.Gameplay.Entities.EntityController>().Length > 0, 5f);

			Lose();
			Assert.Contains(RequestGameOverMessage.instance, inbox.Messages);
		}

		[Fact]
		public void A_rewarded_video_watched_to_its_end_continues_the_stage_a_skipped_one_does_not_and_a_second_loss_ends_the_game()
		{
			Lose();
			IronSource.Agent.WatchVideosToEnd = false;
			GlobalMessagesHub.Instance.Dispatch(RequestContinueRewardedVideoMessage.instance);
			PlayerLoop.Run(1f);
			Assert.Equal(new[] { "Continue" }, IronSource.Agent.RewardedVideosShown);
			Assert.False(scene.Run.IsGameRunning);
			Assert.Equal("ContinueMenu", UIManager.instance.currentMenu);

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
