// Stand-in for the Unity engine: Rect. Not Unity's code.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>, IFormattable
    {
        float m_XMin, m_YMin, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) => new Rect(xmin, ymin, xmax - xmin, ymax - ymin);

        /// <summary>
        /// All eight of these are getters only in this stub, while in Unity each can be set. In
        /// Unity, setting xMin, yMin, xMax or yMax moves only that edge, so the opposite edge stays
        /// where it was.
        /// </summary>
        public float x => m_XMin;
        public float y => m_YMin;
        public float width => m_Width;
        public float height => m_Height;

        public float xMin => m_XMin;
        public float yMin => m_YMin;
        public float xMax => m_XMin + m_Width;
        public float yMax => m_YMin + m_Height;

        public bool Equals(Rect other) =>
            x.Equals(other.x) && y.Equals(other.y) && width.Equals(other.width) && height.Equals(other.height);
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);

        public override string ToString() => ToString("F2", CultureInfo.InvariantCulture);
        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F2";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture;
            return "(x:" + x.ToString(format, formatProvider) + ", y:" + y.ToString(format, formatProvider)
                + ", width:" + width.ToString(format, formatProvider) + ", height:" + height.ToString(format, formatProvider) + ")";
        }
    }
}
