// Stand-in for the Unity engine: 2D physics components that keep their values; there is no
// simulation, only a WheelJoint2D's motor holding its wheel each frame (see EngineLoop).
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float angularDrag;
        public Vector2 centerOfMass;
        public bool isKinematic;

        /// <summary>Adds the torque to the angular velocity.</summary>
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) => angularVelocity += torque;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>What a collision message carries; the host fills it in.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts;
    }

    public struct JointSuspension2D
    {
        public float angle;
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    public class AnchoredJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
        public Vector2 connectedAnchor;
    }

    public class WheelJoint2D : AnchoredJoint2D
    {
        public JointSuspension2D suspension;
        public bool useMotor;
        public JointMotor2D motor;
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
    }

    public class DistanceJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance = true;
    }
}
