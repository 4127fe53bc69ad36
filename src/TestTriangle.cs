/*
 * Places rows of prefab copies across the line from the origin toward five targets, (6,0,6)
 * through (10,0,10). Each row holds num items spaced space apart and centred on its target, offset
 * by the sine and cosine of the angle between the x axis and the reverse of the target direction.
 * Gizmos draw that direction and the negative x axis.
 */
using UnityEngine;

// 扇面计算方法测试

public class TestTriangle : MonoBehaviour
{
    Vector3 target = new Vector3(10, 0, 10);
    float space = 1;//两个小球的间距
    int num = 5;//个数

    private void Start()
    {
        CreateBox();
    }
    private void Update()
    {

    }

    public void CreateBox()
    {
        GameObject obj = Resources.Load<GameObject>("Prefabs/Botns");

        Vector3 v3Temp = target - Vector3.zero;
        // Taken once, from the starting (10,0,10), this gives 135 degrees; the loop's targets lie
        // on the same diagonal, so it applies to each row.
        float angle = Vector3.Angle(Vector3.right, -v3Temp);//两向量的夹角
        Debug.Log("angle:" + angle);
        // With space 1 and num 5, distance is 2.5, so the offsets run from 2 down to -2 in steps
        // of 1, giving five items.
        float distance = space * num / 2;
        float max = distance - space / 2;
        float min = -(distance - space / 2);

        for (int j = 6; j <= 10; j++)
        {
            target = new Vector3(j, 0, j);

            for (float i = max; i >= min; i -= space)
            {
                Debug.Log("i:" + i);
                //由于角度是朝向目标偏移对应的角度，因此offsetX实际上是坐标值
                float offsetX = target.x + i * Mathf.Sin(Mathf.Deg2Rad * angle);
                //由于角度是朝向目标偏移对应的角度，因此offsetZ实际上是坐标值
                float offsetZ = target.z + i * Mathf.Cos(Mathf.Deg2Rad * angle);

                GameObject go = Instantiate(obj, new Vector3(offsetX, 0, offsetZ), Quaternion.identity) as GameObject;
                go.name = "cos" + i;

            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // After CreateBox, target is left at (10,0,10), so this ray follows the last row's
        // direction.
        Gizmos.DrawRay(Vector3.zero, (target - Vector3.zero) * 200);
        Gizmos.color = Color.green;
        Gizmos.DrawRay(Vector3.zero, (Vector3.left) * 200);
    }
}
