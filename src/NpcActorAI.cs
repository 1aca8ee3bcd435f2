/*
 * NPC steering logic that sets an actor's TargetDir. Each strategy's Think decides a heading. Flee
 * and seek scan ActorManager's actor list for the nearest larger or smaller actor within a
 * gap-based range, and steer away from or toward it. When no such actor is found, they fall back
 * to a wandering heading that changes on a timer. AIStateBase only supplies an empty per-frame
 * hook and a gap-distance helper, both sharing the controller reference.
 */
using UnityEngine;


public abstract class AIStateBase
{
    protected NpcActorController controller;

    public AIStateBase(NpcActorController controller)
    {
        this.controller = controller;
    }

    public virtual void Update(float dt)
    {
    }

    /// <summary>
    /// Returns the gap between the two actors' edges: the square root of GameUtils.DistSqVector2's
    /// result minus both radii. For example, centres 5 apart with radii 1 and 2 give 2. The result
    /// is negative when the actors overlap.
    /// </summary>
    public float GetTargetDistance(Actor target)
    {
        float radius = controller.GetActor().Radius;
        float targetRadius = target.Radius;

        float dist = Mathf.Sqrt(GameUtils.DistSqVector2(controller.transform.localPosition, target.transform.localPosition));

        return dist - radius - targetRadius;
    }
}

public abstract class NpcStragegyBase
{
    protected NpcActorController controller;

    //使用策略的时候，子类的定制，是通过这个Think函数。
    abstract public void Think();
    
    public NpcStragegyBase(NpcActorController controller)
    {
        this.controller = controller;
    }

    /// <summary>
    /// call by subclass
    /// </summary>
    /// <returns>The nearest large actor.</returns>
    /// <param name="range">Range.</param>
    protected Actor GetNearestLargeActor(float range)
    {        
        Actor act = controller.GetActor();
        float radius = act.Radius;

        Vector2 pos = GameUtils.ConvertToV2(act.transform.localPosition);

        var actors = ActorManager.Instance.GetActors();
        // Starting at range means only actors whose gap is below range can be picked. With no such
        // actor, or an empty list, the method returns null.
        float min_dist = range;
        Actor nearest = null;

		Actor player = PlayerController.Instance.GetActor();


        for (var node = actors.First; node != null; node = node.Next)
        {
            if (node.Value == act)
            {
                continue;
            }

            var obj_act = node.Value;

            // The comparison is strict, so an actor with exactly the same radius is skipped by
            // both this search and the small-actor search.
            if (obj_act.Radius > radius)
            {
                    Vector2 otherPos = GameUtils.ConvertToV2(obj_act.transform.localPosition);
                    var dist = Vector2.Distance(otherPos, pos); 
                    dist -= obj_act.Radius + radius; //这里是表面距离

					if(player == obj_act)
					{
						// The player's gap is shortened by 2. The player therefore wins against
						// another actor up to 2 units nearer and is found up to 2 units past
						// range. For example, with range 5, a player gap of 6.5 becomes 4.5 and
						// qualifies.
						dist -= 2f;
					}
                    
                    // A strict comparison keeps the earlier actor in list order on a tie.
                    if (dist < min_dist)
                    {
                        min_dist = dist;
                        nearest = obj_act;
					}   
            }
        }
        return nearest;
    }

    protected Actor GetNearestSmallActor(float range)
    {
        Actor act = controller.GetActor();
        float radius = act.Radius;

        Vector2 pos = GameUtils.ConvertToV2(act.transform.localPosition);

        var actors = ActorManager.Instance.GetActors();
        float min_dist = range;
        Actor nearest = null;

		Actor player = PlayerController.Instance.GetActor();

        for (var node = actors.First; node != null; node = node.Next)
        {
            if (node.Value == act)
            {
                continue;
            }

            var obj_act = node.Value;

            // Only strictly smaller actors count as prey.
            if (obj_act.Radius < radius)
            {
                    Vector2 otherPos = GameUtils.ConvertToV2(obj_act.transform.localPosition);
                    var dist = Vector2.Distance(otherPos, pos);
                    dist -= obj_act.Radius + radius; //这里是表面距离

					if(player == obj_act)
					{
						dist -= 2f;
					}

                    if (dist < min_dist)
                    {
                        min_dist = dist;
                        nearest = obj_act;
					}   
            }
        }
        return nearest;
    }

    public virtual void OnCollide(Actor act)
    {
    }
}

/// <summary>
/// Now and then turns to a random heading. The other strategies fall back on it.
/// </summary>
public class NpcStragegyWander : NpcStragegyBase
{
    // How far, edge to edge, an NPC looks for actors to flee or seek.
    protected const float SightRange = 5f;

    private float m_nextTurnTime = 0f;

    public NpcStragegyWander(NpcActorController controller) : base(controller)
    {
    }

    public override void Think()
    {
        // m_nextTurnTime starts at 0, so the first call picks a heading at once. Later calls keep
        // the heading for 1 to 3 seconds.
        if (Time.time < m_nextTurnTime)
        {
            return;
        }
        m_nextTurnTime = Time.time + Random.Range(1f, 3f);
        // A uniform angle gives a unit-length heading in any direction.
        float angle = Random.Range(0f, Mathf.PI * 2f);
        controller.GetActor().TargetDir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
    }

    /// <summary>
    /// Toward the other actor with sign 1, away from it with sign -1; false when there is none.
    /// </summary>
    protected bool SteerRelativeTo(Actor other, float sign)
    {
        if (other == null)
        {
            return false;
        }
        Vector3 delta = other.transform.localPosition - controller.transform.localPosition;
        // The vector is not normalised, so its length grows with the distance between the actors,
        // and the z offset is dropped.
        controller.GetActor().TargetDir = new Vector2(delta.x, delta.y) * sign;
        return true;
    }
}

public class NpcStragegyFlee : NpcStragegyWander
{
    public NpcStragegyFlee(NpcActorController controller) : base(controller)
    {
    }

    public override void Think()
    {
        // The wander timer advances only on fallback calls. After a chase ends, a new random
        // heading may be picked straight away.
        if (!SteerRelativeTo(GetNearestLargeActor(SightRange), -1f))
        {
            base.Think();
        }
    }
}

public class NpcStragegySeek : NpcStragegyWander
{
    public NpcStragegySeek(NpcActorController controller) : base(controller)
    {
    }

    public override void Think()
    {
        if (!SteerRelativeTo(GetNearestSmallActor(SightRange), 1f))
        {
            base.Think();
        }
    }
}

/// <summary>
/// Flees a larger actor in range first, else seeks a smaller one, else wanders.
/// </summary>
public class NpcStragegySeekFlee : NpcStragegyWander
{
    public NpcStragegySeekFlee(NpcActorController controller) : base(controller)
    {
    }

    public override void Think()
    {
        // Short-circuit evaluation means seeking is tried only when no larger actor is in range,
        // so fleeing always takes priority.
        if (!SteerRelativeTo(GetNearestLargeActor(SightRange), -1f)
            && !SteerRelativeTo(GetNearestSmallActor(SightRange), 1f))
        {
            base.Think();
        }
    }
}
