// Stand-in for the Unity engine: 2D physics components (Rigidbody2D, Collider2D, Collision2D, joints) and the 3D
// colliders, written from the game's calls. They hold the values scripts set and read; there is no simulation:
// AddForce/AddTorque change the velocities directly and nothing moves the bodies.
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
    }

    public enum RigidbodyInterpolation2D
    {
        None = 0,
        Interpolate = 1,
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezeRotation = 4,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Degrees per second.</summary>
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None;
        public RigidbodyInterpolation2D interpolation = RigidbodyInterpolation2D.None;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set
            {
                constraints = value
                    ? constraints | RigidbodyConstraints2D.FreezeRotation
                    : constraints & ~RigidbodyConstraints2D.FreezeRotation;
            }
        }

        /// <summary>Only a simulated dynamic body (of mass 1) is pushed: Impulse adds force to the velocity,
        /// Force adds force * fixedDeltaTime (one physics step).</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!simulated || bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            float scale = mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime;
            velocity += force * scale;
        }

        /// <summary>Like AddForce (Force mode) on the angular velocity; a frozen rotation is not turned.</summary>
        public void AddTorque(float torque)
        {
            if (!simulated || bodyType != RigidbodyType2D.Dynamic || freezeRotation)
            {
                return;
            }
            angularVelocity += torque * Time.fixedDeltaTime;
        }
    }

    /// <summary>Any 2D shape; the engine sends OnTriggerEnter2D(Collider2D) / OnCollisionEnter2D(Collision2D).</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>What OnCollisionEnter2D/Stay2D/Exit2D receive: the other collider and the relative velocity.</summary>
    public class Collision2D
    {
        private readonly Collider2D collider;

        public Collision2D(Collider2D collider, Vector2 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }

        public Vector2 relativeVelocity { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class Joint2D : Behaviour
    {
        /// <summary>No physics runs here: a joint that holds its body to a point in the world puts the body
        /// on that point at each fixed step, so a dragged object follows the pointer.</summary>
        protected void HoldAt(Vector2 point)
        {
            transform.position = new Vector3(point.x, point.y, transform.position.z);
        }
    }

    [Serializable]
    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    [Serializable]
    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }

    public class HingeJoint2D : Joint2D
    {
        public bool useMotor;
        public bool useLimits;
        public JointMotor2D motor;
        public JointAngleLimits2D limits;
    }

    public class SpringJoint2D : Joint2D
    {
        public Vector2 connectedAnchor;
        public bool autoConfigureDistance = true;
        public float distance = 1f;
        public float dampingRatio;
        public float frequency;

        private void FixedUpdate()
        {
            HoldAt(connectedAnchor);
        }
    }

    public class TargetJoint2D : Joint2D
    {
        public Vector2 target;

        private void FixedUpdate()
        {
            HoldAt(target);
        }
    }

    /// <summary>Any 3D shape; the engine sends OnTriggerEnter(Collider) / OnTriggerExit(Collider).</summary>
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }
}
