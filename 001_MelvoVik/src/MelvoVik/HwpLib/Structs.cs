/*
 * Defines small geometry and index value types, plus a tree of parameter sets read from binary
 * data. HLParamSet and HLParamItem read each other recursively from one shared BinaryReader, so an
 * item can hold a nested set or an array of sets. Each read must consume exactly its own bytes so
 * that the next item starts at the right offset.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MelvoVik.HwpLib
{
    public struct Range
    {
        public uint Start;
        public uint End;

        /// <summary>
        /// Start 2 and End 5 give 3. End must be at least Start, because uint subtraction below
        /// zero wraps to a huge value.
        /// </summary>
        public uint Size => End - Start;

        public Range(uint _start, uint _end)
        {
            Start = _start;
            End = _end;
        }

        /// <summary>
        /// End is excluded: with [2, 5), indexes 2, 3 and 4 are in range and 5 is not.
        /// </summary>
        public bool IsInRange(uint _index)
        {
            return _index >= Start && _index < End;
        }

        public override string ToString() => $"[{Start}, {End})";
    }



    public struct Point
    {
        public double X;
        public double Y;

        public Point(double _x, double _y)
        {
            X = _x;
            Y = _y;
        }

        /// <summary>
        /// Only the text is rounded, not the stored values: (3.14159, 2.0) prints as (3.14, 2).
        /// </summary>
        public override string ToString() => $"({Math.Round(X, 2)}, {Math.Round(Y, 2)})";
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



    public class HLParamSet
    {
        public ushort ID { get; private set; }
        public int Count => m_lstItem.Count;
        /// <summary>
        /// Throws KeyNotFoundException for an absent ID, so call Contains first when an item may be
        /// missing.
        /// </summary>
        public HLParamItem this[ushort _id] => m_lstItem[_id];

        private Dictionary<ushort, HLParamItem> m_lstItem = new Dictionary<ushort, HLParamItem>();

        public HLParamSet(ushort _id)
        {
            ID = _id;
        }
        /// <summary>
        /// The layout is a ushort set ID, then an int item count, then that many items; a count of
        /// zero or less reads no items.
        /// </summary>
        internal HLParamSet(BinaryReader _br)
        {
            ID = _br.ReadUInt16();
            int size = _br.ReadInt32();
            for (int i = 0; i < size; ++i)
            {
                AddItem(new HLParamItem(_br));
            }
        }

        public bool Contains(ushort _id)
        {
            return m_lstItem.ContainsKey(_id);
        }

        /// <summary>
        /// Adding an ID that already exists replaces the old item, so the last one added wins,
        /// including duplicates met while reading binary data.
        /// </summary>
        public void AddItem(ushort _id, Constants.ParameterItem _type, object _data)
        {
            if (m_lstItem.ContainsKey(_id))
                m_lstItem[_id] = new HLParamItem(_id, _type, _data);
            else
                m_lstItem.Add(_id, new HLParamItem(_id, _type, _data));
        }

        public void AddItem(HLParamItem _item)
        {
            if (m_lstItem.ContainsKey(_item.ID))
                m_lstItem[_item.ID] = _item;
            else
                m_lstItem.Add(_item.ID, _item);
        }
    }

    public class HLParamItem
    {
        public ushort ID { get; private set; }
        public Constants.ParameterItem Type { get; private set; }
        public object Data { get; private set; }

        public HLParamItem(ushort _id, Constants.ParameterItem _type, object _data)
        {
            ID = _id;
            Type = _type;
            Data = _data;
        }

        /// <summary>
        /// Reads a ushort ID and a ushort type code, then a payload whose layout depends on the
        /// type; a type not listed below leaves Data null and reads no payload.
        /// </summary>
        internal HLParamItem(BinaryReader _br)
        {
            ID = _br.ReadUInt16();
            Type = (Constants.ParameterItem)_br.ReadUInt16();
            switch (Type)
            {
                case Constants.ParameterItem.PIT_NULL:
                    Data = _br.ReadUInt32();
                    break;
                // The payload is a ushort character count followed by that many characters,
                // decoded with the reader's encoding.
                case Constants.ParameterItem.PIT_BSTR:
                    int cch = _br.ReadUInt16();
                    string str = new string(_br.ReadChars(cch));
                    Data = str;
                    break;
                // Every integer type reads a full four-byte value and then narrows it, so a stored
                // 511 read as PIT_UI1 becomes 255.
                case Constants.ParameterItem.PIT_I1:
                    Data = (sbyte)_br.ReadUInt32();
                    break;
                case Constants.ParameterItem.PIT_I2:
                    Data = (short)_br.ReadUInt32();
                    break;
                case Constants.ParameterItem.PIT_I4:
                    Data = (int)_br.ReadUInt32();
                    break;
                case Constants.ParameterItem.PIT_I:
                    Data = (int)_br.ReadUInt32();
                    break;
                case Constants.ParameterItem.PIT_UI1:
                    Data = (byte)_br.ReadUInt32();
                    break;
                case Constants.ParameterItem.PIT_UI2:
                    Data = (ushort)_br.ReadUInt32();
                    break;
                case Constants.ParameterItem.PIT_UI4:
                    Data = (uint)_br.ReadUInt32();
                    break;
                case Constants.ParameterItem.PIT_UI:
                    Data = (uint)_br.ReadUInt32();
                    break;
                case Constants.ParameterItem.PIT_SET:
                    Data = new HLParamSet(_br);
                    break;
                // Reads an Int16 count and then that many sets; a negative count makes the array
                // allocation throw.
                case Constants.ParameterItem.PIT_ARRAY:
                    short size = _br.ReadInt16();
                    HLParamSet[] arr = new HLParamSet[size];
                    for (int i = 0; i < size; ++i)
                        arr[i] = new HLParamSet(_br);
                    Data = arr;
                    break;
                // Reads only two bytes here, unlike the four-byte integer cases.
                case Constants.ParameterItem.PIT_BINDATA:
                    Data = _br.ReadUInt16();
                    break;
            }

        }
    }
}
