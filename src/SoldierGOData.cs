/*
 * Value bundle pairing a GameObject with a Lua callback, two byte ids, an index in a squad and a
 * frame number.
 */
using UnityEngine;

public struct SoldierGOData
{
    public GameObject go;
    public LuaInterface.LuaFunction cbFn;
    public byte SrcBBId;
    public byte DstBBId;
    public byte IndexInSquad;
    public ushort FrameNum;
}
