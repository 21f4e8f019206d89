/*
 * Runs a 2D contact pass over the scene's box colliders once per physics step. It compares only x
 * and y extents and ignores rotation. step tests every pair of colliders, keeps the pairs that
 * overlap now in touching, and messages a pair only on the step it starts to overlap. It then
 * tests each playing, collision-enabled particle system against the same collider list, and
 * messages that system on every step its shape reaches a collider. reset forgets all remembered
 * pairs, so the next step treats each current overlap as new.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part of Unity's physics: after each physics step it finds the box colliders that
/// started to overlap (one side with a rigidbody, as Unity requires) and sends OnCollisionEnter, or
/// OnTriggerEnter when either is a trigger, to both. A playing particle system with collision on
/// sends OnParticleCollision for every collider its particles reach: a circle of its radius, or a
/// beam of its length and width along its up.
/// </summary>
static class Contacts
{
    /// <summary>
    /// Pairs of collider hash codes, in list order, that overlapped on the previous step; a pair
    /// absent from this set counts as newly touching.
    /// </summary>
    static HashSet<(int, int)> touching = new HashSet<(int, int)>();

    public static void reset() => touching.Clear();

    /// <summary>
    /// An axis-aligned rectangle in the XY plane; half.z is always zero and is never read.
    /// </summary>
    struct Box
    {
        public Vector3 centre, half;
    }

    static Box box(BoxCollider c)
    {
        // Size and centre offset are scaled by the world scale but not rotated; Abs keeps half
        // extents positive under a negative scale, so size (1,1) with scale (2,-3) gives half (1,
        // 1.5).
        Vector3 scale = c.transform.lossyScale;
        Vector3 size = Vector3.Scale(c.size, scale);
        return new Box
        {
            centre = c.transform.position + Vector3.Scale(c.center, scale),
            half = new Vector3(System.Math.Abs(size.x) / 2, System.Math.Abs(size.y) / 2, 0)
        };
    }

    static bool ready(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

    /// <summary>
    /// Strict less-than: boxes whose edges just meet, such as centres 2 apart with halves of 1 and
    /// 1, do not overlap.
    /// </summary>
    static bool overlap(Box a, Box b) =>
        System.Math.Abs(a.centre.x - b.centre.x) < a.half.x + b.half.x && System.Math.Abs(a.centre.y - b.centre.y) < a.half.y + b.half.y;

    public static void step()
    {
        List<BoxCollider> colliders = Engine.sceneObjects
            .Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<BoxCollider>())
            .Where(c => c != null && c.enabled)
            .ToList();
        var now = new HashSet<(int, int)>();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                BoxCollider a = colliders[i], b = colliders[j];
                // Checked again for each pair because the list is built once, before any message
                // in this loop is sent.
                if (!ready(a) || !ready(b)) continue;
                if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                // Colliders under the same root never touch each other, so a ship's own parts skip
                // one another.
                if (a.transform.root == b.transform.root) continue;
                if (!overlap(box(a), box(b))) continue;
                var key = (a.GetHashCode(), b.GetHashCode());
                // The key is added before the touching check, so a pair that stays overlapped
                // stays remembered; once the pair separates it drops out, and a later overlap
                // fires again.
                now.Add(key);
                if (touching.Contains(key)) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    send(a.gameObject, "OnTriggerEnter", b);
                    send(b.gameObject, "OnTriggerEnter", a);
                }
                else
                {
                    send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                    send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                }
            }
        }
        touching = now;

        foreach (ParticleSystem ps in Engine.sceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<ParticleSystem>()).Where(p => p != null).ToList())
        {
            if (!ps.isPlaying || !ps.collision.enabled || !ps.gameObject.activeInHierarchy) continue;
            foreach (BoxCollider c in colliders)
            {
                if (!ready(c) || c.transform.root == ps.transform.root) continue;
                // Unlike box pairs, this fires on every step the shape reaches the collider, and
                // only the particle system's object receives it; the collider needs no rigidbody.
                if (reaches(ps, box(c))) send(ps.gameObject, "OnParticleCollision", c.gameObject);
            }
        }
    }

    static bool reaches(ParticleSystem ps, Box target)
    {
        Vector3 origin = ps.transform.position;
        // The target is treated as a square grown by its larger half extent, so both tests below
        // measure against that inflated size.
        float reach = System.Math.Max(target.half.x, target.half.y);
        if (ps.length > 0)
        {
            Vector3 up = ps.transform.up;
            Vector3 offset = target.centre - origin;
            offset.z = 0;
            float along = Vector3.Dot(offset, up);
            // Example: length 30, width 0.8 and a target half of 0.5 accept along values from -0.5
            // to 30.5 and a sideways distance up to 0.9.
            if (along < -reach || along > ps.length + reach) return false;
            Vector3 side = offset - up * along;
            return side.magnitude <= ps.width / 2 + reach;
        }
        // Distance from the origin to the box's nearest point: origin (0,0), centre (4,0), half
        // 0.5 and radius 3 give dx 3.5, and 12.25 > 9 misses. A zero radius still hits a box that
        // contains the origin.
        float dx = System.Math.Max(System.Math.Abs(target.centre.x - origin.x) - target.half.x, 0);
        float dy = System.Math.Max(System.Math.Abs(target.centre.y - origin.y) - target.half.y, 0);
        return dx * dx + dy * dy <= ps.radius * ps.radius;
    }

    static void send(GameObject target, string message, object argument)
    {
        // Inactive or destroyed targets get nothing; otherwise each MonoBehaviour on the object is
        // passed to Engine.message.
        if (target == null || !target.activeInHierarchy) return;
        foreach (MonoBehaviour b in target.GetComponents(typeof(MonoBehaviour)))
        {
            Engine.message(b, message, argument);
        }
    }
}
