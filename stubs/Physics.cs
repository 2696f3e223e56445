// Stand-in for Unity's physics (Rigidbody, colliders as boxes, contacts, triggers, Linecast), written from the scripts' calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;

        public Quaternion rotation => transform.rotation;

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
                return;
            force = transform.rotation * force;
            float dt = Time.fixedDeltaTime;
            // The change goes into velocity at once, unlike Unity, which gathers forces and
            // applies them in the next physics step.
            velocity += mode == ForceMode.Force ? force / mass * dt : mode == ForceMode.Acceleration ? force * dt : mode == ForceMode.Impulse ? force / mass : force;
        }

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }

    public class ConstantForce : Component
    {
        public Vector3 force;
    }

    // Une boite: l'echelle de l'objet, tournee avec lui, alignee sur les axes autour de sa position
    public class Collider : Component
    {
        public bool isTrigger;

        internal Vector3 Min => transform.position - Extents;
        internal Vector3 Max => transform.position + Extents;

        Vector3 Extents
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 half = transform.localScale / 2f;
                return (r * new Vector3(half.x, 0f, 0f)).Abs() + (r * new Vector3(0f, half.y, 0f)).Abs() + (r * new Vector3(0f, 0f, half.z)).Abs();
            }
        }
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;

        public int contactCount => contacts.Length;

        public int GetContacts(ContactPoint[] points)
        {
            int count = System.Math.Min(points.Length, contacts.Length);
            System.Array.Copy(contacts, points, count);
            return count;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// No body is pulled by this gravity in this stub, unlike Unity, where a Rigidbody with
        /// useGravity falls by it each step; here only ConstantForce and added forces move bodies.
        /// </summary>
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        internal static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();
        internal static HashSet<(Collider, Collider)> s_Triggers = new HashSet<(Collider, Collider)>();

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);

        // Le collider solide le plus proche que le segment traverse, sauf ceux qui contiennent son debut (les couches ne comptent pas)
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            // Only transform is filled in the hit, unlike Unity, which also gives point, normal
            // and distance.
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider collider in Engine.Live<Collider>())
            {
                Vector3 min = collider.Min, max = collider.Max;
                if (collider.isTrigger || Inside(start, min, max))
                    continue;
                float enter = 0f, exit = 1f;
                for (int i = 0; i < 3; i++)
                {
                    float d = end[i] - start[i];
                    if (System.MathF.Abs(d) < 1e-7f)
                    {
                        if (start[i] < min[i] || start[i] > max[i])
                            exit = -1f;
                        continue;
                    }
                    float t1 = (min[i] - start[i]) / d, t2 = (max[i] - start[i]) / d;
                    enter = System.MathF.Max(enter, System.MathF.Min(t1, t2));
                    exit = System.MathF.Min(exit, System.MathF.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }

        static bool Inside(Vector3 point, Vector3 min, Vector3 max) =>
            point.x > min.x && point.x < max.x && point.y > min.y && point.y < max.y && point.z > min.z && point.z < max.z;

        // Forces, deplacement, puis chaque corps est sorti des colliders solides qu'il chevauche; contacts et triggers
        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = Engine.Live<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic)
                    continue;
                ConstantForce constantForce = body.GetComponent<ConstantForce>();
                if (constantForce != null)
                    body.velocity += constantForce.force / body.mass * dt;
                body.velocity *= Mathf.Clamp01(1f - body.drag * dt);
                body.transform.position += body.velocity * dt;
            }
            HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>(), triggers = new HashSet<(Collider, Collider)>();
            List<Collider> colliders = Engine.Live<Collider>();
            foreach (Rigidbody body in bodies)
            {
                Collider own = body.GetComponent<Collider>();
                if (own == null)
                    continue;
                foreach (Collider other in colliders)
                {
                    if (other.gameObject == body.gameObject || !other.gameObject.activeInHierarchy || !body.gameObject.activeInHierarchy)
                        continue;
                    Vector3 min = Vector3.zero, max = Vector3.zero, overlap = Vector3.zero;
                    bool overlapping = true;
                    for (int i = 0; i < 3; i++)
                    {
                        min[i] = System.MathF.Max(own.Min[i], other.Min[i]);
                        max[i] = System.MathF.Min(own.Max[i], other.Max[i]);
                        overlap[i] = max[i] - min[i];
                        overlapping &= overlap[i] > 0f;
                    }
                    if (!overlapping)
                        continue;
                    if (own.isTrigger || other.isTrigger)
                    {
                        triggers.Add((own, other));
                        if (!s_Triggers.Contains((own, other)))
                        {
                            Engine.Send(body.gameObject, "OnTriggerEnter", other);
                            Engine.Send(other.gameObject, "OnTriggerEnter", own);
                        }
                        continue;
                    }
                    if (body.isKinematic)
                        continue;
                    // Deux points: le centre du chevauchement, aux deux bouts du chevauchement le long du haut du corps
                    Vector3 up = body.transform.up, centre = (min + max) / 2f;
                    float along = (up.Abs().x * overlap.x + up.Abs().y * overlap.y + up.Abs().z * overlap.z) / 2f;
                    int axis = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : (overlap.y < overlap.z ? 1 : 2);
                    float side = body.transform.position[axis] < other.transform.position[axis] ? -1f : 1f;
                    Vector3 normal = Vector3.zero, position = body.transform.position, velocity = body.velocity;
                    normal[axis] = side;
                    position[axis] += side * overlap[axis];
                    body.transform.position = position;
                    if (velocity[axis] * side < 0f)
                        velocity[axis] = 0f;
                    body.velocity = velocity;
                    ContactPoint[] points = { new ContactPoint { point = centre + up * along, normal = normal }, new ContactPoint { point = centre - up * along, normal = normal } };
                    string message = s_Contacts.Contains((own, other)) ? "OnCollisionStay" : "OnCollisionEnter";
                    contacts.Add((own, other));
                    Engine.Send(body.gameObject, message, new Collision { gameObject = other.gameObject, contacts = points });
                    Engine.Send(other.gameObject, message, new Collision { gameObject = body.gameObject, contacts = points });
                }
            }
            // Pairs that stop overlapping are simply dropped: OnTriggerStay, OnTriggerExit and
            // OnCollisionExit are never sent here, unlike Unity.
            s_Contacts = contacts;
            s_Triggers = triggers;
        }
    }
}
