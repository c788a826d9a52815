/*
 * When a collider leaves this trigger, its object is deactivated unless its tag matches one of
 * ignoreTags.
 */
using UnityEngine;

namespace Zaltarex.Gameplay
{
    [RequireComponent(typeof(Collider2D))]
    public class AliveZone : MonoBehaviour
    {
        public string[] ignoreTags;

        protected void OnTriggerExit2D(Collider2D collider)
        {
            var go = collider.gameObject;
            foreach (var tag in ignoreTags)
            {
                if(go.CompareTag(tag)) return;
            }

            go.SetActive(false);
        }

    }
}
