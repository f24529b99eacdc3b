/*
 * Keeps the enemies registered in a mission until they are killed, and answers the request for a
 * random living one. A killed enemy that drops a pickup drops a random one of the Database's
 * pickups where it died. The convoy escorts registered as nav agents are kept in the behaviour
 * trees' global "Agents" list until they are killed.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using WelbeVel;

public partial class EnemyTracker : MonoBehaviour
{
    private List<Transform> enemies = new List<Transform>();
    private SharedGameObjectList agents = new List<GameObject>();

    private void OnEnable()
    {
        EventManager.OnRegisterEnemy += EventManager_OnRegisterEnemy;
        EventManager.OnEnemyKilled += EventManager_OnEnemyKilled;
        EventManager.OnRequestRandomEnemy += EventManager_OnRequestRandomEnemy;
        EventManager.OnDropPickup += EventManager_OnDropPickup;
        EventManager.OnRegisterNavAgent += EventManager_OnRegisterNavAgent;
        EventManager.OnAgentKilled += EventManager_OnAgentKilled;
        GlobalVariables.Instance.SetVariable("Agents", agents);
    }

    private void OnDisable()
    {
        EventManager.OnRegisterEnemy -= EventManager_OnRegisterEnemy;
        EventManager.OnEnemyKilled -= EventManager_OnEnemyKilled;
        EventManager.OnRequestRandomEnemy -= EventManager_OnRequestRandomEnemy;
        EventManager.OnDropPickup -= EventManager_OnDropPickup;
        EventManager.OnRegisterNavAgent -= EventManager_OnRegisterNavAgent;
        EventManager.OnAgentKilled -= EventManager_OnAgentKilled;
    }

    private void EventManager_OnRegisterNavAgent(Transform agent)
    {
        agents.Value.Add(agent.root.gameObject);
    }

    private void EventManager_OnAgentKilled(Transform agent)
    {
        agents.Value.Remove(agent.root.gameObject);
    }

    private void EventManager_OnRegisterEnemy(Transform enemy)
    {
        enemies.Add(enemy);
    }

    private void EventManager_OnEnemyKilled(Transform enemy)
    {
        enemies.Remove(enemy);
    }

    private Transform EventManager_OnRequestRandomEnemy(Transform from)
    {
        enemies.RemoveAll(x => x == null);
        return enemies.Count > 0 ? enemies[Random.Range(0, enemies.Count)] : null;
    }

    private void EventManager_OnDropPickup(Vector3 position)
    {
        List<Database.Pickup> pickups = Singleton<Database>.Instance.Pickups;
        if (pickups.Count == 0)
            return;

        Database.Pickup drop = Singleton<Database>.Instance.GetPickup(pickups[Random.Range(0, pickups.Count)].Type);
        Pickup pickup = Instantiate(drop.Prefab, position, Quaternion.identity).GetComponent<Pickup>();
        pickup.SetPickup(pickup.Value);
    }
}
