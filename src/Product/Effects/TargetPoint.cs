/*
 * A serializable target point. It is either a fixed position, or a target model's position plus
 * that fixed position as an offset. relativeToWorld tells callers whether to use the result in
 * world or local space.
 */
using System;
using Product.Gameplay;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Effects
{
	[Serializable]
	public class TargetPoint
	{
		[ImplementsInterface(typeof(ITargetModel))]
		[SerializeField]
		private UnityEngine.Object targeterModel;
		
		[SerializeField]
		private Vector2 fixedPosition;

		public bool relativeToWorld = true;
		
		private ITargetModel targeter;
		
		public Vector2 Position
		{
			get
			{
				// The Unity object is cast to ITargetModel on first use and kept. A destroyed
				// object fails the check, and without a target the point is just fixedPosition.
				if (targeterModel && targeter == null)
				{
					targeter = targeterModel as ITargetModel;
				}

				if (targeter != null)
				{
					return targeter.GetTargetPosition() + fixedPosition;
				}

				return fixedPosition;
			}
		}
	}
}
