using UnityEngine;

/// <summary>
/// 测试类
/// </summary>
public class Cust
{
    public int ss;
    public Vector3 sss;
    public Color ssss;
}
