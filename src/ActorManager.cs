/*
 * Keeps the player, NPC and food actors of a round alive, creating them from inactive templates
 * and recycling them instead of destroying them when they are removed. onGamePrepare clears the
 * previous round and resets the player. onGameStart adds the player to the actor list, then spawns
 * 200 foods and 30 NPCs at random map positions. Foods are tracked in a separate list from the
 * actors returned by GetActors. RemoveActor moves eaten food, respawns NPCs in place, and ends the
 * game when the player is removed during play.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActorManager : Singleton<ActorManager> {

    public Actor PlayerObject;
    /// <summary>
    /// Kept inactive from Start on, so only its clones take part in play; clones are parented next
    /// to it.
    /// </summary>
    public Actor NpcTempate;
    public Actor FoodTemplate;

    /// <summary>
    /// Holds the player and every NPC but no food; foods live only in m_foods.
    /// </summary>
    private LinkedList<Actor> m_actors = new LinkedList<Actor>();
    private LinkedList<GameObject> m_foods = new LinkedList<GameObject>();

    const int FOOD_COUNT = 200;
    const int NPC_COUNT = 30;
    void Start () {
        NpcTempate.gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks a behaviour with overall odds of 10% wander, 18% flee (0.9 × 0.2), 18% seek and 54%
    /// seek-flee, because the second roll only happens when the first is at least 0.1.
    /// </summary>
    NpcStragegyBase CreateStragegy(NpcActorController npcController) {
        if (Random.value < 0.1f) {
            return new NpcStragegyWander(npcController);
        }
        else {
            float r = Random.value;
            if (r < 0.2f) {
                return new NpcStragegyFlee(npcController);
            }
            else if (r < 0.4f) {
                return new NpcStragegySeek(npcController);
            }
            else {
                return new NpcStragegySeekFlee(npcController);
            }
        }
    }

    public void AddNpc(float x, float y, float radius) {
        GameObject actObj = Instantiate(NpcTempate.gameObject);
        actObj.transform.parent = NpcTempate.transform.parent;
        actObj.SetActive(true);

        NpcActorController actController = actObj.GetComponent<NpcActorController>();
        actController.init(x, y, radius);
        actController.SetStragegy(CreateStragegy(actController));
        actController.SetRandomAvatar();

        // A value of -1 gives spawned NPCs no protection period, unlike the player, who gets
        // GameDefines.ProtectTime.
        actController.GetActor().ProtectTimer = -1f;

        AddActor(actController.GetActor());
    }

    /// <summary>
    /// Reuses an existing NPC object, which stays in m_actors, and gives it a new position, size,
    /// strategy and avatar. ProtectTimer is left unchanged.
    /// </summary>
    public void RebornNpc(GameObject npcObj, float x, float y, float radius) {
        npcObj.transform.parent = NpcTempate.transform.parent;
        npcObj.SetActive(true);

        NpcActorController actController = npcObj.GetComponent<NpcActorController>();
        actController.init(x, y, radius);
        actController.SetStragegy(CreateStragegy(actController));
        actController.SetRandomAvatar();

    }

    public void AddFood(float x, float y) {
        GameObject actObj = Instantiate(FoodTemplate.gameObject);
        actObj.transform.parent = FoodTemplate.transform.parent;
        actObj.SetActive(true);
        // The z of -0.5 is fixed for every food piece.
        actObj.transform.localPosition = new Vector3(x, y, -0.5f);

        Actor food = actObj.GetComponent<Actor>();
        food.Radius = 0.2f;

        m_foods.AddLast(actObj);
    }

    void AddActor(Actor actor) {
        m_actors.AddLast(actor);
    }

    /// <summary>
    /// Nothing is taken out of m_actors or m_foods here. Food is moved to a new random spot and
    /// NPCs are revived, so the counts stay constant for the whole round.
    /// </summary>
    public void RemoveActor(Actor actor) {
        if (actor.tag == "Food") {
            Vector3 pos = actor.transform.localPosition;
            Vector2 randomPos = GameMap.Instance.GetRandomPosInsideMap(0.1f);
            pos.x = randomPos.x;
            pos.y = randomPos.y;
            actor.transform.localPosition = pos;
        }
        else {
            if (actor != PlayerObject) {
                actor.gameObject.SetActive(false);

                // Both bounds are 1.5, so every revived NPC gets radius 1.5, while GenerateNPCs
                // draws from 1.5 to 2.4.
                float radius = Random.Range(1.5f, 1.5f);
                Vector2 randomPos = GameMap.Instance.GetRandomPosInsideMap(radius);
                RebornNpc(actor.gameObject, randomPos.x, randomPos.y, radius);


            }
            else {
                // Outside the PLAYING state, removing the player does nothing.
                if (GameRuntime.Instance.state == GameRuntime.State.PLAYING) {
                    actor.gameObject.SetActive(false);
                    GameRuntime.Instance.GameOver();
                }
            }
        }
    }

    /// <summary>
    /// Destroys every NPC and food object but keeps the player object, then empties both lists.
    /// onGameStart must re-add the player afterwards.
    /// </summary>
    public void Clear() {
        for (var it = m_actors.First; it != null; it = it.Next) {
            if (it.Value != PlayerObject) {
                Destroy(it.Value.gameObject);
            }
        }

        for (var it = m_foods.First; it != null; it = it.Next)
        {
            if (it.Value != PlayerObject)
            {
                Destroy(it.Value.gameObject);
            }
        }

        m_actors.Clear();
        m_foods.Clear();
    }

    void GenerateFoods()
    {
        GameMap map = GameMap.Instance;
        for (int i = 0; i < FOOD_COUNT; i++)
        {
            Vector2 pos = map.GetRandomPosInsideMap(0.1f);
            AddFood(pos.x, pos.y);
        }
    }

    void GenerateNPCs()
    {
        GameMap map = GameMap.Instance;
        for (int i = 0; i < NPC_COUNT; i++)
        {
            float radius = Random.Range(1.5f, 2.4f);
            Vector2 pos = map.GetRandomPosInsideMap(radius);
            AddNpc(pos.x, pos.y, radius);
        }
    }

    /// <summary>
    /// Returns the live list itself, so callers see later additions.
    /// </summary>
    public LinkedList<Actor> GetActors() {
        return m_actors;
    }


    void onGamePrepare() {
        Clear();
        PlayerObject.gameObject.SetActive(true);
        PlayerObject.GetComponent<PlayerController>().Reset();
    }

    void onGameStart() {
        // The player is registered only here, after Clear has emptied the list in onGamePrepare.
        PlayerObject.ProtectTimer = GameDefines.ProtectTime;
        AddActor(PlayerObject);

        GenerateFoods();
        GenerateNPCs();
    }

    void onGameContinue() {
        PlayerObject.gameObject.SetActive(true);
        PlayerObject.ProtectTimer = GameDefines.ProtectTime;
        // A margin of 5.1 keeps the respawned player at least that far from the map edge.
        Vector2 randomPos = GameMap.Instance.GetRandomPosInsideMap(5.1f);
        PlayerObject.transform.localPosition = new Vector3(randomPos.x, randomPos.y, 
            PlayerController.Instance.transform.localPosition.z);
    }

}
