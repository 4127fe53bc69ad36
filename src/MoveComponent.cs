/*
 * Moves the object along a list of waypoints so it reaches the last one at a set deadline.
 * SetNodeList (also called by Init) stores the list and precomputes each node's remaining path
 * length, UpdateArriveTime sets the deadline, and StartMove aims at the first node and enters
 * MOVE_START. Each Update then derives speed from remaining distance over remaining time, steps
 * toward the current node, advances on reaching it and fires the callbacks. calcDepth sets the z
 * of the Soldier child from the iso position of its depthPos child.
 */
using UnityEngine;
using System.Collections.Generic;


public class MoveComponent : MonoBehaviour
{

	public delegate void MoveCallback();

	enum MoveState
	{
		IDLE,
		MOVE_START,
		MOVE_OVER,
	}
	

	public void Init(ref List<Vector3> list, float arriveTime)
	{
		SetNodeList(ref list);
		UpdateArriveTime(arriveTime);
	}


	public void SetNodeList(ref List<Vector3> list)
	{
		nodeList = list;
		UpdateNodeList();
	}


	/// <summary>
	/// Stores in nodeDistance[i] the path length from node i to the last node: for nodes at x=0, 1,
	/// 3 it holds [0]=3, [1]=2, [2]=0. An empty list only sets [0]=0.
	/// </summary>
	public void UpdateNodeList()
	{
		nodeMaxNum = nodeList.Count;

		float distance = 0.0f;
		for (int i = (nodeMaxNum - 1); i > 0; --i ) {
			nodeDistance[i] = distance;
			distance += Vector3.Distance(nodeList[i], nodeList[i - 1]);
		}
		nodeDistance[0] = distance;
	}


	public void UpdateArriveTime(float arriveTime)
	{
		// Keeps an absolute deadline on the realtime clock; the argument is divided by 100, so 250
		// means 2.5 s from now.
		this.arriveTime = arriveTime / 100f + Time.realtimeSinceStartup;
	}


	void Awake()
	{
		depthTrans = transform.FindChild("Soldier/depthPos");
		skinTrans = transform.FindChild("Soldier");
	}


	public List<Vector3> GetNodeList()
	{
		return nodeList;
	}
	

	void TestData()
	{
		int count = 9;
		List<Vector3> list = new List<Vector3>();
		for (int i = 0; i < count; ++i) {
			Vector3 node = new Vector3(i, 0f, 0f);
			list.Add(node);
		}

		arriveTime = Time.realtimeSinceStartup + 9f;

		Init(ref list, arriveTime);

		StartMove();
	}

	Vector3 isoPos = new Vector3(0f, 0f, 0f);
	Vector3 targetPos = new Vector3(0f, 0f, 0f);
	public void calcDepth()
	{
		IsoUtils.screenToIsoOut(depthTrans.position, out isoPos);
		// Only z of targetPos is ever written, so each call also puts the skin child's local x and
		// y back to 0.
		this.targetPos.z = (isoPos.x * 100f + isoPos.z * 100f) * 0.886f - isoPos.y * 0.707f;
		this.targetPos.z = this.targetPos.z / 100f;
		this.skinTrans.localPosition = this.targetPos;
	}

	List<Vector3>   nodeList = new List<Vector3>();
	int             nodeIndex;
	int             nodeMaxNum;

	float           speed = 1f;
	float           speedRate = 1f;
	bool            startMove;

	Vector3         nextNode;

	float           arriveTime;
	float           costTime;

	float           realArriveTime;

	float           distanceCurrentNode;
	float           distance;
	float           step;

	MoveState       state;

	Dictionary<int, float> nodeDistance = new Dictionary<int, float>();

	public bool     enabled  = true;
	public bool     depthEnabled = true;
	Transform depthTrans;
	Transform skinTrans;


	public void StartMove()
	{
		realArriveTime = 0;
		nodeIndex       = 0;
		// Needs a non-empty list.
		targetNode      = nodeList[nodeIndex];
		state           = MoveState.MOVE_START;

		if (OnMoveStart != null)
			OnMoveStart();
	}


	void Update()
	{
		if (!enabled)
			return;

		MoveToNode();
	}

	Vector3 currentPosition;
	Vector3 targetNode;
	void MoveToNode() 
	{
		if (state == MoveState.MOVE_START) {
			
			currentPosition = transform.position;
			
			distanceCurrentNode   = Vector3.Distance(currentPosition, targetNode);
			
			// Speed is the whole remaining path over the time left, recomputed every frame: 3
			// units with 1.5 s left gives 2 per second, so a late start speeds up.
			distance     = distanceCurrentNode + GetRestDistance();
			
			costTime      = arriveTime - Time.realtimeSinceStartup;
			
			// Past the deadline the step is unbounded, so the object jumps to the next node on
			// each frame.
			if (costTime <= 0) {
				speed = float.MaxValue;
			} else {
				speed = distance / costTime;
			}

			step = Time.deltaTime * speed * speedRate;
			
			if (distanceCurrentNode >= step) {
				transform.position = Vector3.MoveTowards(currentPosition, targetNode, step);
			} else {
				transform.position = targetNode;
				ChangeNextNode();
			}

			if (OnMove != null)
				OnMove();

			if (depthEnabled)
				calcDepth();
		}
	}
	
	float GetRestDistance()
	{
		if (nodeDistance.Count <= 0) {
			return 0f;
		}

		if (nodeIndex > nodeMaxNum - 1) {
			nodeIndex = nodeMaxNum - 1;
		}

		return nodeDistance[nodeIndex];
	}

	public MoveCallback OnMoveStart;
	public MoveCallback OnMove;
	public MoveCallback OnMoveComplete;
	
	/// <summary>
	/// Past the last node the state leaves MOVE_START, so OnMoveComplete fires only once per
	/// StartMove.
	/// </summary>
	void ChangeNextNode()
	{
		if (++nodeIndex < nodeMaxNum) {
			targetNode = nodeList[nodeIndex];
		} else if (state == MoveState.MOVE_START) {
			realArriveTime = Time.realtimeSinceStartup;
			state = MoveState.MOVE_OVER;

			if (OnMoveComplete != null)
				OnMoveComplete();
		}
	}
}
