/*
 * Places and resets an NPC through init, giving it a random unit heading and fresh protection, and
 * each frame hands control to the strategy set with SetStragegy, which must happen before its
 * first Update.
 */
using UnityEngine;

/// <summary>
/// Drives one NPC creature through its strategy.
/// </summary>
public class NpcActorController : MonoBehaviour {

    private Actor m_actor;
    private NpcStragegyBase m_stragegy;

    void Awake() {
        m_actor = GetComponent<Actor>();
    }

    public Actor GetActor() {
        return m_actor;
    }

    public void init(float x, float y, float radius) {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
        m_actor.Radius = radius;
        // The angle is in radians over the full circle, so its cos and sin give a unit vector,
        // with angle 0 pointing along +x.
        float angle = Random.Range(0.0f, Mathf.PI * 2.0f);
        m_actor.MoveDir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        m_actor.ResetBoost();
        m_actor.Kills = 0;
        m_actor.ProtectTimer = GameDefines.ProtectTime;
    }

    public void SetStragegy(NpcStragegyBase stragegy) {
        m_stragegy = stragegy;
    }

    public void SetRandomAvatar() {
        GetComponent<MeshRenderer>().material.mainTexture = MaterialCache.GetTexture();
    }

    void Update() {
        m_stragegy.Think();
    }
}
