// Stand-in for the Unity engine: Ray and Plane. Not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Ray : IFormattable
    {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        /// <summary>
        /// These two are read-only in this stub, while in Unity both can be set after construction,
        /// and setting direction stores it normalized.
        /// </summary>
        public Vector3 origin => m_Origin;
        public Vector3 direction => m_Direction;

        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;

        public override string ToString() => ToString("F1", CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F1";
            return "Origin: " + m_Origin.ToString(format, formatProvider) + ", Dir: " + m_Direction.ToString(format, formatProvider);
        }
    }

    [Serializable]
    public struct Plane : IFormattable
    {
        Vector3 m_Normal;
        float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }
        public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }

        public Vector3 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance;

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_Normal);
            float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Approximately(vdot, 0f)) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }

        public override string ToString() => ToString("F1", CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F1";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture;
            return "(normal:" + m_Normal.ToString(format, formatProvider) + ", distance:" + m_Distance.ToString(format, formatProvider) + ")";
        }
    }
}
