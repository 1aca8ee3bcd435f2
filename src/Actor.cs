/*
 * Moves a round game entity each physics step, turning its movement direction gradually toward a
 * target direction. Its radius sets its drawn scale, speed and score. A boost spends energy for
 * faster movement while spinning the entity once. Trigger contacts let it eat food, or shrink or
 * remove other actors that lie in front of it. Radius changes and eat, hurt and death events are
 * announced to sibling components through SendMessage, and food actors never move.
 */
using UnityEngine;


public class Actor : MonoBehaviour
{
    /// <summary>
    /// Spin added to the rotation while boosting; the boost ends once it passes 360 degrees.
    /// </summary>
    private float m_extraAngle = 0.0f;
    public bool isFood = false;
    
    public const float CostEnergyRate = 5f;
    public const float RecoverEnergyRate = 10f;
    public int Kills = 0;
    private bool m_isBoosting = false;
    private State state = State.MOVING;

    enum State
    {
        STOP,
        MOVING,
    }

    float m_radius = 0.5f;
    Vector2 m_moveDir = Vector2.zero;
    protected Vector2 targetDir = Vector2.zero;
    public float MaxDirChange = 1.0f;

    public float Energy = 100f;
    public float MaxEnergy = 100f;
    /// <summary>
    /// Counts down in FixedUpdate; while either actor's timer is above zero, non-food contacts do
    /// nothing.
    /// </summary>
    public float ProtectTimer = GameDefines.ProtectTime;

    public void ResetBoost()
    {
        m_isBoosting = false;
        m_extraAngle = 0.0f;
        Energy = MaxEnergy;
    }

    public bool CanBoost()
    {
        // Refusing during a running boost means energy is charged only once per spin.
        if (m_isBoosting)
        {
            return false;
        }
        return Energy >= CostEnergyRate;
    }

    public void DoBoost()
    {
        m_isBoosting = true;
        m_extraAngle = 0.0f;
        Energy -= CostEnergyRate;
    }

    public Vector2 TargetDir
    {
        get
        {
            return targetDir;
        }
        set
        {
            targetDir = value.normalized;
        }
    }

    public float Radius
    {
        get
        {
            return this.m_radius;
        }
        set
        {
            // Stopping running tweens first keeps an earlier scale tween from overwriting the
            // scale set below.
            TweenCompositor.StopTweens(gameObject);

            this.m_radius = value;

            SendMessage("onRadiusChanged", SendMessageOptions.DontRequireReceiver);

            this.transform.localScale = Vector3.one * GetViewScale();
        }
    }

    public virtual float GetViewScale()
    {
        // Scale equals the diameter, so radius 0.5 gives scale 1; food always draws at 0.5.
        return isFood ? 0.5f : m_radius * 2.0f;
    }

    public void TweenSetRadius(float radius)
    {
        // The radius changes at once; only the visible scale animates.
        this.m_radius = radius;

        SendMessage("onRadiusChanged", SendMessageOptions.DontRequireReceiver);

        TweenCompositor tweenCompositor = new TweenCompositor();
        tweenCompositor.ScaleTo(0.1f, Vector3.one * GetViewScale());
        tweenCompositor.Apply(gameObject);
    }

    public int Score
    {
        get
        {
            // Proportional to area: radius 0.5 scores 25 and radius 2 scores 400.
            return (int)(this.m_radius * this.m_radius * 100);
        }
    }

    // Use this for initialization
    public void Start()
    {
        // Reassigning the field runs the setter, so the initial scale is applied and listeners are
        // notified.
        Radius = m_radius;
    }

    public float Speed
    {
        get
        {
           // Speed is inverse to size: radius 0.5 gives 16 and radius 2 gives 4.
           return 8.0f / m_radius;
        }
    }

    public Vector2 MoveDir
    {
        get
        {
            return m_moveDir;
        }
        set
        {
            m_moveDir = value;
            // The target takes the value as given, while the move direction is normalized.
            targetDir = value;
            m_moveDir.Normalize();
        }
    }

