/*
 * Static helpers that instantiate a prefab, hand out empty uint and ulong lists, and convert
 * between a list of ids and an int bitmask in which id n is bit n-1. GetNumberByIdList and
 * GetIdListByNumber are inverses for distinct ids from 1 to 32.
 */
using System.Collections.Generic;
using LuaInterface;

namespace Game
{
    public class StaticAPI
    {
        /// <summary>
        /// 生成GameObject
        /// </summary>
        /// <param name="Prefab"></param>
        /// <param name="pos"></param>
        /// <param name="rotation"></param>
        public static UnityEngine.GameObject CreateGameObject(UnityEngine.Object Prefab, UnityEngine.Vector3 pos, UnityEngine.Quaternion rotation)
        {
            // Instantiate clones whatever object is passed; the as-cast returns null when the
            // clone is not a GameObject, as when a component is passed.
            return UnityEngine.Object.Instantiate(Prefab, pos, rotation) as UnityEngine.GameObject;
        }

        /// <summary>
        /// 为了luaidea
        /// </summary>
        /// <returns></returns>
        public static List<uint> GetUintList()
        {
            return new List<uint>();
        }

        /// <summary>
        /// 返回GetULongList
        /// </summary>
        /// <returns></returns>
        public static List<ulong> GetULongList()
        {
            return new List<ulong>();
        }

        //idList 30个数 返回数值
        //由IDList 转69数字
        public static int GetNumberByIdList(List<uint> idList)
        {
            int buyCostIdListValue = 0;
            int idCount = idList.Count;
            for (int i = 0; i < idCount; i++)
            {
                int id = (int)idList[i];
                // Subtraction binds tighter than shift, so this is 1 << (id - 1). Ids [1, 3] give
                // 1 | 4 = 5, and a repeated id changes nothing.
                buyCostIdListValue = buyCostIdListValue | (1 << id - 1);
            }

            return buyCostIdListValue;
        }

        //69数字 返回idlist
        public static List<uint> GetIdListByNumber(int number)
        {
            List<uint> idList = new List<uint>();

            int idCount = 32;
            // Tests bits 0 to 31 in order, so the list comes back sorted ascending. The number 5
            // gives [1, 3], and a negative number includes id 32 because bit 31 is the sign bit.
            for (int i = 1; i <= idCount; i++)
            {
                int id = 1 << (i - 1);//id为2的 i-1次方
                if ((number & id) == id)//按位与
                {
                    idList.Add((uint)i);
                }
            }

            return idList;
        }
    }
}
