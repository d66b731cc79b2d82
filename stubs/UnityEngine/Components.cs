// Stand-in for UnityEngine.Animator, AnimatorStateInfo, ParticleSystem, Canvas, CanvasGroup, Collider2D, BoxCollider2D, Rigidbody, RigidbodyConstraints and Collision (Unity engine): they hold state; nothing animates, emits or collides.
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in only: the state last passed to Play ("" before any).
        public string LastPlayedState { get; private set; } = "";

        // Stand-in only: the trigger last passed to SetTrigger ("" before any).
        public string LastTrigger { get; private set; } = "";

        public void Play(string stateName)
        {
            LastPlayedState = stateName;
        }

        public void Play(string stateName, int layer)
        {
            LastPlayedState = stateName;
        }

        public void SetTrigger(string name)
        {
            LastTrigger = name;
        }

        // Every state has length 0 here (no clips).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public struct AnimatorStateInfo
    {
        public float length
        {
            get { return 0f; }
        }
    }

    // Plays until stopped.
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    // Holds its settings; there is no physics, so it never moves anything.
    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }
    }

    // Never raised by the stand-in (no physics); a test may send one with SendMessage.
    public class Collision
    {
        private readonly GameObject m_Other;

        public Collision(GameObject other)
        {
            m_Other = other;
        }

        public GameObject gameObject
        {
            get { return m_Other; }
        }

        public Transform transform
        {
            get { return m_Other == null ? null : m_Other.transform; }
        }
    }
}
