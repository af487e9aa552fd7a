/*
 * Small value types used in layout: a half-open index range with containment tests, and a line
 * segment given by two WPF points.
 */
using System;
using System.Windows;

namespace HwpLib
{
    /// <summary>
    /// 문단 등 범위가 정해진 것에 대해서 나타내는 구조체
    /// </summary>
    public struct Range
    {
        public uint Start;
        public uint End;

        #region 프로퍼티
        /// <summary>
        /// Unsigned subtraction: if End is below Start, the result wraps to a large value instead
        /// of going negative.
        /// </summary>
        public uint Size { get { return End - Start; } }
        #endregion

        #region 생성자
        public Range(uint _start, uint _end)
        {
            Start = _start;
            End = _end;
        }
        #endregion

        #region 메소드
        /// <summary>
        /// End is exclusive; for example, [2, 5) contains 2, 3 and 4 but not 5.
        /// </summary>
        public bool IsInRange(uint _index)
        {
            return (_index >= Start && _index < End);
        }

        public bool Contains(Range _range)
        {
            // Ranges with matching ends count as contained, so a range contains itself.
            return (_range.Start >= Start && _range.End <= End);
        }

        public override string ToString()
        {
            return "[" + Start + ", " + End + ")";
        }
        #endregion
    }

    public struct Line
    {
        public Point Start;
        public Point End;
        public Line(Point _start, Point _end)
        {
            Start = _start;
            End = _end;
        }
        public Line(double _x1, double _y1, double _x2, double _y2)
        {
            Start = new Point(_x1, _y1);
            End = new Point(_x2, _y2);
        }
    }
}
