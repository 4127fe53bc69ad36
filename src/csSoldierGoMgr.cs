/*
 * Replays recorded marching paths. For each route keyed by srcBBId, dstBBId and index in the
 * squad, RecordSoldierTickPos stores the x and y of one soldier object per call, and soldiers
 * added through AddSoldierGo are moved along that stored path one entry per OnFixUpdated. When a
 * soldier's path runs out, its Lua callback is called and it leaves the list. Start enables the
 * replay; Reset stops it and drops every recording and pending soldier.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LuaInterface;
using LuaFramework;

public class csSoldierGoMgr
{
    

    /// <summary>
    /// 大本营最多存在100个
    /// </summary>
    public static readonly uint TOTAL_BUILDING_NUM = 100;

    /// <summary>
    /// 小队最多8个士兵
    /// </summary>
    public static readonly uint SQUAD_SOLDIER_NUM = 8;

    /// <summary>
    /// While false, OnFixUpdated returns at once; set by Start and cleared by Reset.
    /// </summary>
    private bool m_isRunning = false;

    private static csSoldierGoMgr uniqueInstance = null;

    public static csSoldierGoMgr Instance
    {
        get
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new csSoldierGoMgr();
            }

            return uniqueInstance;
        }
    }

    //大本营2个的士兵小队的所有走过的位置

    //参数是(从***到***)的***外型id
    private List<float>[,,] m_VecPosXData = null;
    /// <summary>
    /// The X and Y lists for a route are created together in RecordSoldierTickPos, so both stay the
    /// same length; each array has 100 × 100 × 8 slots, and indices must stay below those bounds or
    /// the access throws.
    /// </summary>
    private List<float>[,,] m_VecPosYData = null;

    //要移动的小队游戏对象
    private LinkedList<SoldierGOData> m_SoldierDataList = null;

    public csSoldierGoMgr()
    {
        //所有的小队 都存在
        m_VecPosXData = new List<float>[TOTAL_BUILDING_NUM, TOTAL_BUILDING_NUM, SQUAD_SOLDIER_NUM];
        m_VecPosYData = new List<float>[TOTAL_BUILDING_NUM, TOTAL_BUILDING_NUM, SQUAD_SOLDIER_NUM];
        for (uint i = 0; i < TOTAL_BUILDING_NUM; i++)
        {
            for (uint j = 0; j < TOTAL_BUILDING_NUM; j++)
            {
                for (uint k = 0; k < SQUAD_SOLDIER_NUM; k++)
                {
                    m_VecPosXData[i, j, k] = null;
                    m_VecPosYData[i, j, k] = null;
                }
            }
        }

        m_SoldierDataList = new LinkedList<SoldierGOData>();
    }

    public void Start()
    {
        m_isRunning = true;
    }

    public bool IsFirstSoldierOfSquad(byte srcBBId, byte dstBBId, byte indexInSquad)
    {
        // True until RecordSoldierTickPos first stores a position for that route and slot.
        return (null == m_VecPosXData[srcBBId, dstBBId, indexInSquad]);
    }

    public void AddSoldierGo(GameObject soGO, byte srcBBId, byte dstBBId, byte IndexInSquad,LuaFunction cbFn)
    {
        SoldierGOData soData;
        soData = new SoldierGOData();
        soData.go = soGO;
        soData.cbFn = cbFn;
        soData.SrcBBId = srcBBId;
        soData.DstBBId = dstBBId;
        soData.IndexInSquad = IndexInSquad;
        // Replay starts at the second recorded position, index 1.
        soData.FrameNum = 1;

        m_SoldierDataList.AddLast(soData);
    }

    public void RecordSoldierTickPos(GameObject soGO, byte srcBBId, byte dstBBId, byte IndexInSquad, ushort frameNum)
    {
        List<float> vecPosX = m_VecPosXData[srcBBId, dstBBId, IndexInSquad];
        List<float> vecPosY = m_VecPosYData[srcBBId, dstBBId, IndexInSquad];

        // The first call for a route allocates both lists; later calls append to them.
        if (null == vecPosX)
        {
            vecPosX = new List<float>();
            vecPosY = new List<float>();

            m_VecPosXData[srcBBId, dstBBId, IndexInSquad] = vecPosX;
            m_VecPosYData[srcBBId, dstBBId, IndexInSquad] = vecPosY;
        }

        vecPosX.Add(soGO.transform.position.x);
        vecPosY.Add(soGO.transform.position.y);
    }

    private SoldierGOData m_tempSoData;

    public void OnFixUpdated()
    {
        //用于测试
        if (!m_isRunning)
        {
            return;
        }

        LinkedListNode<SoldierGOData> node = m_SoldierDataList.First;

        while (null != node)
        {
            SoldierGOData soldierData = node.Value;

            //拿到位置数据
            List<float> vecPosX = m_VecPosXData[soldierData.SrcBBId, soldierData.DstBBId, soldierData.IndexInSquad];
            List<float> vecPosY = m_VecPosYData[soldierData.SrcBBId, soldierData.DstBBId, soldierData.IndexInSquad];

            //用完就可以移除了	
            if (soldierData.FrameNum >= vecPosX.Count)
            {
                //调用回调
                soldierData.cbFn.Call();

                // With 5 recorded positions, calls with FrameNum 1 to 4 move the object, and the
                // next call hits 5 >= 5, fires the callback and removes the entry; the successor
                // is saved first so the walk goes on.
                LinkedListNode<SoldierGOData> deleteNode = node;
                node = node.Next;	//node的next会有变化
                m_SoldierDataList.Remove(deleteNode);
            }
            else
            {
                //位置调整
                ushort id = soldierData.FrameNum;
                float PosY = vecPosY[id];

                soldierData.go.transform.SetPositionX(vecPosX[id]);
                soldierData.go.transform.SetPositionY(PosY);
                // z follows y divided by 100, for example y = 250 gives z = 2.5.
                soldierData.go.transform.SetPositionZ(PosY / 100.0f);
                
                //递增帧数
                ++id;	//跳帧

                m_tempSoData = node.Value;
                m_tempSoData.FrameNum = id;
                // The advanced frame number is stored back into the node so the next call reads
                // the following entry.
                node.Value = m_tempSoData;
                
                node = node.Next;
            }
        }
    }

    private void InitPosVec()
    {
        if (null == m_VecPosXData)
        {
            return;
        }

        for (uint i = 0; i < TOTAL_BUILDING_NUM; i++)
        {
            for (uint j = 0; j < TOTAL_BUILDING_NUM; j++)
            {
                for (uint k = 0; k < SQUAD_SOLDIER_NUM; k++)
                {
                    m_VecPosXData[i, j, k] = null;
                    m_VecPosYData[i, j, k] = null;
                }
            }
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        m_isRunning = false;

        //行军中的小队..出现在了怪物身上..第二次才
        //so..最干净的方式:重新new一份
        m_VecPosXData = new List<float>[TOTAL_BUILDING_NUM, TOTAL_BUILDING_NUM, SQUAD_SOLDIER_NUM];
        m_VecPosYData = new List<float>[TOTAL_BUILDING_NUM, TOTAL_BUILDING_NUM, SQUAD_SOLDIER_NUM];
        InitPosVec();
       
        m_SoldierDataList.Clear();
        // After Reset, nothing moves until Start is called again, and every route has to be
        // recorded anew.
        m_SoldierDataList = new LinkedList<SoldierGOData>();
    }
}
