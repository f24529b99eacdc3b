/*
 * Moves a NavMesh agent from point to point around a circle of CircleRadius centred on the target.
 * The position is kept in angle, a fraction of a full turn that SetAngle steps by 0.1 and
 * RandomCircle turns into a world point for SetDestination. OnUpdate sends a new point whenever
 * hasMoved is false. That happens on arrival when KeepCircling is on, after Interval seconds when
 * CircleOnInterval is on, or when the target moves. With NewPositionOnDamage set, a health loss
 * sends a new point at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskCategory("Movement")]
    [TaskDescription("Follows the specified target using the Unity NavMesh.")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=23")]
    public class CircleAttack : NavMeshMovement
    {
        [Tooltip("The GameObject that the agent circles around")]
        public SharedGameObject target;

        [Tooltip("the size of the circle that the ai will follow")]
        public SharedFloat CircleRadius = 30;

        [Tooltip("the ai always keep circling")]
        public SharedBool KeepCircling;

        public SharedFloat Interval = 5;
        [Tooltip("the ai moves to the next point on interval")]
        public SharedBool CircleOnInterval;

        [Tooltip("the ai moves somewhere on the circle after taking damage")]
        public SharedBool NewPositionOnDamage;

        private bool hasMoved;


        /// <summary>
        /// Fraction of a full turn around the target; RandomCircle multiplies it by 360, so a step
        /// of 0.1 moves the point 36 degrees.
        /// </summary>
        private float angle;

        private int moveToSide;
        private int timesAnglesChanged;
        private bool startAngle = true;

        private int changeSideOn;

        private float lastHealth;
        private Health objectHealth;
        private Vector3 lastTargetPosition;
        private Vector3 lastCirclePosition;

        public override void OnStart()
        {
            base.OnStart();

            hasMoved = false;
            // With neither mode set, nothing but target movement would clear hasMoved after the
            // first point, so KeepCircling is forced on.
            if (!KeepCircling.Value)
            {
                if (!CircleOnInterval.Value)
                {
                    KeepCircling.Value = true;
                    Debug.Log("Behavoir CircleAttack: no circling method has been chosen, now set to KeepCircling");
                }
            }


            moveToSide = Random.Range(0, 2);

            // Integer Random.Range gives 0 or 1 here, and either angle gives the same point,
            // straight along +z from the target.
            angle = moveToSide;

            changeSideOn = Random.Range(3, 15);

     

            lastTargetPosition = target.Value.transform.position;
            startAngle = true;


            // Health comes from the root object and may be missing; OnUpdate retries every update
            // until it is found.
            objectHealth = gameObject.transform.root.GetComponent<Health>();

            if(objectHealth != null)
            lastHealth = objectHealth.CurrentHealth;
           
         

        }

        public override TaskStatus OnUpdate()
        {


            if(objectHealth == null)
            {
                objectHealth = gameObject.transform.root.GetComponent<Health>();
                if(objectHealth != null)
                lastHealth = objectHealth.CurrentHealth;
            }

   
         

            //check if the target has moved
            IsTargetMoving();
            if(NewPositionOnDamage.Value)
            CheckObjectHealth();
            if (!hasMoved)
            {
                if (startAngle)
                    SetStartAngle();
                else
                    SetAngle();


                // Example: angle 0.25 and radius 30 give 90 degrees, so the point is 30 units
                // along +x from the target, at the target's height.
                lastCirclePosition = RandomCircle(target.Value.transform.position, CircleRadius.Value, angle);
                SetDestination(lastCirclePosition);
                hasMoved = true;

                
                if (CircleOnInterval.Value)
                    StartCoroutine(Reset(Interval.Value));
            }


            // 25 is 5 squared, so arrival means being within 5 units of the circle point.
            if ((Vector3.SqrMagnitude(transform.position - lastCirclePosition) < 25))
            {
                if (KeepCircling.Value)
                {
                    SetAngle();
                    hasMoved = false;
                }
                else
                {
                    Stop();
                }
                
            }
              

            // Follow is always a running task. It will be stopped if a conditional abort evaluates to true or
            // is stopped by the BehaviorTree
            return TaskStatus.Running;
        }


        /// <summary>
        /// Clears hasMoved after the delay, but only when KeepCircling is off, since in that mode
        /// arrival clears it.
        /// </summary>
        IEnumerator Reset(float time)
        {
            yield return new WaitForSeconds(time);
            if(!KeepCircling.Value)
            hasMoved = false;
        }

        /// <summary>
        /// Steps angle by 0.1 in the current direction. Once changeSideOn steps have been counted,
        /// it first flips the direction and draws a new limit of 3 to 14 steps. Going down, a value
        /// at or below 0 wraps to 1, which is the same heading.
        /// </summary>
        private void SetAngle()
        {
            

            if (timesAnglesChanged == changeSideOn)
            {
                if (moveToSide == 0)
                    moveToSide = 1;
                else
                    moveToSide = 0;

                timesAnglesChanged = 0;
                changeSideOn = Random.Range(3, 15);
            }
            if (moveToSide == 0)
            {
                angle += 0.1f;

                if(angle == 1.1f)
                {
                    angle = 0;
                }
            }
            
            else
            {
                angle -= 0.1f;
                if(angle <= 0)
                {
                    angle = 1;
                }
           }
               
            

            timesAnglesChanged++;
            
           
        }
        /// <summary>
        /// Vector3.Angle of the two positions, taken as vectors from the world origin, is 0 to 180
        /// degrees. After signing, it is clamped to 0..1, so 40 degrees on the positive side gives
        /// 1 and any negative result gives 0.
        /// </summary>
        private void SetStartAngle()
        {
            Vector3 Crossproduct = Vector3.Cross(Vector3.up, target.Value.transform.position);
            angle = Vector3.Angle(transform.position, target.Value.transform.position);
            float sign = Mathf.Sign(Vector3.Dot(transform.position, Crossproduct));
            float signedAngle = sign * angle;
            angle = Mathf.Clamp(signedAngle, 0, 1f);
            timesAnglesChanged++;
            startAngle = false;
        }


        /// <summary>
        /// Angle 0 points along +z and grows toward +x, since sine feeds x and cosine feeds z.
        /// </summary>
        private Vector3 RandomCircle(Vector3 center, float radius, float angle)
        {
           
            float ang = angle * 360;
          
            Vector3 pos = new Vector3();
            pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
            pos.y = center.y;
            pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
           
          
            return pos;
        }

      

        // Reset the public properties back to their original values
        public override void OnReset()
        {
            base.OnReset();
            target = null;
        }

        /// <summary>
        /// Runs after the target moves over 5 units. Interval mode starts a new timer and keeps
        /// hasMoved true; otherwise it steps the angle and clears hasMoved. Because OnUpdate calls
        /// this first, the new point is sent in the same update.
        /// </summary>
        private void IsTargetMoving()
        {
            if ((Vector3.SqrMagnitude(target.Value.transform.position - lastTargetPosition) > 25))
            {
                if (CircleOnInterval.Value)
                {
                    StartCoroutine(Reset(Interval.Value));
                    hasMoved = true;
                }
                else
                {
                    SetAngle();
                    hasMoved = false;
                }
                
                lastTargetPosition = target.Value.transform.position;

            }
               
        }

        /// <summary>
        /// Any drop in health steps the angle and sends a new point at once, regardless of
        /// hasMoved.
        /// </summary>
        private void CheckObjectHealth()
        {
            if(objectHealth != null)
            if(lastHealth > objectHealth.CurrentHealth)
            {
                    lastHealth = objectHealth.CurrentHealth;
                    SetAngle();

                    lastCirclePosition = RandomCircle(target.Value.transform.position, CircleRadius.Value, angle);
                    SetDestination(lastCirclePosition);
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
            // Makes the next run derive its first angle from the positions again.
            startAngle = true;
        }
    }
}
