using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MoveComponent : MonoBehaviour
{
    private Transform _transform;
    private MaxBattleManager _battleManager;
    private List<Vector3> _nodeList;

    public delegate void MoveCallback(MoveComponent script);

    /// <summary>
    /// 上报移动开始
    /// </summary>
    public MoveCallback OnMoveStart;
    /// <summary>
    /// 上报移动中
    /// </summary>
    public MoveCallback OnMove;
    /// <summary>
    /// 上报移动结束
    /// </summary>
    public MoveCallback OnMoveComplete;

    /// <summary>
    /// 是否有移动
    /// </summary>
    public bool enabled { get; set; }

    // 是否调整y
    public bool depthEnabled { get; set; }
    private double _startTime;
    private double _endTime;

    public void Init(ref List<Vector3> nodeList, float arriveTime)
    {
        _startTime = _battleManager.NowTime;
        // The list must have at least one node, because the unit is placed on the first node
        // before the list is stored.
        _transform.localPosition = nodeList[0];
        SetNodeList(ref nodeList);
        // The end time is measured from the battle clock at Init. For example, NowTime 10 and
        // arriveTime 2 give _endTime 12.
        _endTime = _startTime + arriveTime;
        print(("Init _startTime:" + _startTime + ",_endTime:" + _endTime));
    }

    /// <summary>
    /// 设置节点组
    /// </summary>
    /// <param name="nodeList"></param>
    public void SetNodeList(ref List<Vector3> nodeList)
    {
        // This stores the caller's list itself, not a copy. Later edits by the caller, or the
        // Clear and Add in UpdateNodeList, are seen on both sides.
        this._nodeList = nodeList;
    }

    /// <summary>
    /// 更新节点组
    /// </summary>
    public void UpdateNodeList() 
    {
        // The nodes are copied before the shared list is cleared, so the same points come back in
        // the same order.
        List<Vector3> tempList = new List<Vector3>();
        foreach (Vector3 vector3 in _nodeList)
        {
            tempList.Add(vector3);
        }
        // Any running DOTween tweens on this transform are stopped before the position is changed
        // by hand.
        _transform.DOKill();
        _nodeList.Clear();
        foreach (Vector3 vector3 in tempList)
        {
            _nodeList.Add(vector3);
        }
        double nowTime = _battleManager.NowTime;
        // The step is the time since the last start, less one checkTime. For example, now 5, start
        // 3 and checkTime 0.5 give 1.5, so x moves by speedX * 1.5.
        double step = nowTime - _startTime - checkTime;
        // This keeps the remaining duration and adds one client frame. For example, now 5, end 12,
        // start 3, checkTime 0.5 and frame 0.02 give 13.52.
        _endTime = nowTime + _endTime - _startTime - checkTime + _battleManager.CurrentFrameTime;

        _startTime = nowTime;
        
        _transform.localPosition = new Vector3((float)(_transform.localPosition.x + speedX * step),
            (float)(_transform.localPosition.y + speedY * step), _transform.localPosition.z);

        // MoveAsServerSpeed subtracts this from ServerTime, so the server gap is counted from this
        // restart.
        UpdatecheckTime = (float)_startTime;
    }


    /// <summary>
    /// 设置到达时间
    /// </summary>
    /// <param name="arriveTime"></param>
    public void UpdateArriveTime(float arriveTime)
    {
        // The arriveTime argument is not read here. The call only starts a move step.
        StartMove();
    }


    public List<Vector3> GetNodeList()
    {
        return this._nodeList;
    }

    public void calcDepth()
    {
        if (_nodeList == null)
            return;
        // With no nodes, the height is left as it is.
        if (_nodeList.Count <= 0)
            return;

        _transform.localPosition = new Vector3(_transform.localPosition.x,
            (float)(_baseDepthYPos - _transform.localPosition.y * _battleManager.FightPosition), _transform.localPosition.z);
    }

    public void StartMove()
    {
        // An empty node list ends the move at once. OnMoveComplete is raised and OnMoveStart is
        // not.
        if (_nodeList.Count <= 0)
        {
            if (null != OnMoveComplete)
                OnMoveComplete(this);
            return;
        }
        // The first step is applied before OnMoveStart is raised, so listeners see the position
        // after the step.
        MoveAsServerSpeed();

        if (null != OnMoveStart)
            OnMoveStart(this);
    }

    void Awake()
    {
        _transform = this.transform;
        _battleManager = GetComponentInParent<MaxBattleManager>();
        // At Awake the node list is still null, so CheckCount only sets checkTime from
        // ServerMilliDeltaTime, which is still 0 at that point.
        CheckCount(serverSendFrameMilliTime);
    }

    public float speedX;
    public float speedY;
    public float checkTime;
    public float ServerCheckTime;//服务器距离上一checkTime的时间。
    public float UpdatecheckTime = 0.0F;
    public float LastPosLength;//上一个checkTime的位移
    public float LastCurLength;//上次运动的位移
    public float ServerPosLength;//服务器运动的位移。

    private double _baseDepthYPos;
    public double serverSendFrameMilliTime;//服务器下发的时间。
    public int Speed;//速度
    void MoveAsServerSpeed()
    {
        //这个是服务器保准点的checktime时间。
        float BastcheckTime = ((float)(ServerMilliDeltaTime )/ 1000.0F);
        ServerCheckTime = ((float)(_battleManager.ServerTime - UpdatecheckTime) / 1000.0F);
        // When a client frame is shorter than the server interval, the client frame plus one
        // checkTime is used instead of the server gap.
        if (Time.deltaTime  < BastcheckTime)//这里要判断下，如果服务器下发时间小于客户端的就直接用客户端的。
        {
            ServerCheckTime = Time.deltaTime + checkTime;
        }
        else
        {
            ServerCheckTime = ((float)(_battleManager.ServerTime - UpdatecheckTime) / 1000.0F);
        }

        LastPosLength = (float)_transform.localPosition.x;
        // Each axis moves by speed × deltaTime × (ServerCheckTime / checkTime). For example,
        // speedX 2, deltaTime 0.02 and a ratio of 1.5 give 0.06.
        _transform.localPosition += new Vector3((float)(speedX * Time.deltaTime * (ServerCheckTime / checkTime)), (float)(speedY * Time.deltaTime * (ServerCheckTime / checkTime)), 0);
        // Only the x displacement of this step is recorded.
        LastCurLength = (float)_transform.localPosition.x - LastPosLength;
    }

    void CheckCount(double time)//一个checktime要走多少距离。
    {
        serverSendFrameMilliTime = time;

        // ServerMilliDeltaTime is in milliseconds. For example, 200 gives a checkTime of 0.2
        // seconds.
        checkTime = ((float)ServerMilliDeltaTime / 1000.0F);
        if (_nodeList == null || _nodeList.Count < 2)
            return;
        // Speed is aimed from the current position toward the second node, with z ignored. Equal
        // points give a zero direction and so a zero speed.
        Vector3 v = new Vector3((float)_transform.localPosition.x, (float)_transform.localPosition.y, 0);
        Vector3 w = new Vector3((float)_nodeList[1].x, (float)_nodeList[1].y, 0);

        speedX = (w - v).normalized.x * (float)Speed;
        speedY = (w - v).normalized.y * (float)Speed;
    }
    float ServerMilliDeltaTime;
    public void OnReceive(double time,int speed)//传过来的时间变化了，速度也变化了。所以要重新算
    {
        Speed = speed;
        // The interval is the new server time minus the last known one. For example, 1200 minus
        // 1000 gives 200.
        ServerMilliDeltaTime = (float)(time - _battleManager.ServerTime);
        CheckCount(time);
    }
}
