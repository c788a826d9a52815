using System.Collections.Generic;
using System.Linq;
using Product.Gameplay.Entities;
using UnityEngine;
using Xunit;
using Zaltarex;
using Zaltarex.Messages;

namespace Game.Tests
{
	public class RunTests
	{
		readonly GameScene scene;
		readonly Inbox inbox = new Inbox();

		public RunTests()
		{
			World.Fresh();
			foreach (var field in new[] { "allBossModels", "allBossModelsByGroupIndex" })
			{
				var info = typeof(BossMonsterModel).GetField(field, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
				info.FieldType.GetMethod("Clear").Invoke(info.GetValue(null), null);
			}
			scene = new GameScene();
			World.Boot(scene.Assets(), scene.Services(), buildGameScene: scene.Build);
			World.RunUntil(() => GameController.Instance.IsGameLoaded);
			GlobalMessagesHub.Instance.SubscribeGlobalSubscriber(inbox);
		}

		List<EntityController> Active()
		{
			return Object.FindObjectsOfType<EntityController>().ToList();
		}

		void StartStage()
		{
			scene.Run.IsGameRunning = true;
			GlobalMessagesHub.Instance.Dispatch(Product.Gameplay.Stages.RequestStartStageGroupMessage.instance);
		}

		[Fact]
		public void A_stage_spawns_its_sequence_from_the_pools_and_entities_walk_to_the_hero()
		{
			StartStage();
			Assert.Equal(1, scene.Stage.StageNumber);
			var sequence = scene.Stage.SpawningSequence;
			Assert.Equal(5, sequence.Length);
			Assert.Equal(new[] { scene.MonsterType, scene.MonsterType }, sequence.Take(2).Select(e => e.Entity));

			World.RunUntil(() => Active().Count > 0, 2f);
			var first = Active()[0];
			Assert.Equal("Monster(Clone)", first.name);
			var distance = first.transform.position.magnitude;
			PlayerLoop.Run(0.5f);
			Assert.True(first.transform.position.magnitude < distance);
			World.RunUntil(() => Active().Count > 1, 3f);
		}

		[Fact]
		public void A_tap_shoots_the_nearest_entity_once_the_cooldown_allows_and_the_kill_is_handled()
		{
			StartStage();
			World.RunUntil(() => scene.Targeting.CurrentTarget != null, 3f);
			var target = scene.Targeting.CurrentTarget;
			Assert.False(target.Model.IsFriendly);

			Assert.Same(scene.Input.gameObject, PlayerLoop.Touch(540, 960));
			Assert.Equal(4, scene.Stage.EntitiesLeftInStage);
			Assert.True(scene.Stage.SpawningSequence[target.SpawningSequenceIndex].IsDone);

			World.RunUntil(() => scene.Targeting.CurrentTarget != null, 3f);
			var next = scene.Targeting.CurrentTarget;
			PlayerLoop.Touch(540, 960);
			Assert.Equal(3, scene.Stage.EntitiesLeftInStage);
			Assert.True(scene.Stage.SpawningSequence[next.SpawningSequenceIndex].IsDone);
		}
	}
}
