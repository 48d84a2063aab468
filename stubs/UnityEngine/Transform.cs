// Stands in for the Unity engine (not the engine): the transform, which takes its children along
// when it moves.
namespace UnityEngine
{
    public class Transform : Component
    {
        private Vector3 m_position;
        /// <summary>
        /// Setting rotation turns no children, unlike Unity, where children turn with their parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => m_position;
            set
            {
                var moved = value - m_position;
                m_position = value;
                foreach (var obj in PlayerLoop.objects)
                {
                    if (obj.transform.parent == this)
                    {
                        obj.transform.position += moved;
                    }
                }
            }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform parent)
        {
            this.parent = parent;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }
}
