/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace Assets.Scripts.Games.JumpingPony
{
    public class JumpingPonyTimePickUp : MonoBehaviour
    {
    }
}
