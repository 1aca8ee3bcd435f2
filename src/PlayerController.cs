using UnityEngine;

/// <summary>
/// Steers the player's creature from the stick and readies it for each round.
/// </summary>
public class PlayerController : Singleton<PlayerController> {

    private Actor m_actor;
    private float m_startRadius;

    protected override void Awake() {
        base.Awake();
        m_actor = GetComponent<Actor>();
        m_startRadius = m_actor.Radius;
    }

    public Actor GetActor() {
        return m_actor;
    }

    public void SetDir(Vector2 dir) {
        m_actor.TargetDir = dir;
    }

    /// <summary>
    /// Back at the map's centre, the origin, with the scene's radius, no kills, full energy and no
    /// motion.
    /// </summary>
    public void Reset() {
        transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
        m_actor.Radius = m_startRadius;
        m_actor.Kills = 0;
        m_actor.ResetBoost();
        m_actor.MoveDir = Vector2.zero;
    }
}
