/*
 * Picks a Behavior Designer external tree by aiType and hands it to the child BehaviorTree. In the
 * editor, Update reassigns the tree whenever assignAiType is set. In play mode, Start assigns it
 * once and then pushes speed, target tag and the settings for the chosen AI type into the tree's
 * named variables. It also renames the object after the AI type.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using WelbeVel;

[System.Serializable]
[ExecuteInEditMode]
public partial class SetAI : MonoBehaviour {
	public bool assignAiType;
	public AIType aiType;
	/// <summary>
	/// Indexed by the integer value of aiType, so the order here must match the AIType enum.
	/// </summary>
	public ExternalBehavior[] AI;

	public bool SetSpeed;
	public float Speed;
	public bool SetTargetTag;
	public string TargetTag;

	public bool GetPosFromGlobalVar;
	public Transform InvaderAttackPosition;
	public List<GameObject> PatrolWayPoints;
	public GameObject ConvoyWayPoint;
	public bool ConvoyIsAlone;
	public bool ConvoyRouteToTarget;
	public List<GameObject> ConvoyRoute;
	public GameObject ConvoyToDefend;

	ExternalBehavior aiTree;
	BehaviorTree behavoirTree;
	/// <summary>
	/// These Shared wrappers stage each value before it is passed to the tree by name. The two
	/// lists are built from a List by implicit conversion.
	/// </summary>
	SharedFloat _Speed = new SharedFloat();
	SharedString _TargetTag = new SharedString();
	SharedBool _InvaderGetPosFromGlobalVar = new SharedBool();
	SharedTransform _InvaderAttackPosition = new SharedTransform();
	SharedGameObjectList _PatrolWayPoints = new List<GameObject>();
	SharedGameObject _ConvoyWayPoint = new SharedGameObject();
	SharedBool _ConvoyIsAlone = new SharedBool();
	SharedBool _ConvoyRouteToTarget = new SharedBool();
	SharedGameObjectList _ConvoyRoute = new List<GameObject>();
	SharedGameObject _ConvoyToDefend = new SharedGameObject();

	void Start ()
	{
		if (Application.isPlaying && assignAiType)
		{
			aiTree = AI[(int)aiType];
			// Uses the first BehaviorTree on this object or its children.
			behavoirTree = GetComponentInChildren<BehaviorTree>();
			behavoirTree.ExternalBehavior = aiTree;
			// Variables are set only after the external tree is assigned.
			SetVariables();
		}
	}

	void Update()
	{
		// Runs only while not playing, so the editor keeps the chosen tree in place.
		if(!Application.isPlaying && assignAiType)
		{
			aiTree = AI[(int)aiType];
			behavoirTree = GetComponentInChildren<BehaviorTree>();
			behavoirTree.ExternalBehavior = aiTree;
		}
	}

	void SetVariables()
	{
		SetName();

		if (SetSpeed)
		{
			_Speed.Value = Speed;
			// The plain value goes to the tree, not the wrapper.
			behavoirTree.SetVariableValue("Speed", _Speed.Value);
		}

		if (SetTargetTag)
		{
			_TargetTag.Value = TargetTag;
			behavoirTree.SetVariableValue("TargetTag", _TargetTag.Value);
		}

		switch (aiType)
		{
		case AIType.Invader:
			_InvaderGetPosFromGlobalVar.Value = GetPosFromGlobalVar;
			behavoirTree.SetVariableValue("GetPosFromGlobalVar", _InvaderGetPosFromGlobalVar.Value);
			if (!GetPosFromGlobalVar)
			{
				// Only when the position is not read from the global variable; the wrapper is
				// replaced from the Transform by implicit conversion.
				_InvaderAttackPosition = InvaderAttackPosition;
				behavoirTree.SetVariableValue("AttackTarget", _InvaderAttackPosition.Value);
			}
			break;
		case AIType.Patrol:
			// Cleared and refilled, so the tree's list holds exactly the inspector's waypoints.
			_PatrolWayPoints.Value.Clear();
			for (int i = 0; i < PatrolWayPoints.Count; i++)
			{
				_PatrolWayPoints.Value.Add(PatrolWayPoints[i]);
			}
			behavoirTree.SetVariableValue("Patrol", _PatrolWayPoints.Value);
			break;
		case AIType.Convoy:
			// Sent only when assigned; otherwise the tree keeps its own value.
			if (ConvoyWayPoint != null)
			{
				_ConvoyWayPoint.Value = ConvoyWayPoint;
				behavoirTree.SetVariableValue("WayPoint", _ConvoyWayPoint.Value);
			}

			_ConvoyIsAlone.Value = ConvoyIsAlone;
			behavoirTree.SetVariableValue("IsAlone", _ConvoyIsAlone.Value);

			// Built from the bool by implicit conversion.
			_ConvoyRouteToTarget = ConvoyRouteToTarget;
			behavoirTree.SetVariableValue("UseRouteToTarget", _ConvoyRouteToTarget.Value);

			// The route is sent only with two or more points; an empty or one-point route leaves
			// the tree's value.
			if (ConvoyRoute.Count > 1)
			{
				_ConvoyRoute.Value.Clear();
				for (int i = 0; i < ConvoyRoute.Count; i++)
				{
					_ConvoyRoute.Value.Add(ConvoyRoute[i]);
				}
				behavoirTree.SetVariableValue("RouteToTarget", _ConvoyRoute.Value);
			}
			break;
		case AIType.ConvoyDefence:
			if (ConvoyWayPoint != null)
			{
				_ConvoyWayPoint.Value = ConvoyWayPoint;
				behavoirTree.SetVariableValue("WayPoint", _ConvoyWayPoint.Value);
			}
			if (ConvoyToDefend != null)
			{
				_ConvoyToDefend.Value = ConvoyToDefend;
				behavoirTree.SetVariableValue("Convoy", _ConvoyToDefend.Value);
			}
			// Wraps the object tagged Player by implicit conversion, and a Player must exist here.
			SharedGameObject player = GameObject.FindWithTag("Player");
			behavoirTree.SetVariableValue("Player", player.Value);

			// Convoy defenders also register as nav agents.
			EventManager.RegisterNavAgent(transform);
			break;
		}
	}
	/// <summary>
	/// Appends the AI type with any "Tank" and "AI" text removed. An object named Unit with type
	/// Patrol becomes "Unit Patrol", and each call appends again.
	/// </summary>
	void SetName()
	{
		string firstName = transform.name;
		string lastName =  aiType.ToString();
		if(lastName.Contains("Tank"))
			lastName = lastName.Replace("Tank", string.Empty);
		if(lastName.Contains("AI"))
			lastName = lastName.Replace("AI", string.Empty);
		transform.name = firstName + " " + lastName;

	}
}
