// Stand-in for UnityEngine.Rigidbody2D (Unity engine, not available here): velocity (and gravity for Dynamic bodies) moves the transform each frame; no contacts are solved.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> All = new List<Rigidbody2D>();

        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool simulated = true;
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool freezeRotation;

        public Rigidbody2D()
        {
            All.Add(this);
            Physics2D.Hook();
        }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position)
        {
            // Moves the body at once here; Unity's MovePosition moves it during the next physics
            // step.
            this.position = position;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            float m = mass > 0 ? mass : 1f;
            velocity += mode == ForceMode2D.Impulse ? force / m : force / m * Time.deltaTime;
        }

        /// <summary>
        /// Empty in this stub; Unity's Sleep and WakeUp change the body's sleep state.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }

        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static || !gameObject.activeInHierarchy) return;
            if (bodyType == RigidbodyType2D.Dynamic)
                velocity += Physics2D.gravity * gravityScale * dt;
            if (velocity.sqrMagnitude > 0)
                position = position + velocity * dt;
        }
    }
}
