/*
 * Moves this object along a NavMesh path toward a mouse click. A left click raycasts from the main
 * camera and takes the hit point as the target only if the collider is named Quad; a path from the
 * current position is then computed and its corners are queued. Each frame the object eases toward
 * the current corner and moves on to the next once within 1 unit. The target and the corners are
 * drawn as gizmos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestNavMesh : MonoBehaviour {

    private UnityEngine.NavMeshPath path;

    private Queue<Vector3> pathPoints;
    private Vector3 targetPoint;
    private Vector3 startPoint;
    private Vector3 target;

    void Start()
    {
        pathPoints = new Queue<Vector3>();//创建导航路径点队列
        startPoint = transform.position;//初始化起始位置
        target = transform.position;//初始化目标位置
        targetPoint = transform.position;//初始化要朝向的点
        path = new UnityEngine.NavMeshPath();//创建一个路径对象
    }

    void Update()
    {
        
        //鼠标左键点击，获得目标位置
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {

                if (hit.collider.name.Equals("Quad"))
                {
                    target = hit.point;
                }
            }
            // The path is recomputed on every click, even when the ray missed or hit another
            // collider, and in that case the previous target is used again.
            GetPath();//获得路径
            //取得路径中第一个点
            if (pathPoints.Count > 0)
            {
                targetPoint = pathPoints.Dequeue();
            }
        }
    
        //如果有路径点
        if (path != null)
        {
            //当前位置距离目标点小于1并且局部路径点数量大于0时从队列中获取下一个目标点
            if ((transform.position - targetPoint).magnitude < 1.0f && pathPoints.Count > 0)
            {
                targetPoint = pathPoints.Dequeue();
            }
            // Lerp with a factor of deltaTime * 2 covers a fixed share of the remaining gap each
            // frame, about 3% at 60 fps, so movement slows near each corner and the last corner is
            // only approached.
            transform.position = Vector3.Lerp(transform.position, targetPoint, Time.deltaTime * 2.0f);
        }
    
    }

    /// <summary>
    /// 获取路径
    /// </summary>
    void GetPath()
    {
        startPoint = transform.position;
        //计算从起点到目标点的路径，如果成功得到路径返回true
        /*
        参数1：起点
        参数2：目标点
        参数3：掩码层，移动目标在该图层掩码上，默认填-1
        参数4：NavMeshPath对象自身
        */
        bool calculateSuccess = UnityEngine.NavMesh.CalculatePath(startPoint, target, -1, path);
        Debug.Log(path.corners.Length);
        // Clearing first means a new click replaces any corners still queued from the previous
        // path.
        pathPoints.Clear();//清空局部路径点
        for (int i = 0; i < path.corners.Length; i++)
        {
            //将寻路得到的路径点存储到队列中
            pathPoints.Enqueue(path.corners[i]);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(target, 0.5f);

        if (path != null)
        {
            for (int i = 0; i < path.corners.Length; i++)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(path.corners[i], 0.3f);
            }
        }
    }

}
