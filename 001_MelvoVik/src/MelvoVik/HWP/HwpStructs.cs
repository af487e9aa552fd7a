/*
 * Small value types for index ranges, points and line segments.
 */
namespace MelvoVik.HWP
{
    /// <summary>
    /// Half-open range: Start is included and End is not, so Range(2, 5) holds 2, 3 and 4, and its
    /// Size is 3.
    /// </summary>
    public struct Range
    {
        public uint Start;
        public uint End;
        public uint Size { get { return End - Start; } }

        public Range(uint _start, uint _end)
        {
            Start = _start;
            End = _end;
        }

        public bool IsInRange(uint _index)
        {
            return _index >= Start && _index < End;
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1})", Start, End);
        }
    }

    public struct Point
    {
        public double X;
        public double Y;
        public Point(double _x, double _y)
        {
            X = _x; Y = _y;
        }

        public override string ToString()
        {
            // Coordinates are rounded to two decimals only for display; the stored values are
            // unchanged.
            return string.Format("({0}, {1})", System.Math.Round(X, 2), System.Math.Round(Y, 2));
        }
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

        /// <summary>
        /// Builds the same line from four coordinates, start point first.
        /// </summary>
        public Line(double _x1, double _y1, double _x2, double _y2)
        {
            Start = new Point(_x1, _y1);
            End = new Point(_x2, _y2);
        }
    }


}
