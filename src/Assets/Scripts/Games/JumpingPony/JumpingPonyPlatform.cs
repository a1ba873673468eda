using Assets.Plugins.RichUnity.Spawners;
using UnityEngine;

namespace Assets.Scripts.Games.JumpingPony
{
    /// <summary>
    /// Pooled platform on the left or right side of the tower. It goes back to the pool once the
    /// pony has climbed as far above it as the platforms kept ahead reach.
    /// </summary>
    public class JumpingPonyPlatform : ObjectPool.PoolableObject
    {
        public bool Right;
        public JumpingPonyMinigameController GameController;

        private void Update()
        {
            // For example, 5 platforms 2 units apart keep a platform until the pony is 10 units
            // above it.
            float keptDistance = GameController.PlatformPositionDeltaY * GameController.PlatformInitialAmount;
            if (transform.position.y < GameController.Player.transform.position.y - keptDistance)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
