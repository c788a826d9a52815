/*
 * Moves its object every frame to the targeting model's current aim point, which it looks up once
 * at Start.
 */
using Zaltarex;

namespace Product.Gameplay
{
    public class TargetMarker : ZaltarexBehaviour
    {
        private TargetingModel targetingModel;

        protected void Start()
        {
            targetingModel = ServiceLocator.Get<TargetingModel>();
        }

        protected void Update()
        {
            transform.position = targetingModel.GetTargetPosition();
        }
    }
}
