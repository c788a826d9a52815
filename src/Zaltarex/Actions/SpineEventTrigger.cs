/*
 * Runs configured actions when a Spine skeleton animation fires named events: Awake indexes the
 * configs by event name, Start subscribes to the animation state's events, and each event whose
 * name has a config triggers that config's actions in array order.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Zaltarex.Animation;
using Zaltarex.Utils;
using UnityEngine;

namespace Zaltarex.Actions
{
	public class SpineEventTrigger : TriggerBase
	{
		public SkeletonAnimationPlayer animationPlayer;
		public SpineEventTriggerConfig[] _triggers;
		private readonly Dictionary<string, SpineEventTriggerConfig> triggers = new Dictionary<string, SpineEventTriggerConfig>();

		protected void Awake()
		{
			foreach (var t in _triggers)
			{
				// Indexing assigns rather than adds, so if two configs share an event name the
				// later one wins instead of throwing.
				triggers[t.eventName] = t;
			}
		}

		protected void Start()
		{
			// Subscribing in Start, after Awake has filled the dictionary, means no event is
			// looked up before the configs are indexed.
			animationPlayer.skeletonAnimation.AnimationState.Event += OnSpineEvent;
		}

		protected void OnDestroy()
		{
			// The state can outlive this trigger, so the handler added in Start is removed here.
			if (animationPlayer)
			{
				animationPlayer.skeletonAnimation.AnimationState.Event -= OnSpineEvent;
			}
		}

		private void OnSpineEvent(TrackEntry trackEntry, Spine.Event e)
		{
			var eventName = e.Data.Name;
			if (triggers.ContainsKey(eventName))
			{
				triggers[eventName].Trigger();
			}
		}

		[System.Serializable]
		public class SpineEventTriggerConfig : TriggerConfig
		{
			[SpineEvent(dataField = "animationPlayer")]
			public string eventName;
		}
	}

	public abstract class TriggerBase : MonoBehaviour
	{

		[System.Serializable]
		public class TriggerConfig
		{
			[ImplementsAllInterfaces(new []{
				typeof(IZaltarexAction)
			})]
			public Object[] actions;

			public void Trigger()
			{
				for (var i = 0; i < actions.Length; i++)
				{
					// This cast relies on the attribute above limiting entries to IZaltarexAction
					// implementers.
					var action = (IZaltarexAction) actions[i];
					action.ActivateAction();
				}
			}

		}
	}
}
