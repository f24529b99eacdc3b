/*
 * Conditional that watches the owner's Health for a drop in CurrentHealth and hands the last
 * attacker to the tree through returnedObject. Health is looked up first, then the attacker is
 * read from health.lastAttacker on later updates. A health drop sets goTowardsAttacker, and the
 * first update of that search with an attacker known stores a deadline of searchTime seconds; the
 * owner counts as attacked until it passes. ResetReturnedObject decides whether the attacker is
 * forgotten when that deadline passes and which return branch is used.
 */
using UnityEngine.AI;
using BehaviorDesigner.Runtime; 
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=11")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}CanSeeObjectIcon.png")]
    [TaskCategory("Movement")]
    public partial class GotAttacked : Conditional
    {
        public bool goTowardsAttacker = false;

        public SharedFloat searchTime = 10f;


        public bool ResetReturnedObject = true;
        public SharedGameObject returnedObject;
        /// <summary>
        /// -1 means no deadline is stored.
        /// </summary>
        private float attackTime = -1;
        /// <summary>
        /// Reopened when the search time is over and on the failure returns at the end of OnUpdate
        /// so a later search gets a fresh deadline.
        /// </summary>
        private bool canSetTime = true;
        private NavMeshAgent navAgent;
        private bool gotHealth = false;
        private float lastHealth;
        private float currentHealth;
        private Health health;
        private Transform attacker;

        public override void OnAwake()
        {
            navAgent = GetComponent<NavMeshAgent>();
        }

        public override TaskStatus OnUpdate()
        {
            if (!gotHealth)
            {
                GetHealth();
            }
            else if (gotHealth && attacker == null)
            {
                GetAttacker();
            }

            if (health != null)
            {
                currentHealth = health.CurrentHealth;
                
                // lastHealth only follows decreases: from 80, healing to 100 and then dropping to
                // 90 is not counted as a hit.
                if (lastHealth > currentHealth)
                {
                    lastHealth = currentHealth;
                    goTowardsAttacker = true;
                }
            }

            if (goTowardsAttacker && attacker != null)
            {
                SetTime();

                // Search time is over: the deadline is cleared and, when ResetReturnedObject is
                // set, the attacker is dropped so GetAttacker reads it again; the next hit starts
                // a new search with a fresh deadline.
                if (attackTime < Time.time)
                {
                    if (ResetReturnedObject)
                        attacker = null;

                    attackTime = -1;
                    goTowardsAttacker = false;
                    canSetTime = true;
                    return TaskStatus.Failure;
                }
            }

            if (!ResetReturnedObject)
            {
                if (goTowardsAttacker && attacker != null)
                {
                    returnedObject.Value = attacker.gameObject;
                    return TaskStatus.Success;
                }
                else
                {
                    canSetTime = true;
                    return TaskStatus.Failure;
                }
            }

            if (goTowardsAttacker && attacker != null && attackTime >= Time.time)
            {
                returnedObject.Value = attacker.gameObject;
                return TaskStatus.Success;
            }
            else
            {
                canSetTime = true;
                return TaskStatus.Failure;
            }
        }

        private void GetHealth()
        {
            // Read from the root object; until a Health is found, the lookup repeats every update.
            health = transform.root.GetComponent<Health>();
            if (health != null)
            {
                gotHealth = true;
                lastHealth = health.CurrentHealth;
            }
        }
        private void GetAttacker()
        { 
            // Stays null until Health has recorded an attacker, so OnUpdate retries this each
            // update.
            if (health.lastAttacker != null)
                attacker = health.lastAttacker;
        }

        private void SetTime()
        {
            if (canSetTime)
            {
                // Example: searchTime 10 at Time.time 3 gives a deadline of 13.
                attackTime = searchTime.Value + Time.time;
                canSetTime = false;
            }
        }
    }
}
