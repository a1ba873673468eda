/*
 * Scrolls an object along x by a fixed step each frame, from BeginX toward EndX, and jumps it back
 * to BeginX once it passes EndX, so the layer loops endlessly.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.MainMenu
{
    public class EndlessBackgroundLayer : MonoBehaviour
    {
        public static float Speed = 0.025f;

        public float EndX;
        public float BeginX;
        private bool movingRight;

        public void Start()
        {
            if (Speed < 0)
            {
                throw new ArgumentException("Speed can not be < 0");
            }

            // The order of the two endpoints sets the direction, and equal values count as moving
            // left.
            movingRight = EndX > BeginX;
        }

        public void Update()
        {
            var position = transform.position;
            var speed = movingRight ? Speed : -Speed;
            position.x += speed;

            if (movingRight ? position.x > EndX : position.x < EndX)
            {
                position.x = BeginX;
            }

            transform.position = position;
        }
    }
}
