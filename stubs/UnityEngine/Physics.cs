// A plain stand-in for the Unity engine, written for this project from what the game calls; not Unity.
// Axis-aligned boxes only: rotation is ignored, and there is no physics engine behind it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RigidbodyType2D { Dynamic, Kinematic, Static }

public enum ForceMode2D { Impulse }

public class Rigidbody2D : Component
{
    private RigidbodyType2D type;

    public Vector2 velocity;

    // A body made static stops.
    public RigidbodyType2D bodyType
    {
        get => type;
        set => (type, velocity) = (value, value == RigidbodyType2D.Static ? Vector2.zero : velocity);
    }

    // The body's mass is 1, so an impulse adds itself to the velocity.
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;

    public void Sleep() => velocity = Vector2.zero;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}

public class Collision2D
{
    public Collider2D collider;
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    public static Vector2 gravity = new Vector2(0, -9.81f);

    internal static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) =>
        Colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && Overlap(point, size, c));

    // Only a zero-length ray: the collider under the point, triggers included.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
        new RaycastHit2D { collider = Colliders().FirstOrDefault(c => Overlap(origin, Vector2.zero, c)) };

    private static List<BoxCollider2D> Colliders() =>
        Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.enabled).ToList();

    private static bool Overlap(Vector2 point, Vector2 size, BoxCollider2D c) =>
        Math.Abs(point.x - c.transform.position.x) * 2 < size.x + c.size.x
        && Math.Abs(point.y - c.transform.position.y) * 2 < size.y + c.size.y;

    // Moves the dynamic bodies, tells each pair of colliders that starts to overlap, then pushes
    // the bodies out of the solid colliders.
    internal static void Step(float deltaTime)
    {
        var bodies = Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.bodyType == RigidbodyType2D.Dynamic).ToList();
        foreach (Rigidbody2D body in bodies)
        {
            body.velocity += gravity * deltaTime;
            body.transform.position += (Vector3)(body.velocity * deltaTime);
        }

        List<BoxCollider2D> colliders = Colliders();
        var pairs = colliders.SelectMany((a, i) => colliders.Skip(i + 1)
            .Where(b => a.gameObject != b.gameObject && Overlap(a.transform.position, a.size, b)).Select(b => (a, b))).ToList();
        foreach ((BoxCollider2D a, BoxCollider2D b) in pairs.Where(p => !touching.Contains(p)))
        {
            Tell(a, b);
            Tell(b, a);
        }
        touching = pairs.ToHashSet();

        foreach (Rigidbody2D body in bodies)
        {
            BoxCollider2D own = body.GetComponent<BoxCollider2D>();
            foreach (BoxCollider2D wall in colliders.Where(c => c.gameObject != body.gameObject && !c.isTrigger && !own.isTrigger))
            {
                PushOut(body, own, wall);
            }
        }
    }

    private static void Tell(BoxCollider2D self, BoxCollider2D other)
    {
        bool trigger = self.isTrigger || other.isTrigger;
        foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>())
        {
            script.Send(trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { collider = other });
        }
    }

    // Pushes the body out along the shorter axis and takes its velocity along that axis.
    private static void PushOut(Rigidbody2D body, BoxCollider2D own, BoxCollider2D wall)
    {
        Vector3 d = body.transform.position - wall.transform.position;
        float x = (own.size.x + wall.size.x) / 2 - Math.Abs(d.x);
        float y = (own.size.y + wall.size.y) / 2 - Math.Abs(d.y);
        if (x <= 0 || y <= 0) return;
        if (x < y)
        {
            body.transform.position.x += d.x < 0 ? -x : x;
            body.velocity.x = 0;
        }
        else
        {
            body.transform.position.y += d.y < 0 ? -y : y;
            body.velocity.y = 0;
        }
    }
}
