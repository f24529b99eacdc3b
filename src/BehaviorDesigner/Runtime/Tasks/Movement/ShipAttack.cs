/*
 * Chooses something to attack and passes it every update to the agent's
 * BehaviorEventListener.ShipAttack. Without tags it uses target directly. With tags,
 * FindShipsWithTags fills objects from a tag search or from colliders within magnitude on
 * objectLayerMask. choseTarget then returns the nearest by squared distance, which is written to
 * returnedObject.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskCategory("Action")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png")]
    public class ShipAttack : Action
    {

        /// <summary>
        /// Squared distances in the same order as objects; rebuilt on every choseTarget call.
        /// </summary>
        protected List<GameObject> objects;
        protected List<float> objectdistance;
        protected float lastDistance;

     
        [Tooltip("if you want to object to attack multiple enemy set this to true")]
        public SharedBool useTags = false;

    
        
        [Tooltip("tag of the object you want to attack")]
        public SharedString targetTag;

        public LayerMask objectLayerMask;
        /// <summary>
        /// Radius of the collider search, used only when targetTag is empty.
        /// </summary>
        public SharedFloat magnitude = 5;

        /// <summary>
        /// Forces useTags on and puts target first among the candidates.
        /// </summary>
        public SharedBool useTagsAndTarget;

        public SharedGameObject target;
        public SharedGameObject returnedObject;
        private BehaviorEventListener listener;
        private GameObject attackTarget;

        public ShipAttack()
        {
            objects = new List<GameObject>();
            objectdistance = new List<float>();

           
        }

        public override void OnAwake()
        {
            //find listner of the agent
            listener = GetComponent<BehaviorEventListener>();

            if (listener == null)
                Debug.LogError("There is no BehaviorEventListener attached to the BehaviorAgent");


            if(useTagsAndTarget.Value)
            {
                Debug.Log("11");
                useTags.Value = true;
            }

            //if you want to use tags setup the tags
            if (useTags.Value || useTagsAndTarget.Value)
            {
                FindShipsWithTags();

                choseTarget();

                //setting this on to make it run every frame durring update. this also fixes a bug that will not let the ai fire
                useTags.Value = true;
            }
        }

        public override TaskStatus OnUpdate()
        {

            

            if (!useTags.Value)
            {
                //you use a general target
                if (listener != null && target.Value != null)
                    listener.ShipAttack(target.Value);

            }
            else
            {
                returnedObject.Value = null;
                // Destroyed candidates are dropped; once none is left the list is built again.
                objects.RemoveAll(x => x == null);
                //you want to target objects with a certain tag or radius and this runs every frame in update
                if (objects.Count==0)
                    FindShipsWithTags();

               // The candidate list is only built while empty, so later updates keep choosing from
               // the same objects while they last.
               returnedObject.Value = choseTarget();

                if (returnedObject.Value != null)
                    listener.ShipAttack(returnedObject.Value);


            }

            
            return TaskStatus.Running;
        }

       
        /// <summary>
        /// Appends to objects without clearing them. Target is added only into an empty list, so it
        /// comes first. A named tag takes priority over the collider search.
        /// </summary>
        public void FindShipsWithTags()
        {
            if (useTagsAndTarget.Value == true && objects.Count == 0)
                objects.Add(target.Value);



            //if you didnt chose a specific tag check for any tag within a radius
            if (!string.IsNullOrEmpty(targetTag.Value))
            {


                GameObject[] tmpObjectsByTag = GameObject.FindGameObjectsWithTag(targetTag.Value);

                for (int i = 0; i < tmpObjectsByTag.Length; i++)
                {
                    objects.Add(tmpObjectsByTag[i]);

                }
            }
            else
            {
                // Check for colliders within range
                Collider[] colliders = Physics.OverlapSphere(transform.position, magnitude.Value, objectLayerMask.value);

                // An object with several colliders is added once per collider.
                for (int i = 0; i < colliders.Length; i++)
                {
                    objects.Add(colliders[i].gameObject);
                }
            }

        }

        /// <summary>
        /// Keeps the first distance as the baseline and replaces it only with strictly smaller
        /// ones, so ties go to the earlier object; distances 16, 9, 9 pick index 1. With no objects
        /// it returns attackTarget from the previous call.
        /// </summary>
        public GameObject choseTarget()
        {

            lastDistance = 0;
            objectdistance = new List<float>();

           


         

            //gets the magnitude of every object in the list
            for (int i = 0; i < objects.Count; i++)
            {

                objectdistance.Add(Vector3.SqrMagnitude(transform.position - objects[i].transform.position));
            }

            //sets the target to the closest one
            for (int i = 0; i < objects.Count; i++)
            {

                if(i==0)
                {
                    lastDistance = objectdistance[i];
                    attackTarget = objects[i];
                }

                if (objectdistance[i] < lastDistance)
                {
                    lastDistance = objectdistance[i];
                    attackTarget = objects[i];
                }

            }

           


            return attackTarget;
        }
    }
}
