// Part of the plain stand-in for the Unity engine (no renderer, physics or sound): colliders, for trigger enters.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        bool enabledFlag = true;

        public bool isTrigger;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        /// <summary>
        /// The radius of the sphere the engine tests, before the object's scale.
        /// </summary>
        internal virtual float Extent { get { return 0.5f; } }

        internal float Radius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return Extent * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal override float Extent { get { return radius; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Extent { get { return Mathf.Max(size.x, Mathf.Max(size.y, size.z)) / 2f; } }
    }

    public class MeshCollider : Collider
    {
    }
}
