// Stand-in for spine-unity: the skeleton data asset, SkeletonRenderer and SkeletonAnimation components (advanced each frame, nothing drawn) and the inspector attributes.
using System;
using UnityEngine;

namespace Spine.Unity
{
	public class MeshGenerator {}

	public class SkeletonDataAsset : ScriptableObject
	{
		public float scale = 0.01f;
		public float defaultMix;
		/// <summary>Length of every animation of the placeholder art, in seconds.</summary>
		public float animationDuration = 0.5f;

		[NonSerialized] SkeletonData skeletonData;
		[NonSerialized] AnimationStateData stateData;

		public SkeletonData GetSkeletonData(bool quiet)
		{
			// This builds placeholder data named after the asset, where spine-unity reads the data
			// from the skeleton's exported file.
			if (skeletonData == null) skeletonData = new SkeletonData { Name = name, AnimationDuration = animationDuration };
			return skeletonData;
		}

		public AnimationStateData GetAnimationStateData()
		{
			if (stateData == null) stateData = new AnimationStateData(GetSkeletonData(false)) { DefaultMix = defaultMix };
			return stateData;
		}
	}

	public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);

	public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;
		[NonSerialized] public bool valid;
		[NonSerialized] public Skeleton skeleton;

		public event SkeletonRendererDelegate OnReset;

		public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

		public Skeleton Skeleton
		{
			get
			{
				Initialize(false);
				return skeleton;
			}
		}

		public virtual void Awake() { Initialize(false); }

		public virtual void Initialize(bool overwrite)
		{
			if (valid && !overwrite) return;
			valid = false;
			if (skeletonDataAsset == null)
			{
				Debug.LogError("Missing SkeletonData asset on " + name);
				return;
			}
			skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
			if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeleton.SetSkin(initialSkinName);
			valid = true;
			if (OnReset != null) OnReset(this);
		}
	}

	public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation, IAnimationStateComponent
	{
		[NonSerialized] public AnimationState state;
		public string startingAnimation;
		public bool startingLoop;
		public float timeScale = 1f;

		/// <summary>
		/// This stub never raises these events; spine-unity raises them on each update while it
		/// poses the bones.
		/// </summary>
		public event UpdateBonesDelegate UpdateLocal, UpdateWorld, UpdateComplete;

		public AnimationState AnimationState
		{
			get
			{
				Initialize(false);
				return state;
			}
		}

		public string AnimationName
		{
			get
			{
				var entry = valid ? state.GetCurrent(0) : null;
				return entry == null ? null : entry.Animation.Name;
			}
			set
			{
				if (!valid) return;
				if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
				else state.SetAnimation(0, value, startingLoop);
			}
		}

		public override void Initialize(bool overwrite)
		{
			if (valid && !overwrite) return;
			base.Initialize(overwrite);
			if (!valid) return;
			state = new AnimationState(skeletonDataAsset.GetAnimationStateData());
			if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
		}

		/// <summary>Advances the animation state by the frame's game time.</summary>
		protected virtual void Update()
		{
			if (!valid) return;
			state.Update(Time.deltaTime * timeScale);
			state.Apply(skeleton);
		}
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute
	{
		public string dataField = "";
		public string startsWith = "";
		public bool includeNone = true;
		public bool fallbackToTextField;
	}

	public class SpineAnimation : SpineAttributeBase
	{
		public SpineAnimation(string startsWith = "", string dataField = "") { this.startsWith = startsWith; this.dataField = dataField; }
	}

	public class SpineSlot : SpineAttributeBase
	{
		public bool containsBoundingBoxes;
		public SpineSlot(string startsWith = "", string dataField = "") { this.startsWith = startsWith; this.dataField = dataField; }
	}

	public class SpineSkin : SpineAttributeBase
	{
		public SpineSkin(string startsWith = "", string dataField = "") { this.startsWith = startsWith; this.dataField = dataField; }
	}

	public class SpineEvent : SpineAttributeBase
	{
		public SpineEvent(string startsWith = "", string dataField = "") { this.startsWith = startsWith; this.dataField = dataField; }
	}

	public class SpineBone : SpineAttributeBase
	{
		public SpineBone(string startsWith = "", string dataField = "") { this.startsWith = startsWith; this.dataField = dataField; }
	}

	public class SpineAttachment : SpineAttributeBase
	{
		public string slotField = "";
		public SpineAttachment(string startsWith = "", string slotField = "", string dataField = "") { this.startsWith = startsWith; this.slotField = slotField; this.dataField = dataField; }
	}

	public class SpineAtlasRegion : PropertyAttribute
	{
		public string atlasAssetField;
		public SpineAtlasRegion(string atlasAssetField = "") { this.atlasAssetField = atlasAssetField; }
	}
}
