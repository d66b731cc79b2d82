/*
 * Holds sample public fields of Unity value types, including a nested Cust object, each with a
 * fixed initial value.
 */
using UnityEngine;

/// <summary>
/// 测试类
/// </summary>
public class TestInfo
{
    public Color ss = new Color(200/255f, 200 / 255f, 155 / 255f);
    public Vector3 v3 = new Vector3(20,15,19);
    public Quaternion qq = new Quaternion(1,2.2f,4.5566600f,7.8888f);

    public Cust Test = new Cust() { ss = 12, sss = new Vector3(25,12,1), ssss = Color.red };

}
