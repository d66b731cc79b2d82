using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All state is static. Every call clears and refills the same pathPoints list, so a list returned
/// earlier changes on the next call. Do not keep it, and do not call this from more than one thread
/// at once.
/// </summary>
public class BezierPath
{
    private static int segments;
    private static int pointCount;

    static private List<Vector3> pathPoints = new List<Vector3>();

    private static void DeletePath()
    {
        pointCount = 0;
        pathPoints.Clear();
    }

    private static Vector3 CubicBezierPathCalculation(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float squareT = t * t;
        float cubeT = t * squareT;
        float inverseOneMinusT = 1f - t;
        float squareInverseOneMinusT = inverseOneMinusT * inverseOneMinusT;

        return inverseOneMinusT * squareInverseOneMinusT * p0 +
                3f * squareInverseOneMinusT * t * p1 +
                3f * inverseOneMinusT * squareT * p2 + cubeT * p3;
    }

    private static Vector3 QuadraticBezierPathCalculation(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float inverseMinusT = 1f - t;

        return inverseMinusT * inverseMinusT * p0 +
                2f * inverseMinusT * t * p1 +
                t * t * p2;
    }

    public static List<Vector3> GetBezierPathPoints(Vector3[] aControlPoints, BezierTP aType, int aPointCount)
    {
        DeletePath();
        pointCount = aPointCount;
        if (aType == BezierTP.Cubic)
        {
            CubicCurve(aControlPoints);
        }
        else
        {
            QuadraticCurve(aControlPoints);
        }

        return pathPoints;
    }

    /// <summary>
    /// 贝塞尔曲线，返回点集
    /// </summary>
    /// <param name="aControlPoints">已知点集</param>
    /// <param name="aType">类型</param>
    /// <param name="aPointCount">所求点集的数量</param>
    /// <returns></returns>
    public static List<Vector3> GetBezierPathPoints(List<Vector3> aControlPoints, BezierTP aType, int aPointCount)
    {
        DeletePath();
        pointCount = aPointCount;
        if (aType == BezierTP.Cubic)
        {
            CubicCurve(aControlPoints);
        }
        else
        {
            QuadraticCurve(aControlPoints);
        }

        return pathPoints;
    }

    private static void CubicCurve(List<Vector3> controlPoints)
    {
        // Each segment takes a step of 3 control points and shares its end point with the next
        // segment. For example, 7 points give 2 cubic segments.
        segments = controlPoints.Count / 3;
        for (int i = 0; i < controlPoints.Count - 3; i += 3)
        {
            Vector3 p0 = controlPoints[i];
            Vector3 p1 = controlPoints[i + 1];
            Vector3 p2 = controlPoints[i + 2];

            // Positions for the end points of this segment:
            Vector3 p3 = controlPoints[i + 3];

            // If it's the first part of the curve, use the first point (the loop below then starts
            // after t = 0):
            if (i == 0)
            {
                pathPoints.Add(CubicBezierPathCalculation(p0, p1, p2, p3, 0));
            }

            // Follow the curve, calculating lines between the control points:
            for (int j = i == 0 ? 1 : 0; j < (pointCount / segments); j++)
            {
                float currentTime = (1.0f / ((float)(pointCount / segments))) * j;
                Vector3 pointVector = new Vector3();
                pointVector = CubicBezierPathCalculation(p0, p1, p2, p3, currentTime);
                pathPoints.Add(pointVector);
            }
        }

        // Add the last endpoint into the array:
        pathPoints.Add(controlPoints[controlPoints.Count - 1]);
    }

    private static void QuadraticCurve(List<Vector3> controlPoints)
    {
        // Quadratic segments step by 2 and share their end points. For example, 5 points give 2
        // segments.
        segments = controlPoints.Count / 2;
        // Loop through the supplied points:
        for (int i = 0; i < controlPoints.Count - 2; i += 2)
        {
            Vector3 p0 = controlPoints[i];
            Vector3 p1 = controlPoints[i + 1];
            Vector3 p2 = controlPoints[i + 2];

            // If it's the first part of the curve, use the first point (the loop below then starts
            // after t = 0):
            if (i == 0)
            {

                pathPoints.Add(QuadraticBezierPathCalculation(p0, p1, p2, 0));
            }
            // Follow the curve, calculating lines between the control points:
            for (int j = i == 0 ? 1 : 0; j < (pointCount / segments); j++)
            {
                float currentTime = (1.0f / ((float)(pointCount / segments))) * j;
                Vector3 pointVector = new Vector3();

                pointVector = QuadraticBezierPathCalculation(p0, p1, p2, currentTime);
                pathPoints.Add(pointVector);
            }
        }

        // Add the last endpoint into the array:
        pathPoints.Add(controlPoints[controlPoints.Count - 1]);
    }

    #region 两种计算公式
    private static void CubicCurve(Vector3[] controlPoints)
    {
        segments = controlPoints.Length / 3;
        for (int i = 0; i < controlPoints.Length - 3; i += 3)
        {
            Vector3 p0 = controlPoints[i];
            Vector3 p1 = controlPoints[i + 1];
            Vector3 p2 = controlPoints[i + 2];

            // Positions for the end points of this segment:
            Vector3 p3 = controlPoints[i + 3];

            // If it's the first part of the curve, use the first point (the loop below then starts
            // after t = 0):
            if (i == 0)
            {
                pathPoints.Add(CubicBezierPathCalculation(p0, p1, p2, p3, 0));
            }

            // Follow the curve, calculating lines between the control points:
            for (int j = i == 0 ? 1 : 0; j < (pointCount / segments); j++)
            {
                float currentTime = (1.0f / ((float)(pointCount / segments))) * j;
                Vector3 pointVector = new Vector3();
                pointVector = CubicBezierPathCalculation(p0, p1, p2, p3, currentTime);
                pathPoints.Add(pointVector);
            }
        }

        // Add the last endpoint into the array:
        pathPoints.Add(controlPoints[controlPoints.Length - 1]);
    }

    private static void QuadraticCurve(Vector3[] controlPoints)
    {
        segments = controlPoints.Length / 2;
        // Loop through the supplied points:
        for (int i = 0; i < controlPoints.Length - 2; i += 2)
        {
            Vector3 p0 = controlPoints[i];
            Vector3 p1 = controlPoints[i + 1];
            Vector3 p2 = controlPoints[i + 2];

            // If it's the first part of the curve, use the first point (the loop below then starts
            // after t = 0):
            if (i == 0)
            {

                pathPoints.Add(QuadraticBezierPathCalculation(p0, p1, p2, 0));
            }
            // Follow the curve, calculating lines between the control points:
            for (int j = i == 0 ? 1 : 0; j < (pointCount / segments); j++)
            {
                float currentTime = (1.0f / ((float)(pointCount / segments))) * j;
                Vector3 pointVector = new Vector3();

                pointVector = QuadraticBezierPathCalculation(p0, p1, p2, currentTime);
                pathPoints.Add(pointVector);
            }
        }

        // Add the last endpoint into the array:
        pathPoints.Add(controlPoints[controlPoints.Length - 1]);
    }
    #endregion
}