    void FixedUpdate()
    {
        if (state != State.MOVING) return;
        if (isFood) return;
        ProtectTimer -= Time.fixedDeltaTime;
        float speed = Speed;

        if (m_isBoosting)
        {
            speed = speed * 1.5f;
            // At radius 0.5 the boosted speed is 24, so the spin is 2400 degrees per second and
            // the boost lasts about 0.15 s.
            float extraSpeed = speed * 100f;
            m_extraAngle += extraSpeed * Time.fixedDeltaTime;
            if (m_extraAngle > 360.0f)
            {
                m_extraAngle = 0.0f;
                m_isBoosting = false;
            }
        }
        else
        {
            // Energy regains 10 per second, so the 5 spent per boost comes back in half a second.
            Energy += RecoverEnergyRate * Time.fixedDeltaTime;
            if (Energy > MaxEnergy)
            {
                Energy = MaxEnergy;
            }
        }

        transform.localRotation = GameUtils.DirToQuat(m_moveDir.x, m_moveDir.y, (-90) - m_extraAngle);

        if (m_moveDir != Vector2.zero)
        {
            Vector3 position = transform.localPosition;
            float distance = Time.fixedDeltaTime * speed;
            position.x += m_moveDir.x * distance;
            position.y += m_moveDir.y * distance;
            // Larger actors get a more negative z, which spreads overlapping actors in depth by
            // size.
            position.z = -m_radius / 100.0f;
            transform.localPosition = position;
            GameMap.Instance.LimitActor(this);
        }

        if (this.m_moveDir != this.targetDir)
        {
            Vector2 deltaDir = targetDir - m_moveDir;

            float deltaChange = deltaDir.magnitude;

            // Turning is capped per physics step; a full reversal (delta magnitude 2) with
            // MaxDirChange 1 takes about two seconds.
            float maxChange = Time.fixedDeltaTime * MaxDirChange;
            if (deltaChange > maxChange)
            {
                // Shortens the change to exactly the per-step limit.
                deltaDir *= maxChange / deltaChange;
            }
            // Normalizing is needed because adding a partial delta changes the vector's length.
            m_moveDir = (m_moveDir + deltaDir).normalized;
        }
    }

    void EatFood(Actor food)
    {
        // Each food adds 0.01 to the area; radius 1 becomes about 1.005.
        TweenSetRadius(Mathf.Sqrt(Radius * Radius +0.01f));
        ActorManager.Instance.RemoveActor(food);
        SendMessage("onEatFood", SendMessageOptions.DontRequireReceiver);
    }

    bool IsCanEatInDirection(Transform other)
    {
        Vector3 localPosition = transform.worldToLocalMatrix.MultiplyPoint(other.position);
        // Only objects on this actor's local positive-y side can be eaten.
        return localPosition.y > 0.0f;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Actor actor = other.GetComponent<Actor>();
        if (actor == null)
        {
            return;
        }
        // Before play starts, contacts with the player's actor are ignored.
        if (GameRuntime.Instance.state!= GameRuntime.State.PLAYING &&  actor == PlayerController.Instance.GetActor())
        {
            return;
        }

        // Food skips the protection-timer check below.
        if (other.tag == "Food")
        {
            if (IsCanEatInDirection(other.transform))
            {
                EatFood(actor);
            }
            return;
        }

        if( ProtectTimer> 0 || actor.ProtectTimer>0 )
        {
            return;
        }
        if (IsCanEatInDirection(other.transform))
        {
            // The eater gains a quarter of the victim's area: radius 1 eating radius 2 becomes
            // sqrt(2), about 1.41.
            TweenSetRadius(Mathf.Sqrt(Radius * Radius + actor.Radius * actor.Radius/4f));
            actor.OnHurt(this);
        }
    }

    void OnKillEnemy(Actor other)
    {
        Kills++;
        SendMessage("onEatEnemy", SendMessageOptions.DontRequireReceiver);
    }

    void OnHurt(Actor other)
    {
        // The victim keeps three quarters of its area and dies below 1. Radius 1.1 leaves 0.9075
        // and dies, while radius 2 leaves 3 and shrinks to about 1.73.
        float newArea = this.Radius * this.Radius - this.Radius * this.Radius / 4f;
        if (newArea < 1)
        {
            other.OnKillEnemy(this);
            SendMessage("onDeadEffect", SendMessageOptions.DontRequireReceiver);
            ActorManager.Instance.RemoveActor(this);
        }
        else
        {
            TweenSetRadius(Mathf.Sqrt(newArea));
            SendMessage("onHurtEffect", SendMessageOptions.DontRequireReceiver);
        }
    }
}
