// Stand-in for UnityEngine.Animator, AnimatorStateInfo, ParticleSystem, Canvas, CanvasGroup, Collider2D, BoxCollider2D, Rigidbody and Collision (Unity engine): they hold state; nothing animates, emits or collides.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in only: the state last passed to Play ("" before any).
        public string LastPlayedState { get; private set; } = "";

        public void Play(string stateName)
        {
            LastPlayedState = stateName;
        }

        public void SetTrigger(string name)
        {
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
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    // Holds its settings; there is no physics, so it never moves anything.
    public sealed class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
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
