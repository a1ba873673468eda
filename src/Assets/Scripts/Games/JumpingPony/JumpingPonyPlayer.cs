/*
 * Holds the player's jump performer and exposes its facing as the sign of the local x scale.
 */
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Games.JumpingPony
{
    public class JumpingPonyPlayer : MonoBehaviour
    {
        public JumpPerformer JumpPerformer;

        public bool FacingRight
        {
            get
            {
                return (transform.localScale.x > 0);
            }
            set
            {
                // The scale is flipped only when the requested direction differs, so repeated sets
                // keep the facing. A zero x scale counts as facing left.
                if (value && !FacingRight || !value && FacingRight)
                {
                    Vector3 scale = transform.localScale;
                    scale.x = -scale.x;
                    transform.localScale = scale;
                }
            }
        }
    }
}
