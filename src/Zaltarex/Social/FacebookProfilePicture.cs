/*
 * Shows a profile picture on a SpriteRenderer, whose sprite must be set before Awake as it becomes
 * the placeholder, and scales the object to desiredSize.
 */
namespace Zaltarex.Social
{
    using UnityEngine;

    [RequireComponent(typeof(SpriteRenderer))]
    public class FacebookProfilePicture : FacebookProfilePictureBase
    {
        SpriteRenderer imageComponent;

        protected override void Awake()
        {
            base.Awake();

            imageComponent = GetComponent<SpriteRenderer>();
            imagePlacholder = imageComponent.sprite.texture;
        }

        protected override void SetTexture(Texture textureToSet)
        {
            imageComponent.sprite = Sprite.Create(
               (Texture2D)textureToSet, 
               new Rect(0, 0, textureToSet.width, textureToSet.height), 
               new Vector2(0.5f, 0.5f));

            // Example: desiredSize 64 with a 128-pixel-wide texture gives a uniform scale of 0.5.
            float size = (float)desiredSize / textureToSet.width;

            transform.localScale = new Vector2(size, size);
        }

    }
}
