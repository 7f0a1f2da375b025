// Stand-in for the Unity engine, not Unity: a plain 2D physics of boxes, enough for the game's scripts (no rotation of shapes, no friction, no solver).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        // Масса 1: импульс сразу прибавляется к скорости
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // The mode is ignored, so ForceMode2D.Force also adds the whole vector to velocity at
            // once, where Unity scales a force by the time step and the mass.
            velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
        }
    }

    // Искусства нет, поэтому любая форма - прямоугольник размера size вокруг позиции объекта
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1f, 1f);
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D collider in Colliders())
            {
                Vector3 center = collider.transform.position;
                float dx = Math.Max(0f, Math.Abs(point.x - center.x) - collider.size.x / 2);
                float dy = Math.Max(0f, Math.Abs(point.y - center.y) - collider.size.y / 2);
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && dx * dx + dy * dy <= radius * radius) return collider;
            }
            return null;
        }

        internal static void Simulate(float step)
        {
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                Vector3 from = body.transform.position;
                body.velocity.y -= 9.81f * body.gravityScale * step;
                body.transform.position = from + body.velocity * step;
                Collider2D own = body.GetComponent<Collider2D>();
                // Only a falling body is stopped, and only on the top of a solid collider; Unity
                // also blocks bodies at sides and bottoms.
                if (own == null || !own.enabled || own.isTrigger || body.velocity.y > 0f) continue;
                // Падая сверху на твёрдый коллайдер, тело встаёт на него
                foreach (Collider2D other in colliders)
                {
                    float top = other.transform.position.y + other.size.y / 2;
                    if (other != own && !other.isTrigger && Touch(own, other) && from.y - own.size.y / 2 >= top - 0.01f)
                    {
                        body.transform.position = new Vector3(body.transform.position.x, top + own.size.y / 2);
                        body.velocity.y = 0f;
                    }
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!Touch(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        // Only Enter messages are sent, once a pair starts touching; Unity also
                        // sends Stay every step and Exit when the pair parts.
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter2D", Hit(a, b));
                        Engine.Send(b.gameObject, "OnCollisionEnter2D", Hit(b, a));
                    }
                }
            }
            touching = now;
        }

        static List<Collider2D> Colliders()
        {
            return new List<Collider2D>(Object.FindObjectsOfType<Collider2D>()).FindAll(c => c.enabled);
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
                && Math.Abs(d.x) <= (a.size.x + b.size.x) / 2 + 0.001f && Math.Abs(d.y) <= (a.size.y + b.size.y) / 2 + 0.001f;
        }

        // Нормаль контакта направлена от другого объекта к этому, по оси меньшего перекрытия
        static Collision2D Hit(Collider2D self, Collider2D other)
        {
            Vector3 d = self.transform.position - other.transform.position;
            float overlapX = (self.size.x + other.size.x) / 2 - Math.Abs(d.x);
            float overlapY = (self.size.y + other.size.y) / 2 - Math.Abs(d.y);
            Vector2 normal = overlapY <= overlapX ? new Vector2(0f, Math.Sign(d.y)) : new Vector2(Math.Sign(d.x), 0f);
            return new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
        }
    }
}
