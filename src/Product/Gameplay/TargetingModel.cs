using System;
using Product.Gameplay.Entities;
using Zaltarex;
using Zaltarex.Utils;
using UnityEngine;

namespace Product.Gameplay
{
    [CreateAssetMenu(menuName = "Hopeless/Setup/Gameplay/Targeting Model", fileName = "TargetingModel")]
    public class TargetingModel : ZaltarexScriptableObject, ITargetModel
    {
        public event Action<float, bool, bool> OnTargetingChanged;
        public EntityController CurrentTarget => currentTargetEntity;

        [SerializeField] private Vector2 defaultTargetPosition;
        private EntityController currentTargetEntity;
        private Vector2 lastKnownTargetLocation = Vector2.zero;

        public override void OnGameAwake()
        {
            base.OnGameAwake();
            currentTargetEntity = null;
            lastKnownTargetLocation = defaultTargetPosition;
        }

        public void SetTarget(EntityController target)
        {
            // A null target keeps the last known location, so the angle still points where the
            // previous target was.
            currentTargetEntity = target;
            if (currentTargetEntity)
                lastKnownTargetLocation = currentTargetEntity.transform.position;//The last known location is always up to the current target
            
            float angle = MathsUtils.GetAngle(lastKnownTargetLocation);
            // The two flags tell listeners whether a target is set and whether it is friendly.
            OnTargetingChanged?.Invoke(angle, target != null, target != null && target.Model.IsFriendly);
        }

        public void ReturnToDefaultTargeting()
        {
            // Resetting the location first makes the angle raised by SetTarget point at the
            // default spot.
            lastKnownTargetLocation = defaultTargetPosition;
            SetTarget(null);
        }

        public Vector2 GetTargetPosition()
        {
            Vector2 targetPosition = defaultTargetPosition;
            // A target is followed where it is now. With no target, the last direction is kept
            // but pulled to the default spot's distance; a zero location falls back to the default
            // spot.
            if (currentTargetEntity != null)
                targetPosition = currentTargetEntity.transform.position;
            else if (lastKnownTargetLocation != Vector2.zero)
                targetPosition = lastKnownTargetLocation.GetWithMagnitude(defaultTargetPosition.magnitude);
            
            return targetPosition;
        }
    }
}
