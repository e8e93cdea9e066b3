// Stand-in for BG Curve (BansheeGz.BGSpline): a curve's points as plain data.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BansheeGz.BGSpline.Curve
{
    public class BGCurve : MonoBehaviour
    {
        [SerializeField] List<BGCurvePoint> points = new List<BGCurvePoint>();

        public BGCurvePoint[] Points
        {
            get { return points.ToArray(); }
        }

        public void AddPoint(BGCurvePoint point)
        {
            points.Add(point);
        }
    }

    /// <summary>
    /// This stub's point holds only these two fields, whereas BG Curve's point also keeps a
    /// position, a first control and a control type.
    /// </summary>
    [Serializable]
    public class BGCurvePoint
    {
        public Vector3 ControlSecondLocal;
        public Transform PointTransform;
    }
}

namespace BansheeGz.BGSpline.Components
{
    /// <summary>
    /// This class is empty in the stub, whereas BG Curve's BGCcMath calculates positions and
    /// tangents along the curve.
    /// </summary>
    public class BGCcMath : MonoBehaviour
    {
    }
}
