/*
 * Pooled sprite that shows a plus or minus icon for one of six needs. Its spawner picks the need
 * and sign, and Disable hands control back to that spawner so the next queued icon can appear.
 */
using UnityEngine;

namespace Ponies
{
    public class PropertyChangedIcon : Assets.Plugins.RichUnity.Spawners.ObjectPool.PoolableObject
    {
        public SpriteRenderer SpriteRenderer;

        /// <summary>
        /// Each array holds two sprites: index 0 for IconSign.Plus and index 1 for Minus.
        /// </summary>
        public Sprite[] HealthIcons = new Sprite[2];
        public Sprite[] RestIcons = new Sprite[2];
        public Sprite[] ToiletIcons = new Sprite[2];
        public Sprite[] SatietyIcons = new Sprite[2];
        public Sprite[] HygieneIcons = new Sprite[2];
        public Sprite[] FunIcons = new Sprite[2];

        public void Show(ProperyIconSpawner.IconProperty property,
                         ProperyIconSpawner.IconSign sign)
        {
            // Any sign other than Minus uses slot 0.
            int signInd = 0;
            if (sign == ProperyIconSpawner.IconSign.Minus)
            {
                signInd = 1;
            }

            // An IconProperty value outside the six cases leaves the sprite unchanged.
            switch (property)
            {
                case ProperyIconSpawner.IconProperty.Health:
                    SpriteRenderer.sprite = HealthIcons[signInd];
                    break;
                case ProperyIconSpawner.IconProperty.Rest: 
                    SpriteRenderer.sprite = RestIcons[signInd];
                    break;
                case ProperyIconSpawner.IconProperty.Toilet:
                    SpriteRenderer.sprite = ToiletIcons[signInd];
                    break;
                case ProperyIconSpawner.IconProperty.Satiety:
                    SpriteRenderer.sprite = SatietyIcons[signInd];
                    break;
                case ProperyIconSpawner.IconProperty.Hygiene:
                    SpriteRenderer.sprite = HygieneIcons[signInd];
                    break;
                case ProperyIconSpawner.IconProperty.Fun:
                    SpriteRenderer.sprite = FunIcons[signInd];
                    break;
            }
        }

        /// <summary>
        /// The spawner must be on this icon or one of its parents, since GetComponentInParent
        /// includes the object itself. TryShowNext is called while this icon is still active, and
        /// the icon is deactivated only after that.
        /// </summary>
        public void Disable()
        {
            GetComponentInParent<ProperyIconSpawner>().TryShowNext();
            gameObject.SetActive(false);        
        }
    }
}
