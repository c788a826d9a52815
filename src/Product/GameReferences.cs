/*
 * Exposes scene-wide references to the main camera, its shaker and a skeleton attachment utility
 * through a static instance.
 */
using Zaltarex.Gameplay;
using UnityEngine;
using Zaltarex.Animation;

namespace Product
{
    public class GameReferences : MonoBehaviour
    {
        public Camera mainCamera;
        [HideInInspector] public LayeredShaker cameraShaker;
        public SkeletonAttachmentsUtility mainBlobAttachmentUtility;
        
        private static GameReferences _instance;
        public static GameReferences Instance
        {
            get
            {
                // A read that comes before Awake has run finds the component by a scene search and
                // caches it.
                if (_instance == null)
                    _instance = FindObjectOfType<GameReferences>();
                return _instance;
            }
        }
        
        protected void Awake()
        {
            _instance = this;

            if (mainCamera != null)
            {
                // Left null when no camera is assigned or the camera has no such component.
                cameraShaker = mainCamera.GetComponent<LayeredShaker>();
            }
        }
    }
}
