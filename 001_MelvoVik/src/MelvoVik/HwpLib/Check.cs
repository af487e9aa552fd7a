/*
 * Compares a submitted word-processing document with the answer document and builds a tree of
 * ResultItem findings. Each finding carries a negative point value, and that value rolls up into
 * every ancestor's Score. CheckDocument creates one Context for both documents and calls the
 * section checkers in a fixed order; each checker returns a node or null, and adding null is a
 * no-op. Paragraph comparisons record in the shared Context which submission user style stands for
 * each answer user style, and Styles reads that record, so it must run after every paragraph
 * comparison. Repeated objects such as text boxes, pictures, notes and links are first paired by a
 * similarity score, and then their properties are compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace MelvoVik.HwpLib
{
    using static Diff;
    using MelvoVik.HwpLib;
    using System.Text.RegularExpressions;

    /// <summary>
    /// All members are static. The only mutable state shared between calls is the Context that
    /// callers pass along; the static tables below are only read.
    /// </summary>
    public static class Check
    {
        /// <summary>
        /// Holds lazily built lookups for one document. A null field means the lookup has not been
        /// built yet, and the Context.Item accessors build it on first use.
        /// </summary>
        private class CacheData
        {
            /// <summary>
            /// Maps style ID to style, but only for styles that CacheUserStyles does not treat as
            /// predefined.
            /// </summary>
            public Dictionary<int, Style> UserStyles = null;
            /// <summary>
            /// The local names of the same user styles, filled in the same call as UserStyles, so
            /// both are null or both are set.
            /// </summary>
            public ISet<string> UserStyleNames = null;
            /// <summary>
            /// Maps hyperlink text to its links. It is a lookup rather than a dictionary because
            /// several links may share the same text in different paragraphs.
            /// </summary>
            public ILookup<string, Hyperlink> Hyperlinks = null;
        }

        /// <summary>
        /// Helpers that turn shape properties into display strings and compare positions. Many
        /// comparisons in this class work on these strings, so two values count as different
        /// exactly when their formatted text differs.
        /// </summary>
        private static class Component
        {
            /// <summary>
            /// Splits on spaces, tabs and line breaks and drops empty pieces. It is used only to
            /// count words when pricing an omitted title or caption; for example, "Quarterly sales
            /// report" gives 3 words, which costs 3 * SCORE_ERROR_WORD = -9.
            /// </summary>
            public static string[] Words(string text)
            {
                return text
                    .Split(new string[] { " ", "\t", "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }

            /// <summary>
            /// Builds a three-line description: the horizontal reference, alignment and offset,
            /// then the same for the vertical axis, then the text-float mode. Offsets pass through
            /// Constants.PointTomm with 2 as its second argument. CheckPosition compares the whole
            /// string, so a change in any one part produces a single position finding that shows
            /// both full texts.
            /// </summary>
            public static string Position(MelvoVik.HwpLib.Component component)
            {
                string horiz = $"{component.HorizontalRelativeTo}의 {component.HorizontalPosition} {Constants.PointTomm(component.XOffset, 2)}";
                string verti = $"{component.VerticalRelativeTo}의 {component.VerticalPosition} {Constants.PointTomm(component.YOffset, 2)}";
                return $"가로: {horiz}\r\n세로: {verti}\r\n본문과의 배치: {component.TextFloat}";
            }

            /// <summary>
            /// Formats width and height through the same Constants.PointTomm call as Position.
            /// Callers compare these strings, so two sizes that format the same are treated as
            /// equal.
            /// </summary>
            public static string Size(ShapeComponent component)
            {
                return $"{Constants.PointTomm(component.Width, 2)} x {Constants.PointTomm(component.Height, 2)}";
            }

            /// <summary>
            /// Locates an inline object by the text around it. The order of choices is: the text on
            /// its left ("... 뒤"), else the text on its right ("... 앞"), else the previous
            /// paragraph, else the next paragraph, else the fixed text for the very start. The
            /// neighbouring text is part of the string, so a typing difference next to the object
            /// also shows up as a position difference.
            /// </summary>
            public static string TextPosition(ShapeComponent component)
            {
                if (component.LeftText != string.Empty)
                    return $"{component.LeftText} 뒤";
                else if (component.RightText != string.Empty)
                    return $"{component.RightText} 앞";
                else
                {
                    if (component.Paragraph.Prev != null)
                    {
                        return $"{component.Paragraph.Prev.Text} 문단 뒤";
                    }
                    else if (component.Paragraph.Next != null)
                    {
                        return $"{component.Paragraph.Next.Text} 문단 앞";
                    }
                    else
                    {
                        return "맨 앞";
                    }
                }
            }

            public static string Line(LineFormat format)
            {
                // A line whose type is the "none" label is reported as just that label, so the
                // width and color stored on an absent line never produce a difference.
                if (format.LineType == "없음")
                    return "없음";
                else return $"{format.LineType} {format.LineWidth} {format.LineColor}";
            }

            public static string Margin(ShapeComponent component)
            {
                // Lists margins in left, top, right, bottom order. It is used only to describe an
                // expected picture or chart that the submission lacks.
                return $"왼쪽: {component.LeftMargin}, 위쪽: {component.TopMargin}, 오른쪽: {component.RightMargin}, 아래쪽: {component.BottomMargin}";
            }

            /// <summary>
            /// Summarises the character shape of a container for reports about a missing header,
            /// footer or note. An empty container yields an empty string, and the parts included
            /// are chosen by flag.
            /// </summary>
            public static string CharShapeInfo(ListHeader header, CharFlag flag)
            {
                if (header.ParagraphCount == 0) return string.Empty;

                Paragraph para = header.Paragraphs[0];
                // Only the first run of the first paragraph is described, so later runs with other
                // formatting do not appear in the summary.
                CharShape charShape = para.CharShapes[0].Shape;
                var builder = new StringBuilder();
                if (flag.HasFlag(CharFlag.Face))        builder.Append($"{charShape.Faces[0].Name}, ");
                if (flag.HasFlag(CharFlag.Size))        builder.Append($"{Constants.PointTopt(charShape.FaceSize, 0)}, ");
                // Bold always prints a value (bold or normal). Italic, underline and strike print
                // only when they are set, so their absence adds no text.
                if (flag.HasFlag(CharFlag.Bold))        builder.Append((charShape.IsBold ? "진하게" : "보통") + ", ");
                if (flag.HasFlag(CharFlag.Italic))      builder.Append(charShape.IsItalic ? "기울임, " : string.Empty);
                if (flag.HasFlag(CharFlag.Underline))   builder.Append(charShape.HasUnderline ? "밑줄, " : string.Empty);
                if (flag.HasFlag(CharFlag.Stroke))      builder.Append(charShape.HasStroke ? "취소선, " : string.Empty);
                if (flag.HasFlag(CharFlag.Width))       builder.Append($"장평: { charShape.Faces[0].Width }%, ");
                if (flag.HasFlag(CharFlag.Spacing))     builder.Append($"자간: { charShape.Faces[0].SBL }%, ");
                if (flag.HasFlag(CharFlag.Shadow))      builder.Append( (charShape.ShadowInfo == "없음" ? string.Empty : charShape.ShadowInfo) + ", ");
                // Prints whichever of superscript and subscript is set; when neither is set,
                // nothing is added.
                if (flag.HasFlag(CharFlag.Subscript))
                {
                    if (charShape.IsSuperscript) builder.Append($"위 첨자, ");
                    if (charShape.IsSubscript) builder.Append($"아래 첨자, ");
                }
                if (flag.HasFlag(CharFlag.ForeColor)) builder.Append($"글자색: {charShape.ForegroundColor.ToColorString()}, ");
                if (flag.HasFlag(CharFlag.BackColor)) builder.Append($"음영색: {charShape.BackgroundColor.ToColorString()}, ");
                // Drops the separator left after the last part. For example, "FontA, 10, 진하게, "
                // becomes "FontA, 10, 진하게".
                if (builder.ToString(builder.Length - 2, 2) == ", ") builder.Remove(builder.Length - 2, 2);
                return builder.ToString();
            }

            /// <summary>
            /// Summarises the paragraph shape of the container's first paragraph in the same
            /// comma-separated form as CharShapeInfo. Header and footer reports ask only for the
            /// alignment part.
            /// </summary>
            public static string ParaShapeInfo(ListHeader header, ParaFlag flag)
            {
                if (header.ParagraphCount == 0) return string.Empty;

                Paragraph para = header.Paragraphs[0];
                ParaShape paraShape = para.ParaShape;
                var builder = new StringBuilder();
                if(flag.HasFlag(ParaFlag.Align))                    builder.Append(paraShape.HorizontalAlign + ", ");
                if(flag.HasFlag(ParaFlag.IndentOutdent))            builder.Append(paraShape.IndentOutdent + ", ");
                if(flag.HasFlag(ParaFlag.LineSpacing))              builder.Append($"줄 간격: {paraShape.LineSpacing}, ");
                if(flag.HasFlag(ParaFlag.Margin)) {
                    builder.Append($"왼쪽 여백: {paraShape.LeftMargin}, ");
                    builder.Append($"위쪽 여백: {paraShape.TopSpacing}, ");
                    builder.Append($"오른쪽 여백: {paraShape.RightMargin}, ");
                    builder.Append($"아래쪽 여백: {paraShape.BottomSpacing}, ");
                }
                // Removes the trailing ", " exactly as CharShapeInfo does, so the last listed
                // property ends the string.
                if (builder.ToString(builder.Length - 2, 2) == ", ") builder.Remove(builder.Length - 2, 2);
                return builder.ToString();
            }

            /// <summary>
            /// Adds at most one finding worth score to parent. If one object is inline and the
            /// other is not, only that mismatch is reported, because their positions are described
            /// in different terms. Two inline objects are compared by their neighbouring text; two
            /// floating objects by text-float mode and position string.
            /// </summary>
            public static void CheckPosition(ResultItem parent, ShapeComponent expect, ShapeComponent target, int score)
            {
                if (expect.IsLikeCharacter != target.IsLikeCharacter)
                {
                    parent.AddItem(new ResultItem(
                            "일반 글자처럼 취급",
                            expect.IsLikeCharacter ? "예" : "아니오",
                            target.IsLikeCharacter ? "예" : "아니오",
                            score
                        ));
                }
                else if (expect.IsLikeCharacter)
                {
                    // CheckItem returns null when the strings are equal, and AddItem ignores null,
                    // so matching positions add nothing.
                    parent.AddItem(CheckItem(
                        "위치",
                        score,
                        expect,
                        target,
                        getter: (c) => Component.TextPosition(c),
                        comparer: (x, y) => x.Equals(y)
                    ));
                }
                else
                {
                    // Both candidates are built without a score so that the total stays a single
                    // score whether one or both differ. Example with score -5: when both differ, a
                    // -5 "위치" node holds two zero-score children; when only text float differs,
                    // that item alone gets -5.
                    ResultItem textFloat = null;
                    ResultItem pos = null;
                    if (expect.TextFloat != target.TextFloat)
                    {
                        textFloat = new ResultItem(
                            "본문과의 배치",
                            expect.TextFloat,
                            target.TextFloat);
                    }
                    string expectText = Position(expect);
                    string targetText = Position(target);
                    if (expectText != targetText)
                    {
                        pos = new ResultItem(
                            "위치",
                            expectText,
                            targetText);
                    }
                    if (textFloat != null && pos != null)
                    {
                        var result = new ResultItem("위치", score);
                        result.AddItem(textFloat);
                        result.AddItem(pos);
                        parent.AddItem(result);
                    }
                    else if (textFloat != null)
                    {
                        // Setting Score on an unattached item stores it directly; AddItem then
                        // carries the value into parent's total.
                        textFloat.Score = score;
                        parent.AddItem(textFloat);
                    }
                    else if (pos != null)
                    {
                        pos.Score = score;
                        parent.AddItem(pos);
                    }
                }
            }

            /// <summary>
            /// Lists each side whose margin string differs under one node worth score. The children
            /// carry no score, so one differing side costs the same as four. Returns null when all
            /// four match, so callers can add the result without checking.
            /// </summary>
            public static ResultItem CheckMargin(string name, ShapeComponent expect, ShapeComponent target, int score)
            {
                var result = new ResultItem(name, score);
                string[] exp = { expect.LeftMargin, expect.RightMargin, expect.TopMargin, expect.BottomMargin };
                string[] tar = { target.LeftMargin, target.RightMargin, target.TopMargin, target.BottomMargin };
                string[] names = { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백" };
                for (int i = 0; i < names.Length; ++i)
                {
                    if (exp[i] != tar[i])
                    {
                        result.AddItem(new ResultItem(names[i], exp[i], tar[i]));
                    }
                }
                // A node with no children would still hold score, so it is replaced by null to
                // keep matching margins free.
                return result.HasChild ? result : null;
            }

            /// <summary>
            /// Compares rotation angle and flip as strings under one scored node whose children are
            /// unscored. Returns null when both match.
            /// </summary>
            public static ResultItem CheckRotation(string name, ShapeComponent expect, ShapeComponent target, int score)
            {
                var result = new ResultItem(name, score);
                result.AddItem(CheckItem<ShapeComponent>("회전각", 0, expect, target, c => c.Rotation.ToString()));
                result.AddItem(CheckItem<ShapeComponent>("대칭", 0, expect, target, c => c.Flip));
                return result.HasChild ? result : null;
            }
        }

        /// <summary>
        /// A node of the findings tree. A node's Score is its own deduction plus its children's
        /// scores; AddItem, RemoveItem and the Score setter keep this sum up to date along the
        /// Parent chain. Expect and Value hold the answer's and the submission's text for a
        /// finding, and Description holds a sentence for the report.
        /// </summary>
        public class ResultItem
        {
            /// <summary>
            /// Describes the shape of a node: a leaf, a node whose children are all leaves, or a
            /// deeper tree.
            /// </summary>
            public enum ResultType
            {
                Item,
                List,
                Tree,
            }

            /// <summary>
            /// Describes where a node's points sit; see ScoreType for the rule.
            /// </summary>
            public enum EScoreType
            {
                None,
                Single,
                Range,
            }

            public ResultType Type
            {
                get
                {
                    // Computed from the children each time it is read. A node whose children are
                    // all leaves is a List, and any child with children of its own makes it a
                    // Tree.
                    if (!this.HasChild) return ResultType.Item;
                    bool allList = true;
                    foreach (var item in children)
                    {
                        if (item.Type != ResultType.Item)
                        {
                            allList = false;
                            break;
                        }
                    }
                    if (allList) return ResultType.List;
                    return ResultType.Tree;
                }
            }
            public string Name { get; set; }
            public string Expect { get; set; }
            public string Value { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// The constructors write this field directly, so a new node starts with its own
            /// deduction and does not touch any parent, because it has none yet.
            /// </summary>
            private int score = 0;
            public int Score {
                get {
                    return score;
                }
                // With a parent, the setter removes the old value from the parent's total and adds
                // the new one, and the parent's own setter passes the change further toward the
                // root. MaxScore caps deductions: Math.Max keeps the value nearer zero, so a
                // MaxScore of -5 and a value of -9 store -5. A MaxScore of 0 leaves the value as
                // given.
                set
                {
                    if(Parent != null)
                    {
                        Parent.Score -= score;
                        score = MaxScore != 0 ? Math.Max(MaxScore, value) : value;
                        Parent.Score += score;
                    }
                    else
                    {
                        score = MaxScore != 0 ? Math.Max(MaxScore, value) : value;
                    }
                }
            }
            /// <summary>
            /// A negative limit on this node's total deduction; 0 means no limit. AddItem adds each
            /// child through the Score setter, so the cap applies while children accumulate: adding
            /// -3 then -3 to a node capped at -5 leaves -5, not -6.
            /// </summary>
            public int MaxScore { get; set; }
            /// <summary>
            /// Only AddItem and RemoveItem change this link, and the Score setter uses it to pass
            /// changes upward.
            /// </summary>
            public ResultItem Parent { get; private set; }
            public int Depth
            {
                get
                {
                    // The root has depth 1, and each level adds one while walking up the Parent
                    // links.
                    if (Parent == null) return 1;
                    else return 1 + Parent.Depth;
                }
            }
            public bool HasChild { get => children.Count > 0; }
            public object Data { get; set; }
            public bool IsInput { get; set; } = false;
            public int Count { get => children.Count; }
            /// <summary>
            /// Counts the leaves under this node, and a leaf counts itself. For example, a node
            /// with one leaf child and one child holding three leaves gives 4.
            /// </summary>
            public int CountAll
            {
                get
                {
                    if (!HasChild) return 1;
                    else
                    {
                        return children.Select(c => c.CountAll).Aggregate((x, y) => x + y);
                    }
                }
            }
            public IEnumerable<ResultItem> Children { get => children; }
            public EScoreType ScoreType
            {
                get
                {
                    // A node that carries no points has no score type, whatever its children hold.
                    if (Score == 0) return EScoreType.None;

                    if (!HasChild) return EScoreType.Single;
                    
                    // A scored node is Single when any child also carries points, and Range when
                    // the points sit on the node while every child is unscored, so the children
                    // share one group deduction. For example, a -5 page setup node with three
                    // zero-score differences is Range.
                    return children.Select(c => c.ScoreType).Any(t => t == EScoreType.Single || t == EScoreType.Range)
                        ? EScoreType.Single : EScoreType.Range;
                }
            }
            /// <summary>
            /// Returns the nearest node, starting with itself, that has a nonzero score, which is
            /// the node whose points account for this finding. Returns null when neither the node
            /// nor any ancestor scores.
            /// </summary>
            public ResultItem GroupNode
            {
                get
                {
                    if (Score != 0) return this;
                    return Parent?.GroupNode;
                }
            }
            public ResultItem this[int index] { get => children[index]; }

            /// <summary>
            /// A lazy pre-order depth-first walk using an explicit stack. Children are pushed in
            /// reverse so they pop in their original order: root, then A and everything under A,
            /// then B.
            /// </summary>
            public IEnumerable<ResultItem> Traversal
            {
                get {
                    var stack = new Stack<ResultItem>();
                    stack.Push(this);
                    while(stack.Count > 0)
                    {
                        var item = stack.Pop();
                        yield return item;
                        foreach(var child in item.Children.Reverse())
                        {
                            stack.Push(child);
                        }
                    }
                }
            }

            /// <summary>
            /// The ordered children. All additions and removals go through AddItem, RemoveItem and
            /// Unwrap.
            /// </summary>
            private List<ResultItem> children = new List<ResultItem>();

            /// <summary>
            /// Builds a group node that has a name and its own deduction but no expected or actual
            /// text.
            /// </summary>
            public ResultItem(string name, int score = 0)
            {
                Name = name;
                this.score = score;
            }

            /// <summary>
            /// Builds a finding that shows the answer's text (expect) and the submission's text
            /// (value).
            /// </summary>
            public ResultItem(string name, string expect, string value, int score = 0)
            {
                Name = name;
                Value = value;
                Expect = expect;
                this.score = score;
            }

            /// <summary>
            /// Ignores null and returns this, which lets callers pass optional checks that return
            /// null straight in. The child's score is added before Parent is set, so it is counted
            /// exactly once. Any later change to the child's score then reaches this node through
            /// the child's own setter. Returning this supports chaining and the + operators.
            /// </summary>
            public ResultItem AddItem(ResultItem item)
            {
                if (item == null) return this;
                Score += item.Score;
                item.Parent = this;
                children.Add(item);
                return this;
            }

            /// <summary>
            /// Subtracts the child's current score and detaches the child. An item that is not a
            /// child is ignored, so the totals are unchanged.
            /// </summary>
            public ResultItem RemoveItem(ResultItem item)
            {
                if(children.Contains(item))
                {
                    Score -= item.Score;
                    item.Parent = null;
                    children.Remove(item);
                }
                return this;
            }

            /// <summary>
            /// Returns this so a rename can be chained with ClearScore and Unwrap when a group is
            /// reused under another label.
            /// </summary>
            public ResultItem Rename(string name)
            {
                Name = name;
                return this;
            }

            /// <summary>
            /// When there is exactly one child, replaces it with that child's children, which
            /// flattens a one-entry group such as a single paragraph's findings. Nodes with zero or
            /// several children are left as they are. No score is recomputed, because this node's
            /// total already included the removed child and everything under it.
            /// </summary>
            public ResultItem Unwrap()
            {
                if(children.Count == 1)
                {
                    var child = children[0];
                    children.Clear();
                    children.AddRange(child.Children);
                }
                return this;
            }

            /// <summary>
            /// Zeroes every descendant's score, deepest first, then sets this node to the given
            /// score. Each zeroing reaches this node through the Parent chain, so afterwards the
            /// whole subtree carries exactly score, within MaxScore. For example, a paragraph group
            /// of -9 made of three -3 findings becomes a single -3 group with unscored children.
            /// </summary>
            public ResultItem ClearScore(int score = 0)
            {
                foreach (ResultItem child in children)
                {
                    child.ClearScore();
                    child.Score = 0;
                }
                Score = score;
                return this;
            }

            /// <summary>
            /// Returns lhs after AddItem rather than a new node, so `result += x` appends to result
            /// in place, and a null rhs leaves it unchanged.
            /// </summary>
            public static ResultItem operator +(ResultItem lhs, ResultItem rhs)
            {
                return lhs.AddItem(rhs);
            }

            /// <summary>
            /// Adds each item in order; a null list is a no-op.
            /// </summary>
            public static ResultItem operator +(ResultItem lhs, IEnumerable<ResultItem> list)
            {
                if (list == null) return lhs;
                foreach (var item in list)
                {
                    lhs.AddItem(item);
                }
                return lhs;
            }

            /// <summary>
            /// Compares structure: the same number of children, pairwise equal in order and
            /// recursively, plus equal name, score, expect, value and description. Data, IsInput
            /// and Parent are not compared.
            /// </summary>
            public override bool Equals(object obj)
            {
                var item = obj as ResultItem;
                if (item == null) return false;
                if (children.Count != item.children.Count) return false;
                for(int i = 0; i < children.Count; ++i)
                {
                    if (!children[i].Equals(item.children[i]))
                        return false;
                }
                return string.Equals(Name, item.Name)
                    && Score.Equals(item.Score)
                    && string.Equals(Expect, item.Expect)
                    && string.Equals(Value, item.Value)
                    && string.Equals(Description, item.Description)
                    ;
            }

            /// <summary>
            /// Uses Name alone, which stays consistent with Equals because equal items always have
            /// equal names.
            /// </summary>
            public override int GetHashCode()
            {
                return Name.GetHashCode();
            }

            public override string ToString()
            {
                // A group prints "Name (score)" and then each child's text on a new line. The tab
                // is added only before the first line of each child's text.
                if (HasChild)
                {
                    var builder = new StringBuilder();
                    builder.AppendLine($"{Name} ({Score})");
                    foreach (var item in children)
                    {
                        builder.Append('\t');
                        builder.AppendLine(item.ToString());
                    }
                    return builder.ToString();
                }
                else if(Score == 0)
                {
                    // A leaf with no score prints only the names and the two texts; scored leaves
                    // add the score in parentheses.
                    return $"{Name}: '{Expect}' != '{Value}' {Description}";
                }
                else
                {
                    return $"{Name} ({Score}): '{Expect}' != '{Value}' {Description}";
                }
            }
        }

        /// <summary>
        /// Holds the answer and the submission as word arrays for Word. The `new` properties hide
        /// the base string Expect and Value. Read through a ResultItem reference, those base
        /// strings are null, because this constructor never sets them.
        /// </summary>
        public class WordResultItem : ResultItem
        {
            public WordResultItem(string name, string[] expect, string[] value) : base(name, 0)
            {
                Expect = expect;
                Value = value;
            }

            public new string[] Expect { get; private set; }
            public new string[] Value { get; private set; }

            /// <summary>
            /// Returning the derived type lets `result += item` compile when result is declared as
            /// WordResultItem. The base operator returns ResultItem, which could not be assigned
            /// back to that variable.
            /// </summary>
            public static WordResultItem operator +(WordResultItem lhs, ResultItem rhs)
            {
                lhs.AddItem(rhs);
                return lhs;
            }

            public static WordResultItem operator +(WordResultItem lhs, IEnumerable<ResultItem> list)
            {
                if (list == null) return lhs;
                foreach (var item in list)
                {
                    lhs.AddItem(item);
                }
                return lhs;
            }
        }

        /// <summary>
        /// A group type used for the paragraph-shape and character-shape collectors of
        /// PargraphResult. Its operators keep the derived type through `+=`.
        /// </summary>
        public class ParaResultItem : ResultItem
        {
            public ParaResultItem(string name) : base(name, 0)
            {
            }

            public static ParaResultItem operator +(ParaResultItem lhs, ResultItem rhs)
            {
                lhs.AddItem(rhs);
                return lhs;
            }

            public static ParaResultItem operator +(ParaResultItem lhs, IEnumerable<ResultItem> list)
            {
                if (list == null) return lhs;
                foreach (var item in list)
                {
                    lhs.AddItem(item);
                }
                return lhs;
            }
        }

        /// <summary>
        /// A group type used as the top node for styles, notes and hyperlinks. Its operators keep
        /// the derived type through `+=`.
        /// </summary>
        public class ListResultItem : ResultItem
        {
            public ListResultItem(string name) : base(name, 0)
            {
            }

            public static ListResultItem operator +(ListResultItem lhs, ResultItem rhs)
            {
                lhs.AddItem(rhs);
                return lhs;
            }

            public static ListResultItem operator +(ListResultItem lhs, IEnumerable<ResultItem> list)
            {
                if (list == null) return lhs;
                foreach (var item in list)
                {
                    lhs.AddItem(item);
                }
                return lhs;
            }
        }

        /// <summary>
        /// A group type used as the top node of the table comparison. Its operators keep the
        /// derived type through `+=`.
        /// </summary>
        public class TableResultItem : ResultItem
        {
            public TableResultItem(string name) : base(name, 0)
            {
            }

            public static TableResultItem operator +(TableResultItem lhs, ResultItem rhs)
            {
                lhs.AddItem(rhs);
                return lhs;
            }

            public static TableResultItem operator +(TableResultItem lhs, IEnumerable<ResultItem> list)
            {
                if (list == null) return lhs;
                foreach (var item in list)
                {
                    lhs.AddItem(item);
                }
                return lhs;
            }
        }

        /// <summary>
        /// Two collectors filled by Item, one for paragraph-shape findings and one for
        /// character-shape findings. Each gets one child per paragraph pair that differs. Callers
        /// check HasChild before attaching them, because the collectors always exist even when
        /// empty.
        /// </summary>
        public class PargraphResult
        {
            public ResultItem ParaShapes;
            public ResultItem CharShapes;

            public PargraphResult()
            {
                ParaShapes = new ParaResultItem("문단 모양");
                CharShapes = new ParaResultItem("글자 모양");
            }
        }

        /// <summary>
        /// The state of one grading run: the two documents with their caches, and the user-style
        /// pairing that paragraph checks build and Styles consumes. A new Context must be made for
        /// each pair of documents.
        /// </summary>
        public class Context
        {
            /// <summary>
            /// Wraps one document together with its private cache. Every cached lookup is built on
            /// first use and then reused for the rest of the run.
            /// </summary>
            public class Item
            {
                public Document Document { get; private set; }
                private CacheData Cache { get; } = new CacheData();
                public Item(Document doc)
                {
                    // A null document is rejected here, so the lazy caches never have to handle a
                    // missing document.
                    this.Document = doc ?? throw new ArgumentNullException(nameof(doc));
                }   

                public bool IsUserStyle(int styleID)
                {
                    // Builds both user-style caches on the first query; later queries only read
                    // the dictionary.
                    if (Cache.UserStyles == null) CacheUserStyles(this.Document, Cache);
                    return Cache.UserStyles.ContainsKey(styleID);
                }

                public bool IsUserStyleName(string styleName)
                {
                    // UserStyles and UserStyleNames are filled in the same call, so checking one
                    // for null is enough before reading the other.
                    if (Cache.UserStyles == null) CacheUserStyles(this.Document, Cache);
                    return Cache.UserStyleNames.Contains(styleName);
                }

                /// <summary>
                /// Returns true only when a link with exactly this text exists in the given
                /// paragraph (compared with ==). A link with the same text elsewhere does not
                /// count. CharShapesInParagraph uses this to leave hyperlink runs out of the
                /// formatting comparison.
                /// </summary>
                public bool IsHyperlink(string text, Paragraph para)
                {
                    if (Cache.Hyperlinks == null) CacheHyperlinks(this.Document, Cache);
                    if(Cache.Hyperlinks.Contains(text))
                    {
                        foreach(var link in Cache.Hyperlinks[text])
                        {
                            if(link.Paragraph == para) return true;
                        }
                    }
                    return false;
                }

                /// <summary>
                /// Returns the cached set itself. Styles copies it before removing names, so the
                /// cache stays intact.
                /// </summary>
                public ISet<string> UserStyleNames
                {
                    get
                    {
                        if (Cache.UserStyleNames == null) CacheUserStyles(this.Document, Cache);
                        return Cache.UserStyleNames;
                    }
                }
            }

            public Item Expect { get; private set; }
            public Item Target { get; private set; }
            public Context(Document expect, Document target)
            {
                Expect = new Item(expect);
                Target = new Item(target);
            }

            /// <summary>
            /// Maps each answer user style to the submission style seen with it on the first
            /// paragraph pair that used it. Item fills it and Styles compares each pair. Because it
            /// is filled in comparison order, the earliest paragraph decides which submission style
            /// is bound to an answer style.
            /// </summary>
            public Dictionary<Style, Style> UserStylesCheck = new Dictionary<Style, Style>();
        }

        /// <summary>
        /// The delimiters used to split text for Word. The pattern handlers also use them to tell
        /// separator tokens from real words, so only real words are counted as typos.
        /// </summary>
        private static string[] WordSeparators = { " ", "\t", "\r\n", "\n", "(", ")", "[", "]", "<", ">", ":" };

        /// <summary>
        /// Splits both texts, diffs the submission's token sequence against the answer's, and
        /// groups the edit script into patterns. Each pattern becomes a finding through
        /// WordPatterns. The finding's Expect is the pattern's inserted text, which is the answer
        /// side, and its Value is the deleted text, which is the submission side; the pattern
        /// itself is kept in Data. Returns null when nothing differs.
        /// </summary>
        public static ResultItem Word(string name, string expect, string target)
        {
            var result = new WordResultItem(name, expect.SplitWith(WordSeparators), target.SplitWith(WordSeparators));
            var script = Diff.Sequential(result.Value, result.Expect, (x, y) => x.Equals(y));
            var patterns = Patternizer.Patternize(script).Select(p => new WordPattern(p));
            foreach (var pattern in patterns)
            {
                // The handler is chosen by pattern type; a type with no entry in WordPatterns
                // makes the dictionary indexer throw.
                var item = WordPatterns[pattern.Type].Invoke(pattern);
                item.Expect = pattern.InsertAll;
                item.Value = pattern.DeleteAll;
                item.Data = pattern;
                result += item;
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// One handler per pattern type. Every finding is marked IsInput and priced per counted
        /// token, so three wrong words cost 3 * SCORE_ERROR_WORD = -9.
        /// </summary>
        private static Dictionary<PatternType, Func<WordPattern, ResultItem>> WordPatterns = new Dictionary<PatternType, Func<WordPattern, ResultItem>>()
        {
            {PatternType.Replace, p =>
                {
                    // Counts only the inserted tokens that are not separators. Answer "red car"
                    // against submission "blue car" gives one word and -3.
                    int spellingCount = p.Insert.Count(w => !WordSeparators.Contains(w));
                    if (spellingCount > 0)
                    {
                        return new ResultItem("오자", spellingCount * SCORE_ERROR_WORD)
                        {
                            Description = $"{spellingCount}개의 단어가 잘못 입력됐습니다.",
                            IsInput = true
                        };
                    }

                    // Reached when the inserted side holds no real word. Inserted text that is
                    // only whitespace, against nothing deleted, means a missing line break or
                    // missing spaces rather than a typo.
                    if (string.IsNullOrWhiteSpace(p.InsertAll) && p.DeleteAll == string.Empty)
                    {
                        if (p.InsertAll == "\r\n" || p.InsertAll == "\n")
                        {
                            return new ResultItem("줄 바꿈 탈자", SCORE_ADDED_WORD)
                            {
                                Description = $"줄 바꿈 문자가 누락됐습니다.",
                                IsInput = true
                            };
                        }
                        else
                        {
                            // Every inserted token here is a separator, so each missing space is
                            // charged once; two missing spaces cost -6.
                            spellingCount = p.Insert.Count();
                            return new ResultItem("띄어쓰기 탈자", spellingCount * SCORE_ADDED_WORD)
                            {
                                Description = $"{spellingCount}개의 공백 문자가 누락됐습니다.",
                                IsInput = true
                            };
                        }
                    }

                    // Reached when the inserted side holds only separator tokens but the case
                    // above does not apply, for example when the submission has text in their
                    // place. Every inserted token is then counted as a wrong word.
                    spellingCount = p.Insert.Count();
                    return new ResultItem("오자", spellingCount * SCORE_ERROR_WORD)
                    {
                        Description = $"{spellingCount}개의 단어가 잘못 입력됐습니다.",
                        IsInput = true
                    };
                }
            },
            {PatternType.Insert, p =>
                {
                    // The missing words are on the Insert side, the answer's text, which a pure
                    // insert alone fills. Separators are not counted, so one missing word costs
                    // -3.
                    int spellingCount = p.Insert.Count(w => !WordSeparators.Contains(w));
                    return new ResultItem("탈자", spellingCount * SCORE_ADDED_WORD)
                    {
                        Description = $"{spellingCount}개의 단어가 누락됐습니다.",
                        IsInput = true
                    };
                }
            },
            {PatternType.Delete, p =>
                {
                    // The extra words are on the Delete side, the submission's text, which a pure
                    // delete alone fills. Extra separators are not counted as words.
                    int spellingCount = p.Delete.Count(w => !WordSeparators.Contains(w));
                    return new ResultItem("첨자", spellingCount * SCORE_REMOVED_WORD)
                    {
                        Description = $"{spellingCount}개의 단어가 추가로 입력됐습니다.",
                        IsInput = true
                    };
                }
            },
            {PatternType.Replace_SpaceToSpace, p =>
                {
                    // A lone line break is reported as one missing line break. Otherwise each
                    // space or line break in the answer-side text is counted, so three missing
                    // spaces cost -9.
                    if(p.InsertAll == "\r\n" || p.InsertAll == "\n")
                    {
                        return new ResultItem("줄 바꿈 탈자", SCORE_ADDED_WORD)
                        {
                            Description = $"줄 바꿈 문자가 누락됐습니다.",
                            IsInput = true
                        };
                    }
                    int spellingCount = spaceRegex.Matches(p.InsertAll).Count;
                    return new ResultItem("띄어쓰기 탈자", spellingCount * SCORE_ADDED_WORD)
                    {
                        Description = $"{spellingCount}개의 공백 문자가 누락됐습니다.",
                        IsInput = true
                    };
                }
            },
            {PatternType.Delete_Space, p =>
                {
                    // A lone extra line break is one finding. Otherwise each space or line break
                    // in the submission-side text counts as an extra space.
                    if(p.DeleteAll == "\r\n" || p.DeleteAll == "\n")
                    {
                        return new ResultItem("줄 바꿈 첨자", SCORE_ADDED_WORD)
                        {
                            Description = $"줄 바꿈 문자가 추가로 입력됐습니다.",
                            IsInput = true
                        };
                    }
                    int spellingCount = spaceRegex.Matches(p.DeleteAll).Count;
                    return new ResultItem("띄어쓰기 첨자", spellingCount * SCORE_ADDED_WORD)
                    {
                        Description = $"{spellingCount}개의 공백 문자가 추가로 입력됐습니다.",
                        IsInput = true
                    };
                }
            },
        };

        /// <summary>
        /// Matches a single space, a CRLF or an LF. CRLF comes before LF in the alternation, so a
        /// Windows line break counts once, not twice. The pattern has no anchors, so the Multiline
        /// option does not change its matches.
        /// </summary>
        private static Regex spaceRegex = new Regex("( |\\r\\n|\\n)", RegexOptions.Multiline);

        /// <summary>
        /// Pairs answer paragraphs with submission paragraphs through Unordered, passing 0.7f with
        /// the handler, and then compares formatting for every equal or similar pair through Item.
        /// A blank paragraph on either side scores 0 and never pairs as similar, identical text
        /// pairs as equal, and anything else scores by SimilarRatio. Paragraphs left unpaired
        /// produce no findings here. Every call also adds to the Context's user-style pairing.
        /// </summary>
        public static PargraphResult Paragraph(Context context, IEnumerable<Paragraph> expect, IEnumerable<Paragraph> target)
        {
            var result = new PargraphResult();
            var unordered = Unordered(target, expect, new SimilarHandler<Paragraph>((x, y) =>
                {
                    if(string.IsNullOrWhiteSpace(x.Text) || string.IsNullOrWhiteSpace(y.Text))
                    {
                        return new SimilarResult(false, 0);
                    }
                    if(x.Text == y.Text)
                    {
                        return SimilarResult.Equal;
                    }
                    float ratio = (float)x.Text.SimilarRatio(y.Text);
                    return new SimilarResult(false, ratio);
                }
                ), 0.7f);
            // Equal pairs are processed before similar ones, so their style pairings are recorded
            // first in Context.UserStylesCheck.
            foreach (var p in unordered.EqualItems)
            {
                Item(context, p.dest, p.target, result);
            }
            foreach (var p in unordered.SimilarItems)
            {
                Item(context, p.dest, p.target, result);
            }
            return result;
        }

        // 문단별로 문단 모양, 글자 모양 확인
        private static void Item(Context context, Paragraph expectItem, Paragraph targetItem, PargraphResult result)
        {
            // Both findings carry the two paragraph texts as Expect and Value, so the report shows
            // which paragraph they concern. They are kept only if a check adds something to them.
            var paraResult = new ResultItem("문단 모양", expectItem.Text, targetItem.Text);
            var charResult = new ResultItem("글자 모양", expectItem.Text, targetItem.Text);

            // Bit 0 means the answer paragraph uses a user style and bit 1 means the submission
            // paragraph does. For example, an answer with a user style and a submission with a
            // built-in one gives 0b01.
            int userStyleCheck = (context.Expect.IsUserStyle(expectItem.Style.ID) ? 0x1 : 0)
                + (context.Target.IsUserStyle(targetItem.Style.ID) ? 0x2 : 0);

            // With no user style on either side, both paragraph and character shapes are compared.
            // Otherwise only the paragraph kind and numbering are compared, and any character
            // differences are left to Styles. When exactly one side uses a user style, a
            // style-application finding is also added.
            switch (userStyleCheck)
            {
            // 사용자 지정 스타일 사용 X
            case 0b00:
                // 문단 모양
                ParaShape(paraResult, context, expectItem.ParaShape, targetItem.ParaShape);
                // 글자 모양
                CharShapesInParagraph(charResult, context, expectItem, targetItem);
                break;
            // 정답에서는 사용자 지정 스타일을 사용했으나 제출에서는 사용하지 않았음
            case 0b01:
            // 정답에서는 사용자 지정 스타일을 사용하지 않았으나 제출에서는 사용함
            case 0b10:
                // 문단 모양
                ParaShape(paraResult, context, expectItem.ParaShape, targetItem.ParaShape, ParaFlag.Head);
                // 스타일은 처리하지 않는다.
                paraResult.AddItem(new ResultItem("스타일 적용", expectItem.Style.LocalName, targetItem.Style.LocalName, SCORE_STYLE));
                break;
            // 두 군데에서 모두 사용자 지정 스타일 사용
            case 0b11:
                // 문단 모양
                ParaShape(paraResult, context, expectItem.ParaShape, targetItem.ParaShape, ParaFlag.Head);
                // 스타일은 동일해야 한다.
                if(expectItem.Style.LocalName == targetItem.Style.LocalName)
                {
                    // The names match, so there is no finding. The first pairing seen for this
                    // answer style is recorded for Styles, and later pairs with the same name add
                    // nothing.
                    if (!context.UserStylesCheck.ContainsKey(expectItem.Style))
                    {
                        context.UserStylesCheck.Add(expectItem.Style, targetItem.Style);
                    }
                }
                else if(context.Expect.IsUserStyleName(targetItem.Style.LocalName) || context.Target.IsUserStyleName(expectItem.Style.LocalName))
                {
                    // The names differ, and one side used a name that is a user style of the other
                    // document. That means a different existing style was applied, which is
                    // charged as a style finding.
                    paraResult.AddItem(new ResultItem("스타일 적용", expectItem.Style.LocalName, targetItem.Style.LocalName, SCORE_STYLE));
                }
                else if (context.UserStylesCheck.ContainsKey(expectItem.Style))
                {
                    // A pairing exists from an earlier paragraph, so this paragraph must use the
                    // same submission style to be accepted.
                    if (context.UserStylesCheck[expectItem.Style] == targetItem.Style)
                    {
                        // 정답일 경우 그대로
                    }
                    else
                    {
                        paraResult.AddItem(new ResultItem("스타일 적용", expectItem.Style.LocalName, targetItem.Style.LocalName, SCORE_STYLE));
                    }
                }
                else
                {
                    // This is the first time the answer style meets a differently named submission
                    // style. It is accepted as that style under a new name and recorded, and
                    // Styles later compares their settings.
                    context.UserStylesCheck.Add(expectItem.Style, targetItem.Style);
                }
                break;
            }

            // Adding null is a no-op, so paragraphs without differences leave no entry in either
            // collector.
            result.ParaShapes += paraResult.HasChild ? paraResult : null;
            result.CharShapes += charResult.HasChild ? charResult : null;
        }

        #region 문단

        /// <summary>
        /// Compares the parts selected by flag, each as one finding of SCORE_PARASHAPE. Margins are
        /// the exception: they are grouped under one scored node. Item passes ParaFlag.Head when
        /// user styles are involved, which limits the check to the paragraph kind and its
        /// numbering.
        /// </summary>
        public static void ParaShape(ResultItem parent, Context context, ParaShape expect, ParaShape target, ParaFlag flag = ParaFlag.All)
        {
            if (flag.HasFlag(ParaFlag.Head))
            {
                // When the paragraph kinds differ, only that difference is reported; numbering or
                // bullets are not compared across different kinds.
                if (expect.HeadType != target.HeadType)
                {
                    parent += new ResultItem("문단 종류", expect.HeadType, target.HeadType, SCORE_PARASHAPE);
                }
                else
                {
                    // Only outline, numbered and bulleted paragraphs have numbering to compare;
                    // any other kind adds nothing here.
                    switch (expect.HeadType)
                    {
                    case "개요 문단":
                        // Each side's numbering is indexed by its own Stage, so the two levels
                        // actually in use are compared rather than every level.
                        parent += NumberingStage(context, "개요 문단", expect.Numbering[expect.Stage], target.Numbering[target.Stage]);
                        break;
                    case "번호 문단":
                        parent += NumberingStage(context, "문단 번호", expect.Numbering[expect.Stage], target.Numbering[target.Stage]);
                        break;
                    case "글머리표 문단":
                        parent += Bullet(context, "문단 글머리표", expect.Bullet, target.Bullet);
                        break;
                    }
                }
            }

            if (flag.HasFlag(ParaFlag.Align))
            {
                // CheckItem returns null on a match, which the += operator ignores, so matching
                // properties add nothing.
                parent += CheckItem<ParaShape>("정렬", SCORE_PARASHAPE, expect, target, p => p.HorizontalAlign);
            }

            if (flag.HasFlag(ParaFlag.IndentOutdent))
            {
                parent += CheckItem<ParaShape>("첫 줄", SCORE_PARASHAPE, expect, target, p => p.IndentOutdent);
            }

            if (flag.HasFlag(ParaFlag.LineSpacing))
            {
                parent += CheckItem<ParaShape>("줄 간격", SCORE_PARASHAPE, expect, target, p => p.LineSpacing);
            }

            if (flag.HasFlag(ParaFlag.Margin))
            {
                // The four margins share one -3 group with unscored children, so any number of
                // differing margins costs -3 once.
                var node = new ResultItem("여백", SCORE_PARASHAPE);

                CheckList(node, 0,
                    new string[] { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백" },
                    new string[] { expect.LeftMargin, expect.RightMargin, expect.TopSpacing, expect.BottomSpacing },
                    new string[] { target.LeftMargin, target.RightMargin, target.TopSpacing, target.BottomSpacing },
                    (x, y) => x == y);
                // The group is attached only when a margin differs, because an empty node would
                // still carry -3.
                if (node.HasChild) parent.AddItem(node);
            }
        }

        #endregion

        #region 글자

        /// <summary>
        /// Walks the two run lists together and compares the next non-empty answer run with the
        /// next non-empty submission run. Runs with empty text on either side are skipped, and so
        /// are runs that are hyperlinks in their paragraph. Each differing pair becomes a child
        /// named after the submission run's text. Example: answer ["Hello", "world"] and submission
        /// ["Hello", "", "world", "!"] compare Hello/Hello and world/world; "!" is then handled by
        /// the trailing loop.
        /// </summary>
        public static void CharShapesInParagraph(ResultItem parent, Context context, Paragraph expect, Paragraph target, CharFlag flag = CharFlag.All)
        {
            int expectSize = expect.CharShapes.Length;
            int targetSize = target.CharShapes.Length;
            int expectIdx = 0;
            int targetIdx = 0;
            Paragraph.ParaCharShape expectChar = null;
            Paragraph.ParaCharShape targetChar = null;

            while (expectIdx < expectSize && targetIdx < targetSize)
            {
                // The loop condition keeps expectIdx below expectSize, so the run read here always
                // comes from the list itself.
                expectChar = expectSize > expectIdx ? expect.CharShapes[expectIdx++] : expect.CharShapes.Last();
                if (string.IsNullOrEmpty(expectChar.Text))
                {
                    continue;
                }
                string targetCharText;
                // Advances through the submission runs until one with text is found or the list
                // runs out.
                do
                {
                    targetChar = targetSize > targetIdx ? target.CharShapes[targetIdx++] : target.CharShapes.Last();
                    targetCharText = targetChar.Text;
                } while (string.IsNullOrEmpty(targetCharText) && targetIdx < targetSize);

                // The pair is skipped if either run is a hyperlink, so link formatting is never
                // compared with body formatting.
                if (context.Expect.IsHyperlink(expectChar.Text, expect) 
                    || context.Target.IsHyperlink(targetCharText, target))
                {
                    continue;
                }
                   
                parent += CharShape(context, targetCharText, expectChar.Shape, targetChar.Shape, flag);
            }

            // Submission runs left after the answer runs are exhausted are all compared with the
            // last answer run. Extra formatting at the end of a paragraph is therefore judged
            // against the answer's final formatting.
            expectChar = expect.CharShapes.Last();
            while (targetIdx < targetSize)
            {
                targetChar = target.CharShapes[targetIdx];
                if (string.IsNullOrEmpty(targetChar.Text))
                {
                    ++targetIdx;
                    continue;
                }
                if (context.Expect.IsHyperlink(expectChar.Text, expect) 
                    || context.Target.IsHyperlink(targetChar.Text, target))
                {
                    ++targetIdx;
                    continue;
                }
                parent += CharShape(context, targetChar.Text, expectChar.Shape, targetChar.Shape, flag);
                ++targetIdx;
            }
        }

        /// <summary>
        /// Compares the selected character properties, each as one SCORE_CHARSHAPE finding under a
        /// node named by the caller, usually the run's text. Returns null when nothing differs.
        /// </summary>
        public static ResultItem CharShape(Context context, string name, CharShape expect, CharShape target, CharFlag flag)
        {
            var result = new ResultItem(name);

            // 언어에 관계없이 한글 스타일 체크를 기본으로 한다. (인덱스 0)
            int expIndex = 0, tarIndex = 0;
            // The index-0 face settings of each side are compared no matter which language the
            // text is in.
            var expFace = expect.Faces[expIndex];
            var tarFace = target.Faces[tarIndex];

            // 글꼴
            if (flag.HasFlag(CharFlag.Face))
            {
                // The Name objects are compared, while the report shows their Face strings.
                if (!expFace.Name.Equals(tarFace.Name))
                {
                    result.AddItem(new ResultItem("글꼴", expFace.Name.Face, tarFace.Name.Face, SCORE_CHARSHAPE));
                }
            }

            // 글꼴 크기
            if (flag.HasFlag(CharFlag.Size))
            {
                // Sizes are compared raw and converted through Constants.PointTopt only for
                // display.
                if (expect.FaceSize != target.FaceSize)
                {
                    result.AddItem(new ResultItem("글꼴 크기", Constants.PointTopt(expect.FaceSize, 0), Constants.PointTopt(target.FaceSize, 0), SCORE_CHARSHAPE));
                }
            }

            // 장평
            if (flag.HasFlag(CharFlag.Width))
            {
                if (expFace.Width != tarFace.Width)
                {
                    result.AddItem(new ResultItem("장평", expFace.Width.ToString() + "%", tarFace.Width.ToString() + "%", SCORE_CHARSHAPE));
                }
            }

            // 자간
            if (flag.HasFlag(CharFlag.Spacing))
            {
                if (expFace.SBL != tarFace.SBL)
                {
                    result.AddItem(new ResultItem("자간", expFace.SBL.ToString() + "%", tarFace.SBL.ToString() + "%", SCORE_CHARSHAPE));
                }
            }

            // 진하게
            if (flag.HasFlag(CharFlag.Bold))
            {
                if (expect.IsBold != target.IsBold)
                {
                    result.AddItem(new ResultItem("진하게", (expect.IsBold ? "진하게" : "보통"), (target.IsBold ? "진하게" : "보통"), SCORE_CHARSHAPE));
                }
            }

            // 기울임
            if (flag.HasFlag(CharFlag.Italic))
            {
                if (expect.IsItalic != target.IsItalic)
                {
                    result.AddItem(new ResultItem("기울임", (expect.IsItalic ? "기울임" : "보통"), (target.IsItalic ? "기울임" : "보통"), SCORE_CHARSHAPE));
                }
            }

            // 밑줄
            if (flag.HasFlag(CharFlag.Underline))
            {
                // One underline finding covers a change in style, in color, or in both.
                if (expect.UnderlineInfo != target.UnderlineInfo || expect.UnderlineColor != target.UnderlineColor)
                {
                    string expectUnderline = string.Empty;
                    string targetUnderline = string.Empty;
                    // Only the parts that differ are listed. If only the color differs, each side
                    // shows just its color string.
                    if (expect.UnderlineInfo != target.UnderlineInfo)
                    {
                        expectUnderline += expect.UnderlineInfo + ", ";
                        targetUnderline += target.UnderlineInfo + ", ";
                    }
                    if (expect.UnderlineColor != target.UnderlineColor)
                    {
                        expectUnderline += expect.UnderlineColor.ToColorString() + ", ";
                        targetUnderline += target.UnderlineColor.ToColorString() + ", ";
                    }
                    // Removes the trailing ", " left by the last listed part.
                    if (!string.IsNullOrEmpty(expectUnderline))
                    {
                        expectUnderline = expectUnderline.Substring(0, expectUnderline.Length - 2);
                        targetUnderline = targetUnderline.Substring(0, targetUnderline.Length - 2);
                    }
                    result.AddItem(new ResultItem("밑줄", expectUnderline, targetUnderline, SCORE_CHARSHAPE));
                }
            }

            // 취소선
            if (flag.HasFlag(CharFlag.Stroke))
            {
                // Presence is compared first. Shape and color are compared only when both sides
                // have a strike line, so a missing line is never reported as a shape difference.
                if (expect.HasStroke != target.HasStroke)
                {
                    result.AddItem(new ResultItem("취소선", expect.HasStroke ? expect.StrokeShape : "취소선 없음", target.HasStroke ? target.StrokeShape : "취소선 없음", SCORE_CHARSHAPE));
                }
                else if (expect.HasStroke)
                {
                    if (expect.StrokeShape != target.StrokeShape || expect.StrokeColor != target.StrokeColor)
                    {
                        result.AddItem(new ResultItem("취소선", expect.StrokeShape + ", 색상: " + expect.StrokeColor.ToColorString(), target.StrokeShape + ", 색상: " + target.StrokeColor.ToColorString(), SCORE_CHARSHAPE));
                    }
                }
            }

            // 윗첨자/아래첨자
            if (flag.HasFlag(CharFlag.Subscript))
            {
                // Superscript and subscript are folded into one value, so changing from one to the
                // other is a single finding.
                result.AddItem(CheckItem<CharShape>("위 첨자/아래 첨자", SCORE_CHARSHAPE, expect, target, t => t.IsSuperscript ? "위 첨자" : t.IsSubscript ? "아래 첨자" : "없음"));
            }

            // 그림자/양각/음각
            if (flag.HasFlag(CharFlag.Shadow))
            {
                result.AddItem(CheckItem<CharShape>("그림자/양각/음각", SCORE_CHARSHAPE, expect, target, t => t.ShadowInfo));
            }

            // 글자색
            if (flag.HasFlag(CharFlag.ForeColor))
            {
                if (expect.ForegroundColor != target.ForegroundColor)
                {
                    result.AddItem(new ResultItem("글자색", expect.ForegroundColor.ToColorString(), target.ForegroundColor.ToColorString(), SCORE_CHARSHAPE));
                }
            }

            // 음영색
            if (flag.HasFlag(CharFlag.BackColor))
            {
                if (expect.BackgroundColor != target.BackgroundColor)
                {
                    result.AddItem(new ResultItem("음영색", expect.BackgroundColor.ToColorString(), target.BackgroundColor.ToColorString(), SCORE_CHARSHAPE));
                }
            }

            return result.HasChild ? result : null;
        }

        #endregion

        #region 스타일

        /// <summary>
        /// Compares user styles. Pairs recorded during the paragraph checks are compared first. The
        /// remaining names are then paired through Unordered, and each answer style left unmatched
        /// is charged as missing. Returns null when nothing differs.
        /// </summary>
        public static ResultItem Styles(Context context)
        {
            var result = new ListResultItem("스타일");
            // The cached sets are copied, so removing names here does not alter the Context
            // caches.
            var expectStyleNames = new HashSet<string>(context.Expect.UserStyleNames);
            var targetStyleNames = new HashSet<string>(context.Target.UserStyleNames);
            foreach (var stylePair in context.UserStylesCheck)
            {
                result += Style(context, stylePair.Key, stylePair.Value);
                // Styles already compared through a recorded pairing are removed, so they are not
                // compared again by name.
                expectStyleNames.Remove(stylePair.Key.LocalName);
                targetStyleNames.Remove(stylePair.Value.LocalName);
            }

            // Equal names pair as equal. Every unequal pair gets the same 0.7, so the handler does
            // not prefer one leftover name over another; 0.5f is passed alongside it.
            var unordered = Unordered(targetStyleNames, expectStyleNames,
               (x, y) =>
               {
                    if (x.Equals(y)) return SimilarResult.Equal;
                    else return new SimilarResult(false, 0.7f);
               }
               , 0.5f);

            // 동일 이름 스타일 검사
            foreach (var pair in unordered.EqualItems)
            {
                // FindMeta returns a tuple whose Item2 is the matching style.
                var expectStyle = context.Expect.Document.FindMeta<Style>(s => s.LocalName.Equals(pair.dest));
                var targetStyle = context.Target.Document.FindMeta<Style>(s => s.LocalName.Equals(pair.target));
                result += Style(context, expectStyle.Item2, targetStyle.Item2);
            }
            foreach (var pair in unordered.SimilarItems)
            {
                var expectStyle = context.Expect.Document.FindMeta<Style>(s => s.LocalName.Equals(pair.dest));
                var targetStyle = context.Target.Document.FindMeta<Style>(s => s.LocalName.Equals(pair.target));
                result += Style(context, expectStyle.Item2, targetStyle.Item2);
            }


            // Style 0 of the submission is the base against which a missing style is priced.
            var targetStyle0 = context.Target.Document.GetMeta<Style>(0); // '바탕글' 스타일
            // 누락된 스타일 검사
            foreach (var style in unordered.InsertItems)
            {
                var expectStyle = context.Expect.Document.FindMeta<Style>(s => s.LocalName.Equals(style));
                // A missing style costs whatever comparing the answer style with the submission's
                // base style totals. For example, differing name, font and size give -3 + -3 + -3
                // = -9, and that value becomes the score of the single missing-style finding.
                var diff = Style(context, expectStyle.Item2, targetStyle0);
                result += new ResultItem($"{style} 스타일", "작성", "미작성", diff.Score);
            }

            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares two styles under a node named after the answer style. The name and style type
        /// are each one SCORE_STYLE finding. Paragraph shape is compared only for paragraph-type
        /// styles of the same type, and the character shape is always compared. Returns null when
        /// nothing differs.
        /// </summary>
        public static ResultItem Style(Context context, Style expect, Style target)
        {
            var result = new ResultItem(expect.LocalName + " 스타일");

            if(expect.LocalName != target.LocalName)
            {
                result.AddItem(new ResultItem("스타일 이름", expect.LocalName, target.LocalName, SCORE_STYLE));
            }

            if (expect.StyleType != target.StyleType)
            {
                result.AddItem(new ResultItem("스타일 종류", expect.StyleType, target.StyleType, SCORE_STYLE));
            }
            else
            {
                if (expect.StyleType == "문단")
                {
                    // ParaShape is called with its default flag, so a style's paragraph settings
                    // are compared in full, unlike a paragraph that merely uses the style.
                    ParaShape(result, context, expect.ParaShape, target.ParaShape);
                }
            }

            // CharShape returns null when nothing differs, and AddItem ignores null.
            result.AddItem(CharShape(context, "글자 모양", expect.CharShape, target.CharShape, CharFlag.All));
            return result.HasChild ? result : null;
        }
        #endregion

        #region 문단 번호/문단 글머리표

        /// <summary>
        /// Compares six numbering settings of one level as unscored children of a single
        /// SCORE_NUMBERING node, so any number of differences costs -3 once. Returns null when all
        /// match.
        /// </summary>
        public static ResultItem NumberingStage(Context context, string name, Numbering.Stage expect, Numbering.Stage target)
        {
            var result = new ResultItem(name, SCORE_NUMBERING);
            result += CheckItem(
                    "번호 모양",
                    0,
                    expect,
                    target,
                    s => s.NumberingStyle,
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "번호 너비를 자릿수에 맞춤",
                    0,
                    expect,
                    target,
                    s => s.IsWidthByTextSize ? "예" : "아니오",
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "너비 조정",
                    0,
                    expect,
                    target,
                    s => Constants.PointTopt(s.Width, 1),
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "정렬",
                    0,
                    expect,
                    target,
                    s => s.Align,
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "본문과의 간격",
                    0,
                    expect,
                    target,
                    s => s.Distance + "%",
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "자동으로 내어 쓰기",
                    0,
                    expect,
                    target,
                    s => s.IsAutoTab ? "예" : "아니오",
                    (x, y) => x.Equals(y)
                );
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the bullet character and the layout settings in the same way as NumberingStage:
        /// one SCORE_BULLET group with unscored children, or null when all match.
        /// </summary>
        public static ResultItem Bullet(Context context, string name, Bullet expect, Bullet target)
        {
            var result = new ResultItem(name, SCORE_BULLET);
            result += CheckItem(
                    "글머리표 문자",
                    0,
                    expect,
                    target,
                    b => b.HeadCharacter.ToString(),
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "너비 조정",
                    0,
                    expect,
                    target,
                    s => Constants.PointTopt(s.Width, 1),
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "정렬",
                    0,
                    expect,
                    target,
                    s => s.Align,
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "본문과의 간격",
                    0,
                    expect,
                    target,
                    s => s.Distance + "%",
                    (x, y) => x.Equals(y)
                );
            result += CheckItem(
                    "자동으로 내어 쓰기",
                    0,
                    expect,
                    target,
                    s => s.IsAutoTab ? "예" : "아니오",
                    (x, y) => x.Equals(y)
                );
            return result.HasChild ? result : null;
        }
        #endregion

        #region 유틸
        /// <summary>
        /// Builds the user-style cache of one document. A style counts as predefined when its local
        /// name starts with any of the local prefixes or its English name starts with any of the
        /// English prefixes; every other style is a user style. A prefix ending in a space matches
        /// only names that continue after that space.
        /// </summary>
        private static void CacheUserStyles(Document doc, CacheData cache)
        {
            string[] PredefinedLocalName = new string[]
            {
                "바탕글", "본문", "캡션", "쪽 번호", "머리말", "각주", "미주", "메모", "개요 ", "차례 "
            };
            string[] PredefinedEnglishName = new string[]
            {
                "Normal", "Body", "Caption", "Page Number", "Header", "Footnote", "td", "Outline ", "TOC ", "xl"
            };

            // Each style is tested against the local prefixes first and then the English prefixes;
            // a match on either list is enough.
            bool CheckStyle(Style style)
            {
                foreach (var name in PredefinedLocalName)
                {
                    if (style.LocalName.StartsWith(name))
                    {
                        return true;
                    }
                }
                foreach (var name in PredefinedEnglishName)
                {
                    if (style.EnglishName.StartsWith(name))
                    {
                        return true;
                    }
                }
                return false;
            }

            // Lazily yields the document's styles that pass neither prefix list.
            IEnumerable<Style> Find(Document doc)
            {
                var metalist = doc.ListMeta<Style>();
                foreach (var style in metalist)
                {
                    if (CheckStyle(style)) continue;

                    yield return style;
                }
            }
            // ToDictionary throws if two user styles share an ID.
            cache.UserStyles = Find(doc).ToDictionary(s => s.ID);
            cache.UserStyleNames = new HashSet<string>(cache.UserStyles.Values.Select(s => s.LocalName));
        }

        /// <summary>
        /// Builds the hyperlink cache of one document from the controls that FindControl returns
        /// for the "%hlk" id.
        /// </summary>
        private static void CacheHyperlinks(Document doc, CacheData cache)
        {
            IEnumerable<Hyperlink> Find(Document doc)
            {
                foreach (Hyperlink control in doc.FindControl<Hyperlink>("%hlk"))
                {
                    yield return control;
                }
            }
            // ToLookup groups links by their text, so IsHyperlink can test every link with a given
            // text against a paragraph.
            cache.Hyperlinks = Find(doc).ToLookup(h => h.Text);
        }

        /// <summary>
        /// Applies getter to both sides and returns a scored finding when the results differ, or
        /// null when they match, so callers can add the result directly. A null target reads as an
        /// empty string. When comparer is omitted, the strings are compared with !=.
        /// </summary>
        private static ResultItem CheckItem<T>(string name, int score, T expect, T target, Func<T, string> getter, Func<string, string, bool> comparer = null)
        {
            // expect는 가져오기가 실패할일이 없지만, target은 null일 경우를 대비해서 null 체크한다.
            string exp = getter(expect);
            string tar = target != null ? getter(target) : string.Empty;
            if (comparer != null)
            {
                if (!comparer(exp, tar))
                {
                    return new ResultItem(name, exp, tar, score);
                }
                else
                {
                    return null;
                }
            }
            else if (exp != tar)
            {
                return new ResultItem(name, exp, tar, score);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Compares parallel arrays element by element and adds a finding named names[i] for each
        /// mismatch, using ToString for display. Arrays of different lengths throw an
        /// ArgumentException before anything is added.
        /// </summary>
        private static void CheckList<T>(this ResultItem parent, int score, string[] names, T[] expectValues, T[] targetValues, Func<T, T, bool> comparer)
        {
            if (names.Length != expectValues.Length || names.Length != targetValues.Length)
            {
                throw new ArgumentException("값 목록의 개수가 일치하지 않습니다.");
            }
            for(int i = 0; i < names.Length; ++i)
            {
                var exp = expectValues[i];
                var tar = targetValues[i];
                if (!comparer(exp, tar))
                {
                    parent.AddItem(new ResultItem(names[i], exp.ToString(), tar.ToString(), score));
                }
            }
        }
        #endregion

        /// <summary>
        /// 감점
        /// </summary>
        const int SCORE_ERROR_WORD = -3; // 오자 : 단어 유사성
        const int SCORE_ADDED_WORD = -3; // 탈자
        const int SCORE_REMOVED_WORD = -3; // 첨자

        /// <summary>
        /// Besides these constants, the shape, note, link and table checks also use literal -5 and
        /// -3 scores.
        /// </summary>
        const int SCORE_PARASHAPE = -3; // 문단 모양
        const int SCORE_CHARSHAPE = -3; // 글자 모양
        const int SCORE_STYLE = -3; // 스타일 관련
        const int SCORE_NUMBERING = -3; // 문단 번호
        const int SCORE_BULLET = -3; // 문단 글머리표

        /// <summary>
        /// Runs every section check against one shared Context and attaches each non-null result to
        /// a zero-score root. The root's Score therefore ends up as the sum of all deductions.
        /// </summary>
        public static ResultItem CheckDocument(Document expect, Document target)
        {
            var result = new ResultItem("root", 0);
            var context = new Context(expect, target);

            // 편집 용지 (용지 방향)
            result += PageDef(context);

            // 쪽 수
            result += PageCount(context);

            // 쪽 테두리/배경
            result += PageBorderFill(context);

            // 단 설정
            result += ColumnDef(context);

            // The whole-document text comparison charges typing errors once here. The paragraph
            // pairing below then looks only at formatting.
            result += Word("기본 입력", context.Expect.Document.Text, context.Target.Document.Text);

            // This call and the other Paragraph calls made inside later checks fill
            // Context.UserStylesCheck, so Styles must stay last.
            var paragraph = Paragraph(context, context.Expect.Document.Paragraphs, context.Target.Document.Paragraphs);
            result += paragraph.ParaShapes.HasChild ? paragraph.ParaShapes : null;
            result += paragraph.CharShapes.HasChild ? paragraph.CharShapes : null;

            // 제목 글상자
            result += Title(context);

            // 첫 글자 장식
            result += DropCap(context);

            // 표
            result += Table(context);

            // 차트
            result += Chart(context);

            // 그림
            result += Picture(context);

            // 머리말
            result += Header(context);

            // 꼬리말
            result += Footer(context);

            // 각주
            result += Footnote(context);

            // 미주
            result += Endnote(context);

            // 쪽 번호
            result += PageNumber(context);

            // 시작 번호 지정
            result += NewNumber(context);

            // 책갈피
            result += Anchor(context);

            // 하이퍼링크
            result += Hyperlink(context);

            // 누름틀
            result += Clickset(context);

            // 스타일
            result += Styles(context);

            return result;
        }

        /// <summary>
        /// Yields rectangles that contain a text box and are not drop caps, which the title check
        /// treats as title boxes.
        /// </summary>
        private static IEnumerable<RectComponent> FindTitleBoxes(Document doc)
        {
            foreach (Control control in doc.FindControl("$rec"))
            {
                if (control is RectComponent rect && rect.HasTextBox && !rect.IsDropCap) yield return rect;
            }
        }

        /// <summary>
        /// Keeps only the controls found with the "dropcap" id that are shapes marked as drop caps.
        /// </summary>
        private static IEnumerable<ShapeComponent> FindDropCaps(Document doc)
        {
            foreach (Control control in doc.FindControl("dropcap"))
            {
                if (control is ShapeComponent shape && shape.IsDropCap) yield return shape;
            }
        }

        /// <summary>
        /// The `as` cast yields null for any control under "$pic" that is not a PictureComponent.
        /// </summary>
        private static IEnumerable<PictureComponent> FindPictures(Document doc)
        {
            foreach (Control control in doc.FindControl("$pic"))
            {
                yield return control as PictureComponent;
            }
        }

        /// <summary>
        /// Compares the answer's title boxes with the submission's. With no answer box there is
        /// nothing to check; with no submission box, the first answer box is listed in full as
        /// missing. Otherwise boxes are paired by how few differences they have, each pair's
        /// findings are attached, and extra submission boxes cost -3 once.
        /// </summary>
        public static ResultItem Title(Context context)
        {
            var result = new ResultItem("제목 글상자", 0);

            var expectList = FindTitleBoxes(context.Expect.Document).ToArray();
            if (expectList.Length == 0) return null;

            var targetList = FindTitleBoxes(context.Target.Document).ToArray();
            if (targetList.Length == 0)
            {
                var expect = expectList[0];
                result.Description = "제목 글상자를 작성하지 않았습니다.";
                // The missing title's text costs -3 per word, so "Quarterly sales report" costs
                // -9, on top of the fixed position, size, alignment, line and fill deductions.
                result.AddItem(new ResultItem("제목", expect.Text, string.Empty, Component.Words(expect.Text).Length * SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("위치", expect.IsLikeCharacter ? "일반 글자처럼 취급" : Component.Position(expect), string.Empty, -5));
                result.AddItem(new ResultItem("크기", Component.Size(expect), string.Empty, -5));
                result.AddItem(new ResultItem("세로 정렬", expect.TextBox.VerticalAlign, string.Empty, SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("선", Component.Line(expect.LineFormat), string.Empty, SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("배경", expect.FillFormat.FillInfo, string.Empty, SCORE_ERROR_WORD));
                return result;
            }

            // For every candidate pair, the handler builds the full comparison and reports its
            // similarity, and 0.1f is passed alongside it.
            var unordered = UnorderedWith<RectComponent, ResultItem>(targetList, expectList,
                (target, expect) =>
                {
                    var result = new ResultItem("제목 글상자", 0);
                    result += Word("제목", expect.Text, target.Text);
                    Component.CheckPosition(result, expect, target, -5);
                    result += CheckItem<RectComponent>("크기", -5, expect, target, t => Component.Size(t));
                    result += CheckItem<RectComponent>("크기 고정", -5, expect, target, t => t.IsProtectedAtParagraph ? "예" : "아니오");
                    result += Component.CheckMargin("글상자 여백", expect, target, -3);
                    result += Component.CheckRotation("회전", expect, target, -5);
                    result += CheckItem<RectComponent>("사각형 모서리 곡률", -3, expect, target, t => t.Radius);
                    result += CheckItem<RectComponent>("세로 정렬", -3, expect, target, t => t.TextBox.VerticalAlign);
                    result += CheckItem<RectComponent>("선", -3, expect, target, t => Component.Line(t.LineFormat));
                    result += CheckItem<RectComponent>("배경", -3, expect, target, t => t.FillFormat.FillInfo);
                    var paragraph = Paragraph(context, expect.TextBox.Paragraphs, target.TextBox.Paragraphs);
                    // The paragraph findings of the box's text are collapsed into one
                    // SCORE_PARASHAPE deduction, and a group with one paragraph is flattened.
                    result += paragraph.ParaShapes.HasChild ? paragraph.ParaShapes.ClearScore(SCORE_PARASHAPE).Unwrap() : null;
                    result += paragraph.CharShapes.HasChild ? paragraph.CharShapes.ClearScore(SCORE_CHARSHAPE).Unwrap() : null;
                    if (result.Count == 0)
                    {
                        return new SimilarResultWith<ResultItem>(result, true, 1);
                    }
                    // Similarity falls with the number of findings out of twelve, so 3 findings
                    // give (12 - 3) / 12 = 0.75.
                    return new SimilarResultWith<ResultItem>(result, false, (12f - result.Count) / 12f);
                }
                , 0.1f);

            foreach (var pair in unordered.EqualItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            foreach (var pair in unordered.SimilarItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            // With a single paired box, its findings sit directly under the title node instead of
            // one level deeper.
            result.Unwrap();
            if (unordered.DeleteItems.Count > 0)
            {
                result += new ResultItem("추가 작성", "", $"{unordered.DeleteItems.Count}개 추가 작성", -3);
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares drop caps using the same pattern as Title, comparing the style, the font and
        /// color of the first run of the drop cap text, the line, the fill and the gap to the body.
        /// A missing drop cap lists the first answer one at -3 per property.
        /// </summary>
        public static ResultItem DropCap(Context context)
        {
            var result = new ResultItem("문단 첫글자 장식", 0);

            var expects = FindDropCaps(context.Expect.Document).ToArray();
            if (expects.Length == 0) return null;

            var targetList = FindDropCaps(context.Target.Document).ToArray();
            if (targetList.Length == 0)
            {
                var expect = expects[0];
                // The font and color come from the first run of the first paragraph in the drop
                // cap's text box.
                CharShape charShape = expects[0].TextBox.Paragraphs[0].CharShapes[0].Shape;
                result.Description = "문단 첫글자 장식을 작성하지 않았습니다.";
                result.AddItem(new ResultItem("모양", expect.DropCapStyle, string.Empty, -3));
                result.AddItem(new ResultItem("글꼴", charShape.Faces[0].Name.Face, string.Empty, -3));
                result.AddItem(new ResultItem("글자색", charShape.ForegroundColor.ToColorString(), string.Empty, -3));
                result.AddItem(new ResultItem("선", Component.Line(expect.LineFormat), string.Empty, -3));
                result.AddItem(new ResultItem("면 색", expect.FillFormat.FillInfo, string.Empty, -3));
                result.AddItem(new ResultItem("본문과의 간격", expect.RightMargin, string.Empty, -3));
                return result;
            }

            var unordered = UnorderedWith<ShapeComponent, ResultItem>(targetList, expects,
                (target, expect) =>
                {
                    var result = new ResultItem("문단 첫글자 장식", 0);
                    CharShape expectCharShape = expect.TextBox.Paragraphs[0].CharShapes[0].Shape;
                    CharShape targetCharShape = target.TextBox.Paragraphs[0].CharShapes[0].Shape;
                    result += CheckItem("모양", -3, expect, target, d => d.DropCapStyle);
                    result += CheckItem("글꼴", -3, expectCharShape, targetCharShape, c => c.Faces[0].Name.Face);
                    result += CheckItem("글자색", -3, expectCharShape, targetCharShape, c => c.ForegroundColor.ToColorString());
                    result += CheckItem("선", -3, expect, target, d => Component.Line(d.LineFormat));
                    result += CheckItem("면 색", -3, expect, target, d => d.FillFormat.FillInfo);
                    result += CheckItem("본문과의 간격", -3, expect, target, d => d.RightMargin);
                    if (result.Count == 0)
                    {
                        return new SimilarResultWith<ResultItem>(result, true, 1);
                    }
                    // Six properties are compared, so similarity is the share that matched; 2
                    // findings give (6 - 2) / 6, about 0.67.
                    return new SimilarResultWith<ResultItem>(result, false, (6f - result.Count) / 6f);
                }
                , 0.1f);

            foreach (var pair in unordered.EqualItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            foreach (var pair in unordered.SimilarItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            result.Unwrap();
            if (unordered.DeleteItems.Count > 0)
            {
                result += new ResultItem("추가 작성", "", $"{unordered.DeleteItems.Count}개 추가 작성", -3);
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares pictures, pairing them as Title does. A missing picture lists the first answer
        /// picture's embedding, image, position, size and margins at -3 each.
        /// </summary>
        public static ResultItem Picture(Context context)
        {
            var result = new ResultItem("그림", 0);

            var expects = FindPictures(context.Expect.Document).ToArray();
            if (expects.Length == 0) return null;

            var targetList = FindPictures(context.Target.Document).ToArray();
            if (targetList.Length == 0)
            {
                var expect = expects[0];
                result.Description = "그림을 작성하지 않았습니다.";
                var data = expect.Image;
                // The image counts as linked when its Type is "Link" and as embedded otherwise.
                result.AddItem(new ResultItem("문서에 포함 여부", data.Type == "Link" ? "링크" : "포함", string.Empty, SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("그림", data.ID.ToString(), string.Empty, SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("위치", expect.IsLikeCharacter ? "일반 글자처럼 취급" : Component.Position(expect), string.Empty, SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("크기", Component.Size(expect), string.Empty, SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("여백", Component.Margin(expect), string.Empty, SCORE_ERROR_WORD));
                return result;
            }

            var unordered = UnorderedWith<PictureComponent, ResultItem>(targetList, expects,
                (target, expect) =>
                {
                    var result = new ResultItem("그림", 0);
                    result += CheckItem("문서에 포함 여부", SCORE_ERROR_WORD, expect, target, p => p.Image.Type == "Link" ? "링크" : "포함");

                    // 그림이 다를 경우 별도 경고 메시지 출력 - 그림 비교
                    var expectImage = context.Expect.Document.GetBinaryData(expect.Image);
                    var targetImage = context.Target.Document.GetBinaryData(target.Image);
                    // The image bytes are compared only when both can be read, so a picture whose
                    // data cannot be read never counts as a different picture.
                    if (expectImage != null && targetImage != null && !expectImage.SequenceEqual(targetImage))
                    {
                        result.AddItem(new ResultItem("그림","","", SCORE_ERROR_WORD)
                        {
                            Description = "그림이 정답과 다릅니다."
                        });
                    }
                    // 그림 위치 비교
                    Component.CheckPosition(result, expect, target, SCORE_ERROR_WORD);
                    result += CheckItem("크기", SCORE_ERROR_WORD, expect, target, p => p.Size);
                    result += Component.CheckMargin("여백", expect, target, -3);
                    result += Component.CheckRotation("회전", expect, target, SCORE_ERROR_WORD);
                    if (result.Count == 0)
                    {
                        return new SimilarResultWith<ResultItem>(result, true, 1f);
                    }
                    // Similarity is the share of five checks that matched; 1 finding gives (5 - 1)
                    // / 5 = 0.8.
                    return new SimilarResultWith<ResultItem>(result, false, (5f - result.Count) / 5f);
                }
                , 0.1f);

            // 같거나 비슷한 것들에 대해 Diff를 수행
            foreach (var pair in unordered.EqualItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            foreach (var pair in unordered.SimilarItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            result.Unwrap();
            if (unordered.DeleteItems.Count > 0)
            {
                result += new ResultItem("추가 작성", "", $"{unordered.DeleteItems.Count}개 추가 작성", -3);
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the OLE objects found under "$ole" as charts, pairing them with 0.25f passed to
        /// UnorderedWith. Position, size, margins and rotation each cost -5. A missing chart lists
        /// the first answer chart at -5 per property, and extras cost -5 once.
        /// </summary>
        public static ResultItem Chart(Context context)
        {
            var result = new ResultItem("차트", 0);

            var expects = context.Expect.Document.FindControl<OLEComponent>("$ole").ToArray();
            if (expects.Length == 0) return null;

            var targetList = context.Target.Document.FindControl<OLEComponent>("$ole").ToArray();
            if (targetList.Length == 0)
            {
                var expect = expects[0];
                result.Description = "차트를 작성하지 않았습니다.";
                result.AddItem(new ResultItem("위치", expect.IsLikeCharacter ? "일반 글자처럼 취급" : Component.Position(expect), string.Empty, -5));
                result.AddItem(new ResultItem("크기", Component.Size(expect), string.Empty, -5));
                result.AddItem(new ResultItem("선", Component.Line(expect.LineFormat), string.Empty, -5));
                result.AddItem(new ResultItem("여백", Component.Margin(expect), string.Empty, -5));
                return result;
            }

            var unordered = UnorderedWith<OLEComponent, ResultItem>(targetList, expects,
                (target, expect) =>
                {
                    var result = new ResultItem("차트", 0);
                    Component.CheckPosition(result, expect, target, -5);
                    result += CheckItem("크기", -5, expect, target, c => Component.Size(c));
                    result += Component.CheckMargin("여백", expect, target, -5);
                    result += Component.CheckRotation("회전", expect, target, -5);
                    if (result.Count == 0)
                    {
                        return new SimilarResultWith<ResultItem>(result, true, 1f);
                    }
                    // Similarity is the share of four checks that matched; 2 findings give 0.5.
                    return new SimilarResultWith<ResultItem>(result, false, (4f - result.Count) / 4f);
                }
                , 0.25f);

            foreach (var pair in unordered.EqualItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            foreach (var pair in unordered.SimilarItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            result.Unwrap();
            if (unordered.DeleteItems.Count > 0)
            {
                result += new ResultItem("추가 작성", "", $"{unordered.DeleteItems.Count}개 추가 작성", -5);
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares footnotes pair by pair. Each note node is capped at -5 whatever it contains.
        /// Each answer note with no partner costs -5 and lists its text, number, position and
        /// character shape; each extra submission note also costs -5. Returns null when nothing
        /// differs.
        /// </summary>
        public static ResultItem Footnote(Context context)
        {
            var result = new ListResultItem("각주");
            var expecteds = context.Expect.Document.FindControl<FootNote>("fn  ").ToArray();
            var targets = context.Target.Document.FindControl<FootNote>("fn  ").ToArray();

            var unordered = UnorderedWith<FootNote, ResultItem>(targets, expecteds,
                (targetNote, expectNote) =>
                {
                    // MaxScore -5 caps the note: a wrong number (-3) plus a wrong position (-3)
                    // adds up to -5, not -6.
                    var note = new ResultItem($"각주 {expectNote.NoteNumbering}", 0)
                    {
                        MaxScore = -5
                    };
                    note += CheckItem("번호", -3, expectNote, targetNote, n => n.NoteNumbering);
                    note += CheckItem("위치", -3, expectNote, targetNote, n => n.Position);
                    note += Word("입력", expectNote.Container.Text, targetNote.Container.Text);
                    var paragraph = Paragraph(context, expectNote.Container.Paragraphs, targetNote.Container.Paragraphs);
                    // The note's paragraph findings are collapsed into one deduction each for
                    // paragraph and character shape before being capped with the rest.
                    note += paragraph.ParaShapes.HasChild ? paragraph.ParaShapes.ClearScore(SCORE_PARASHAPE).Unwrap() : null;
                    note += paragraph.CharShapes.HasChild ? paragraph.CharShapes.ClearScore(SCORE_CHARSHAPE).Unwrap() : null;
                    if(note.Count == 0)
                    {
                        return new SimilarResultWith<ResultItem>(note, true, 1);
                    }
                    // Similarity is the share of five checks that matched, so notes with fewer
                    // differences pair first.
                    return new SimilarResultWith<ResultItem>(note, false, (5f - note.Count) / 5f);
                }
                , 0.2f);

            foreach (var pair in unordered.EqualItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            foreach (var pair in unordered.SimilarItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            if(unordered.InsertItems.Count > 0)
            {
                foreach(var note in unordered.InsertItems)
                {
                    // Setting Score in the initializer stores -5 before any child is added, so the
                    // unscored detail children leave the note at -5.
                    var fn = new ResultItem($"각주 {note.NoteNumbering}", 0)
                    {
                        Score = -5,
                        Description = "각주를 작성하지 않았습니다.",
                    };
                    fn += new ResultItem("입력", note.Container.Text, string.Empty);
                    fn += new ResultItem("번호", note.NoteNumbering, string.Empty);
                    fn += new ResultItem("위치", note.Position, string.Empty);
                    fn += new ResultItem("글자 모양", Component.CharShapeInfo(note.Container, CharFlag.All), string.Empty);
                    result += fn;
                }
            }
            if (unordered.DeleteItems.Count > 0)
            {
                foreach (var note in unordered.DeleteItems)
                {
                    // Each extra note is listed with its text, number and position on the
                    // submission side.
                    var fn = new ResultItem($"각주 {note.NoteNumbering}", 0)
                    {
                        Score = -5,
                        Description = "각주를 추가로 작성했습니다.",
                    };
                    fn += new ResultItem("입력", string.Empty, note.Container.Text);
                    fn += new ResultItem("번호", string.Empty, note.NoteNumbering);
                    fn += new ResultItem("위치", string.Empty, note.Position);
                    result += fn;
                }
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares endnotes exactly as Footnote compares footnotes: pairs are capped at -5, and
        /// each missing or extra note costs -5.
        /// </summary>
        public static ResultItem Endnote(Context context)
        {
            var result = new ListResultItem("미주");
            var expecteds = context.Expect.Document.FindControl<EndNote>("en  ").ToArray();
            var targets = context.Target.Document.FindControl<EndNote>("en  ").ToArray();

            var unordered = UnorderedWith<EndNote, ResultItem>(targets, expecteds,
                 (targetNote, expectNote) =>
                 {
                     var note = new ResultItem($"미주 {expectNote.NoteNumbering}", 0)
                     {
                         MaxScore = -5
                     };
                     note += CheckItem("번호", -3, expectNote, targetNote, n => n.NoteNumbering);
                     note += CheckItem("위치", -3, expectNote, targetNote, n => n.Position);
                     note += Word("입력", expectNote.Container.Text, targetNote.Container.Text);
                     var paragraph = Paragraph(context, expectNote.Container.Paragraphs, targetNote.Container.Paragraphs);
                     note += paragraph.ParaShapes.HasChild ? paragraph.ParaShapes.ClearScore(SCORE_PARASHAPE).Unwrap() : null;
                     note += paragraph.CharShapes.HasChild ? paragraph.CharShapes.ClearScore(SCORE_CHARSHAPE).Unwrap() : null;
                     if (note.Count == 0)
                     {
                         return new SimilarResultWith<ResultItem>(note, true, 1);
                     }
                     return new SimilarResultWith<ResultItem>(note, false, (5f - note.Count) / 5f);
                 }
                , 0.2f);

            foreach (var pair in unordered.EqualItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            foreach (var pair in unordered.SimilarItems)
            {
                result += pair.result.HasChild ? pair.result : null;
            }
            if (unordered.InsertItems.Count > 0)
            {
                foreach (var note in unordered.InsertItems)
                {
                    var en = new ResultItem($"미주 {note.NoteNumbering}", 0)
                    {
                        Score = -5,
                        Description = "미주를 작성하지 않았습니다.",
                    };
                    en += new ResultItem("입력", note.Container.Text, string.Empty);
                    en += new ResultItem("번호", note.NoteNumbering, string.Empty);
                    en += new ResultItem("위치", note.Position, string.Empty);
                    en += new ResultItem("글자 모양", Component.CharShapeInfo(note.Container, CharFlag.All), string.Empty);
                    result += en;
                }
            }
            if (unordered.DeleteItems.Count > 0)
            {
                foreach (var note in unordered.DeleteItems)
                {
                    var en = new ResultItem($"미주 {note.NoteNumbering}", 0)
                    {
                        Score = -5,
                        Description = "미주를 추가로 작성했습니다.",
                    };
                    en += new ResultItem("입력", string.Empty, note.Container.Text);
                    en += new ResultItem("번호", string.Empty, note.NoteNumbering);
                    en += new ResultItem("위치", string.Empty, note.Position);
                    result += en;
                }
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the page number settings of the first page of each document. When the answer
        /// has none, nothing is checked. When only the submission lacks them, position, shape and
        /// dash are listed at -3 each.
        /// </summary>
        public static ResultItem PageNumber(Context context)
        {
            var result = new ResultItem("쪽 번호", 0);
            PageNumberPosition expect = context.Expect.Document.Pages.First().NumberPosition;
            if (expect == null) return null; // 쪽 번호가 없다면 검사하지 않는다.

            PageNumberPosition target = context.Target.Document.Pages.First().NumberPosition;
            if (target == null)
            {
                result.Description = "쪽 번호를 작성하지 않았습니다.";
                result.AddItem(new ResultItem("위치", expect.Position, string.Empty, SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("모양", expect.NumberShape, string.Empty, SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("줄표 넣기", expect.IsAlwaysHyphen ? "줄표 있음" : "없음", string.Empty, SCORE_ERROR_WORD));
                return result;
            }

            // CheckItem returns null for matching settings, and AddItem ignores null, so only
            // differences are kept.
            result.AddItem(CheckItem("위치", SCORE_ERROR_WORD, expect, target, p => p.Position));
            result.AddItem(CheckItem("모양", SCORE_ERROR_WORD, expect, target, p => p.NumberShape));
            result.AddItem(CheckItem("줄표 넣기", SCORE_ERROR_WORD, expect, target, p => p.IsAlwaysHyphen ? "줄표 있음" : "없음"));
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares only the first "nwno" control on each side under one -3 group with unscored
        /// children, so any number of differences costs -3 once.
        /// </summary>
        public static ResultItem NewNumber(Context context)
        {
            var result = new ResultItem("시작 번호 지정", SCORE_ERROR_WORD);
            var expects = context.Expect.Document.FindControl<NewNumber>("nwno").ToArray();
            if (expects.Length == 0) return null;

            var targets = context.Target.Document.FindControl<NewNumber>("nwno").ToArray();
            if (targets.Length == 0)
            {
                result.Description = "시작 번호를 지정하지 않았습니다.";
                result.AddItem(new ResultItem("번호 종류", expects[0].NumberType, string.Empty));
                result.AddItem(new ResultItem("시작 번호", expects[0].Number.ToString(), string.Empty));
                return result;
            }

            var expect = expects[0];
            var target = targets[0];
            result.AddItem(CheckItem("번호 종류", 0, expect, target, n => n.NumberType));
            result.AddItem(CheckItem("시작 번호", 0, expect, target, n => n.Number.ToString()));
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the first bookmark on each side by name and by the text that follows it, under
        /// one -3 group.
        /// </summary>
        public static ResultItem Anchor(Context context)
        {
            var result = new ResultItem("책갈피", SCORE_ERROR_WORD);
            var expectedAnchors = context.Expect.Document.FindControl<Anchor>("bokm").ToArray();
            if (expectedAnchors.Length == 0) return null;

            var targetAnchors = context.Target.Document.FindControl<Anchor>("bokm").ToArray();
            if (targetAnchors.Length == 0)
            {
                result.Description = "책갈피를 작성하지 않았습니다.";
                result.AddItem(new ResultItem("이름", expectedAnchors[0].Name, string.Empty));
                result.AddItem(new ResultItem("위치", $"'{expectedAnchors[0].PostfixText}' 앞", string.Empty));
                return result;
            }

            var expectedAnchor = expectedAnchors[0];
            var targetAnchor = targetAnchors[0];
            result.AddItem(CheckItem("이름", 0, expectedAnchor, targetAnchor, a => a.Name));
            // The position is described by the text after the bookmark, so a typing difference
            // there also reads as a position difference.
            result.AddItem(CheckItem("위치", 0, expectedAnchor, targetAnchor, a => $"'{a.PostfixText}' 앞"));
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Pairs hyperlinks and compares their text and address. Each paired link is capped at -5;
        /// unmatched answer links cost -5 each, and the extras cost -5 once in total.
        /// </summary>
        public static ResultItem Hyperlink(Context context)
        {
            var result = new ListResultItem("하이퍼링크");
            var expecteds = context.Expect.Document.FindControl<Hyperlink>("%hlk").ToArray();
            if (expecteds.Length == 0) return null;

            var targets = context.Target.Document.FindControl<Hyperlink>("%hlk").ToArray();
            // Links pair as equal when either the text or the address matches ignoring case;
            // otherwise they score by text similarity, with .25f passed to Unordered.
            var unordered = Unordered(targets, expecteds,
                (x, y) =>
                {
                    if (x.Text.Equals(y.Text, StringComparison.OrdinalIgnoreCase))
                    {
                        return new SimilarResult(true, 1);
                    }
                    if (x.Address.Equals(y.Address, StringComparison.OrdinalIgnoreCase))
                    {
                        return new SimilarResult(true, 1);
                    }
                    return new SimilarResult(false, (float)x.Text.SimilarRatio(y.Text));
                }, 
                .25f);

            foreach (var pair in unordered.EqualItems)
            {
                // MaxScore -5 caps a link whose text and address both differ at -5 rather than -6.
                var hyper = new ResultItem(pair.dest.Text, 0) // pair.dest.Text
                {
                    MaxScore = -5
                };
                hyper += CheckItem("이름", SCORE_ERROR_WORD, pair.dest, pair.target, h => h.Text);
                hyper += CheckItem("주소", SCORE_ERROR_WORD, pair.dest, pair.target, h => h.Address);
                result += hyper.HasChild ? hyper : null;
            }
            foreach (var pair in unordered.SimilarItems)
            {
                var hyper = new ResultItem(pair.dest.Text, 0) // pair.dest.Text
                {
                    MaxScore = -5
                };
                hyper += CheckItem("이름", SCORE_ERROR_WORD, pair.dest, pair.target, h => h.Text);
                hyper += CheckItem("주소", SCORE_ERROR_WORD, pair.dest, pair.target, h => h.Address);
                result += hyper.HasChild ? hyper : null;
            }
            // When exactly one answer link and one submission link remain, they are compared as a
            // pair, at most -5, rather than charged -5 as missing plus -5 as extra.
            if(unordered.InsertItems.Count == 1 && unordered.DeleteItems.Count == 1)
            {
                var expect = unordered.InsertItems[0];
                var target = unordered.DeleteItems[0];
                var hyper = new ResultItem(expect.Text, 0) // expect.Text
                {
                    MaxScore = -5
                };
                hyper += CheckItem("이름", SCORE_ERROR_WORD, expect, target, h => h.Text);
                hyper += CheckItem("주소", SCORE_ERROR_WORD, expect, target, h => h.Address);
                result += hyper;
            }
            else
            {
                // inserts -> 감점은 -5로...
                foreach (var expect in unordered.InsertItems)
                {
                    // Each missing answer link costs -5 and shows its address, and extra
                    // submission links are summarised in one -5 finding.
                    var hyper = new ResultItem(expect.Text, -5) // expect.Text
                    {
                        Description = "하이퍼링크를 작성하지 않았습니다."
                    };
                    hyper += new ResultItem("주소", expect.Address, string.Empty);
                    result += hyper;
                }
                if (unordered.DeleteItems.Count > 0)
                {
                    result += new ResultItem("하이퍼링크 제거", string.Empty, $"{unordered.DeleteItems.Count} 개의 잘못된 하이퍼링크.", -5);
                }

            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the first click field on each side by prompt text and by the text before it,
        /// under one -5 group with unscored children.
        /// </summary>
        public static ResultItem Clickset(Context context)
        {
            var result = new ResultItem("누름틀", -5);
            var expecteds = context.Expect.Document.FindControl<Clickset>("%clk").ToArray();
            if (expecteds.Length == 0) return null;

            var targets = context.Target.Document.FindControl<Clickset>("%clk").ToArray();
            if(targets.Length == 0)
            {
                result.Description = "누름틀을 작성하지 않았습니다.";
                result.AddItem(new ResultItem("안내문", expecteds[0].Format, string.Empty));
                result.AddItem(new ResultItem("위치", $"'{expecteds[0].LeftText}' 뒤", string.Empty));
                return result;
            }

            var expected = expecteds[0];
            var target = targets[0];
            result.AddItem(CheckItem("안내문", 0, expected, target, c => c.Format));
            result.AddItem(CheckItem("위치", 0, expected, target, c => $"'{c.LeftText}' 뒤"));
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the first page's header. Nothing is checked if the answer has none, and a
        /// missing header costs -5 while listing its text, character shape and alignment. Otherwise
        /// typing and formatting findings accumulate under a node capped at -5.
        /// </summary>
        public static ResultItem Header(Context context)
        {
            var result = new ResultItem("머리말", 0){ MaxScore = -5 };

            Header expect = context.Expect.Document.Pages.First().Header;
            if (expect == null) return null; // 문서에 머리말이 없다면 옵션을 검사할 필요가 없음

            Header target = context.Target.Document.Pages.First().Header;
            if (target == null)
            {
                // With MaxScore -5, storing -5 passes through the cap unchanged, and the detail
                // children added below are unscored.
                result.Score = -5;
                result.Description = "머리말을 작성하지 않았습니다.";
                result.AddItem(new ResultItem("입력", expect.Container.Text, string.Empty));
                result.AddItem(new ResultItem("글자 모양", Component.CharShapeInfo(expect.Container, CharFlag.All), string.Empty));
                result.AddItem(new ResultItem("정렬", Component.ParaShapeInfo(expect.Container, ParaFlag.Align), string.Empty));
                return result;
            }

            // Typing errors and the collapsed paragraph and character groups together are still
            // capped at -5; two wrong words (-6) already reach the cap.
            result += Word("입력", expect.Container.Text, target.Container.Text);
            var paragraph = Paragraph(context, expect.Container.Paragraphs, target.Container.Paragraphs);
            result += paragraph.ParaShapes.HasChild ? paragraph.ParaShapes.ClearScore(SCORE_PARASHAPE).Unwrap() : null;
            result += paragraph.CharShapes.HasChild ? paragraph.CharShapes.ClearScore(SCORE_CHARSHAPE).Unwrap() : null;
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the first page's footer exactly as Header compares the header, including the -5
        /// cap.
        /// </summary>
        public static ResultItem Footer(Context context)
        {
            var result = new ResultItem("꼬리말", 0) { MaxScore = -5 };

            Footer expect = context.Expect.Document.Pages.First().Footer;
            if (expect == null) return null; // 문서에 꼬리말이 없다면 옵션을 검사할 필요가 없음

            Footer target = context.Target.Document.Pages.First().Footer;
            if (target == null)
            {
                result.Score = -5;
                result.Description = "꼬리말을 작성하지 않았습니다.";
                result.AddItem(new ResultItem("입력", expect.Container.Text, string.Empty));
                result.AddItem(new ResultItem("글자 모양", Component.CharShapeInfo(expect.Container, CharFlag.All), string.Empty));
                result.AddItem(new ResultItem("정렬", Component.ParaShapeInfo(expect.Container, ParaFlag.Align), string.Empty));
                return result;
            }

            result += Word("입력", expect.Container.Text, target.Container.Text);
            var paragraph = Paragraph(context, expect.Container.Paragraphs, target.Container.Paragraphs);
            result += paragraph.ParaShapes.HasChild ? paragraph.ParaShapes.ClearScore(SCORE_PARASHAPE).Unwrap() : null;
            result += paragraph.CharShapes.HasChild ? paragraph.CharShapes.ClearScore(SCORE_CHARSHAPE).Unwrap() : null;
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the first page's paper size, orientation, binding and seven margins under one
        /// -5 group with unscored children, so any number of differences costs -5 once.
        /// </summary>
        public static ResultItem PageDef(Context context)
        {
            SectionDefine.PageDef expect = context.Expect.Document.Pages[0].PageDefine;
            SectionDefine.PageDef target = context.Target.Document.Pages[0].PageDefine;

            var pagedef = new ResultItem("편집 용지", -5);
            pagedef.AddItem(CheckItem("용지 크기", 0, expect, target, pageDef => pageDef.Size, null));
            pagedef.AddItem(CheckItem("용지 방향", 0, expect, target, pageDef => pageDef.Direction));
            pagedef.AddItem(CheckItem("제본 방향", 0, expect, target, pageDef => pageDef.Binding));
            CheckList(pagedef, 0, new string[] { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백", "머리말 여백", "꼬리말 여백", "제본 여백" },
                    new string[] { expect.LeftMargin, expect.RightMargin, expect.TopMargin, expect.BottomMargin, expect.HeadMargin, expect.FootMargin, expect.BindingMargin },
                    new string[] { target.LeftMargin, target.RightMargin, target.TopMargin, target.BottomMargin, target.HeadMargin, target.FootMargin, target.BindingMargin },
                    (src, target) => src == target);
            return pagedef.HasChild ? pagedef : null;
        }

        /// <summary>
        /// Compares the page counts as formatted strings and charges -5 for any difference.
        /// </summary>
        public static ResultItem PageCount(Context context)
        {
            string E = $"{context.Expect.Document.Pages.Count} 쪽", T = $"{context.Target.Document.Pages.Count} 쪽";
            if (E == T) return null;
            return new ResultItem("쪽 수", E, T, -5);
        }

        /// <summary>
        /// Compares the first page's border and background settings in three groups, each charged
        /// once: borders, fill, and position with margins. Each group is built by an immediately
        /// invoked lambda that returns null when empty, and AddItem ignores null.
        /// </summary>
        public static ResultItem PageBorderFill(Context context)
        {
            SectionDefine.PageBorderFill expectItem = context.Expect.Document.Pages[0].PageBorderFill;
            SectionDefine.PageBorderFill targetItem = context.Target.Document.Pages[0].PageBorderFill;
            var result = new ResultItem("쪽 테두리/배경", 0);

            // 쪽 테두리
            var 쪽테두리 = new Func<ResultItem>(() => {
                // The four border lines are compared with == on BorderFill.BorderLine values.
                var item = new ResultItem("쪽 테두리", SCORE_PARASHAPE);
                item.CheckList(
                    0,
                    new string[] { "왼쪽 테두리", "오른쪽 테두리", "위쪽 테두리", "아래쪽 테두리" },
                    new BorderFill.BorderLine[] { expectItem.BorderFill.BorderLeft, expectItem.BorderFill.BorderRight, expectItem.BorderFill.BorderTop, expectItem.BorderFill.BorderBottom },
                    new BorderFill.BorderLine[] { targetItem.BorderFill.BorderLeft, targetItem.BorderFill.BorderRight, targetItem.BorderFill.BorderTop, targetItem.BorderFill.BorderBottom },
                    (src, target) => src == target);
                return item.HasChild ? item : null;
            })();
            result.AddItem(쪽테두리);

            // 배경(채우기/채우는 영역)
            var 배경 = new Func<ResultItem>(() => {
                // When the fill types differ, only the types are reported. When they match, the
                // fill values themselves are compared.
                var item = new ResultItem("배경", SCORE_ERROR_WORD);
                // 채우기
                if (expectItem.BorderFill.FillType != targetItem.BorderFill.FillType)
                {
                    item.AddItem(CheckItem(
                        "채우기",
                        0,
                        expectItem,
                        targetItem,
                        f => f.BorderFill.FillType
                    ));
                }
                else
                {
                    item.AddItem(CheckItem(
                        "채우기",
                        0,
                        expectItem,
                        targetItem,
                        f => f.BorderFill.Fill
                    ));
                }
                // 채울 영역
                item.AddItem(CheckItem(
                    "채울 영역",
                    0,
                    expectItem,
                    targetItem,
                    f => f.FillArea
                ));
                return item.HasChild ? item : null;
            })();
            result.AddItem(배경);

            // 위치 및 여백
            var 위치및여백 = new Func<ResultItem>(() => {
                // The base position, header and footer inclusion, and the four spaces share one -3
                // group.
                var item = new ResultItem("위치 및 여백", SCORE_ERROR_WORD);
                // 쪽 위치
                item.AddItem(CheckItem(
                    "쪽 위치",
                    0,
                    expectItem,
                    targetItem,
                    p => p.BasePosition
                ));
                // 머리말 포함
                item.AddItem(CheckItem(
                    "머리말 포함",
                    0,
                    expectItem,
                    targetItem,
                    p => p.IsHeadIncluded ? "머리말 포함" : "포함하지 않음"
                ));
                // 꼬리말 포함
                item.AddItem(CheckItem(
                    "꼬리말 포함",
                    0,
                    expectItem,
                    targetItem,
                    p => p.IsFootIncluded ? "꼬리말 포함" : "포함하지 않음"
                ));
                // 여백
                item.CheckList(
                    0,
                    new string[] { "왼쪽 여백", "오른쪽 여백", "위쪽 여백", "아래쪽 여백" },
                    new string[] { expectItem.LeftSpace, expectItem.RightSpace, expectItem.TopSpace, expectItem.BottomSpace },
                    new string[] { targetItem.LeftSpace, targetItem.RightSpace, targetItem.TopSpace, targetItem.BottomSpace },
                    (src, target) => src == target);
                return item.HasChild ? item : null;
            })();
            result.AddItem(위치및여백);

            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the column definitions found on the first page. When their number differs, only
        /// the counts are reported. With one definition, findings go straight under the result;
        /// with several, each definition gets its own numbered node.
        /// </summary>
        public static ResultItem ColumnDef(Context context)
        {
            ColumnDefine[] expects = context.Expect.Document.Pages[0].FindControl("cold").Cast<ColumnDefine>().ToArray();
            ColumnDefine[] targets = context.Target.Document.Pages[0].FindControl("cold").Cast<ColumnDefine>().ToArray();

            var result = new ResultItem("단 설정", 0);

            // Definitions are compared by index, so they can only be paired when both sides have
            // the same number.
            if (expects.Length != targets.Length)
            {
                result += new ResultItem("단 설정 개수", expects.Length.ToString(), targets.Length.ToString(), -5);
                return result;
            }

            bool isOneDefine = expects.Length == 1;
            for (int i = 0; i < expects.Length; ++i)
            {
                // 다단 설정이 여러개일 경우
                var node = isOneDefine ? result : new ResultItem($"{i + 1}번째 다단 설정", 0);

                var expect = expects[i];
                var target = targets[i];

                // 단 개수
                node += CheckItem("단 개수", -5, expect, target, c => $"{c.ColumnCount} 개");

                // 단 종류
                node += CheckItem("단 종류", -5, expect, target, c => c.ColumnType);

                // 단 구분선
                node += CheckItem("단 구분선", -5, expect, target, t => t.LineShape == "없음" ? "없음" : $"{t.LineShape}, {t.LineWidth}, {t.LineColor}");

                // 단 개수가 여러 개일 경우 추가검사
                if (expect.ColumnCount > 1 && expect.ColumnCount == target.ColumnCount)
                {
                    if (expect.IsColumnWidthEqual != target.IsColumnWidthEqual)
                    {
                        // 단 너비 동일하게 여부
                        node += new ResultItem("단 너비 동일하게", expect.IsColumnWidthEqual ? "예" : "아니오", target.IsColumnWidthEqual ? "예" : "아니오", -5);
                    }
                    else if (expect.IsColumnWidthEqual)
                    {
                        // 모든 단의 너비가 동일할 경우
                        // 공통값 확인
                        node += CheckItem("단 간격", -5, expect, target, t => t.CommonColumnSpace);
                    }
                    else
                    {
                        // 단의 개수가 2개 이하일 경우 한 줄에 표시
                        bool simpleViewFlag = expect.ColumnCount <= 2;

                        // 단 간격 검사
                        ResultItem column = simpleViewFlag ? node : new ResultItem("단 간격", -5);
                        // There is one gap fewer than there are columns. With 2 columns, the
                        // single gap is reported directly at -5. With 3 or more, each gap is an
                        // unscored child of a -5 gap group. CheckItem calls the getter at once, so
                        // the lambda reads the current colIdx.
                        for (int colIdx = 0; colIdx < expect.ColumnCount - 1; ++colIdx)
                        {
                            column += CheckItem(
                                    $"{(simpleViewFlag ? "단 간격" : $"{colIdx + 1}번째 단 간격")}",
                                    simpleViewFlag ? -5 : 0,
                                    expect,
                                    target,
                                    t => t.ColumnSpace[colIdx]
                            );
                        }
                        // In the simple case the gaps were already added to node, so only the
                        // grouped form needs attaching.
                        if (!simpleViewFlag) node += column.HasChild ? column : null;

                        // 단 너비 검사
                        var wid = new ResultItem("단 너비", -5);
                        // Each column width is an unscored child of one -5 width group.
                        for (int colIdx = 0; colIdx < expect.ColumnCount; ++colIdx)
                        {
                            wid += CheckItem(
                                    $"{colIdx + 1}번째 단 너비",
                                    0,
                                    expect,
                                    target,
                                    t => t.ColumnWidth[colIdx]
                            );
                        }
                        node += wid.HasChild ? wid : null;
                    }
                }

                // 다단 설정이 여러개일 경우
                if (!isOneDefine) result += node.HasChild ? node : null;
            }

            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Returns the first table found under "tbl ", or null, so only one table per document is
        /// graded.
        /// </summary>
        private static TableComponent FindTableComponent(Document doc)
        {
            foreach (Control control in doc.FindControl("tbl "))
            {
                if (control is TableComponent comp) return comp;
            }
            return null;
        }

        /// <summary>
        /// Grades the first table. The layout is taken to be a title row first, data rows in
        /// between, and a total or average row last. A missing table lists every cell outside the
        /// last row plus the caption. A table of another size gets one large deduction instead of
        /// cell checks, since the cell indexes would not line up.
        /// </summary>
        public static ResultItem Table(Context context)
        {
            var expect = FindTableComponent(context.Expect.Document);
            if (expect == null) return null;
            var target = FindTableComponent(context.Target.Document);
            if (target == null)
            {
                var missing = new ResultItem("표", 0);
                missing.Description = "표를 작성하지 않았습니다.";
                // With a null target, every cell outside the last row whose text differs from the
                // missing side is charged -3; a 5-row, 4-column table can give up to 16 findings.
                missing += CheckCell(expect, null);
                if (expect.HasCaption)
                {
                    missing.AddItem(new ResultItem("캡션", expect.Caption.Text, string.Empty, Component.Words(expect.Caption.Text).Length * SCORE_ERROR_WORD));
                }
                return missing;
            }

            var result = new TableResultItem("표");
            CheckPropertyAndPosition(result, expect, target); // 속성 (개체 속성) / (위치 설정)

            // 크기 높이
            result += CheckWidhtAndHeight(expect, target);

            // 셀 안 여백
            result += CheckInnerMargin(expect, target);

            if (expect.RowCount != target.RowCount || expect.ColumnCount != target.ColumnCount)
            {
                // For 4 columns the deduction is -11 + 4 * -11 + -16 + -12 = -83.
                int areaSize = -11 + expect.ColumnCount * -11 + -16 + -12;
                result += new ResultItem("표 미완성", $"{expect.RowCount}x{expect.ColumnCount}", $"{target.RowCount}x{target.ColumnCount}", areaSize);
            }
            else
            {
                // Paragraph findings from all cells collect here and are charged -3 once for the
                // whole table.
                var alignResult = new ResultItem("문단", SCORE_PARASHAPE);

                // 모든 셀 높이
                result += CheckHeight(expect, target);

                // The title row is checked with checkWord true, so its typed text is compared per
                // cell.
                result += CheckCell("제목 행", 0, expect, target, alignResult, checkWord: true, context);

                // 데이터 열을 순회하며 결과 탐색
                for (int c = 0; c < expect.ColumnCount; ++c)
                {
                    // Each column is checked over the data rows only: from row index 1 up to
                    // RowCount - 2 inclusive.
                    result += CheckRow($"데이터 {c + 1}열", c, 1, expect.RowCount - 2, expect, target, alignResult, context);
                }

                // The total row's typed text is not compared (checkWord false); its fill,
                // character shapes and formulas still are.
                result += CheckCell($"합계(평균) 행", expect.RowCount - 1, expect, target, alignResult, checkWord: false, context);

                result += CheckBorderLineType(expect, target);
                result += alignResult.HasChild ? alignResult : null;
            }

            // 캡션
            result += CheckCaption(expect, target, context);
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Converts zero-based indexes to one-based labels, so (0, 2) becomes "1행 3열".
        /// </summary>
        internal static string GetCellPos(int row, int col)
        {
            return $"{row + 1}행 {col + 1}열";
        }

        // 입력문
        internal static ResultItem CheckCell(TableComponent expect, TableComponent target)
        {
            // Lists the typed text of every cell outside the last row that differs, each at -3 and
            // marked IsInput. A null target makes every expected cell compare against no text.
            var result = new ResultItem("입력", 0);
            for (int row = 0; row < expect.RowCount - 1; ++row)
            {
                for (int col = 0; col < expect.ColumnCount; ++col)
                {
                    ListHeader expectCell = expect.GetCell(row, col);
                    ListHeader targetCell = target?.GetCell(row, col);
                    if (expectCell.Text != targetCell?.Text)
                    {
                        result.AddItem(new ResultItem(
                            GetCellPos(row, col),
                            expectCell.Text,
                            targetCell?.Text ?? string.Empty,
                            SCORE_ERROR_WORD
                        )
                        {
                            IsInput = true
                        });
                    }
                }
            }
            return result.HasChild ? result : null;
        }

        // 속성 (개체 속성) + 위치 설정
        internal static void CheckPropertyAndPosition(ResultItem parent, TableComponent expect, TableComponent target)
        {
            // Follows the same rules as Component.CheckPosition with a fixed -5. The difference is
            // that inline tables are compared by the alignment of the paragraph holding them
            // rather than by neighbouring text.
            if (expect.IsLikeCharacter != target.IsLikeCharacter)
            {
                parent.AddItem(new ResultItem("일반 글자처럼 취급",
                    expect.IsLikeCharacter ? "예" : "아니오",
                    target.IsLikeCharacter ? "예" : "아니오",
                    -5
                ));
            }
            else if (expect.IsLikeCharacter)
            {
                parent.AddItem(CheckItem("표 정렬", -5, expect, target, t => t.Paragraph.ParaShape.HorizontalAlign));
            }
            else
            {
                // Both candidates start unscored so that one or two differences still cost -5
                // once.
                ResultItem textFloat = null, pos = null;
                if (expect.TextFloat != target.TextFloat)
                {
                    textFloat = new ResultItem("본문과의 배치", expect.TextFloat, target.TextFloat);
                }
                string expectText = Component.Position(expect);
                string targetText = Component.Position(target);
                if (expectText != targetText)
                {
                    pos = new ResultItem("위치", expectText, targetText);
                }
                if (textFloat != null && pos != null)
                {
                    var result = new ResultItem("위치", -5);
                    result.AddItem(textFloat);
                    result.AddItem(pos);
                    parent.AddItem(result);
                }
                else if (textFloat != null)
                {
                    textFloat.Score = -5;
                    parent.AddItem(textFloat);
                }
                else if (pos != null)
                {
                    pos.Score = -5;
                    parent.AddItem(pos);
                }
            }
        }

        // 크기 및 높이
        internal static ResultItem CheckWidhtAndHeight(TableComponent expect, TableComponent target)
        {
            // Checks the submission against fixed ranges rather than against the answer table.
            // Sizes are rounded to two decimals in mm first, so 80.004mm passes as 80 while
            // 80.01mm is reported.
            var result = new ResultItem("크기 및 높이", -5);
            double tw = Math.Round(Constants.ChangeUnit(target.Width, Constants.UnitType.mm), 2);
            // (허용치 : 78mm~80mm)
            if (tw < 78 || tw > 80)
            {
                result.AddItem(new ResultItem("크기", "78mm ~ 80mm",
                    Constants.PointTomm(target.Width, 2), -5));
            }
            double th = Math.Round(Constants.ChangeUnit(target.Height, Constants.UnitType.mm), 2);
            // (허용치 : 33mm~34mm)
            if (th < 33 || th > 34)
            {
                result.AddItem(new ResultItem("높이", "33mm ~ 34mm",
                    Constants.PointTomm(target.Height, 2), -5));
            }
            return result.HasChild ? result : null;
        }

        // 셀 안 여백
        internal static ResultItem CheckInnerMargin(TableComponent expect, TableComponent target)
        {
            // The four inner margins differ or match as strings. The differences are unscored
            // children of one -3 group.
            var result = new ResultItem("모든 셀 안 여백", SCORE_ERROR_WORD);

            string[] expectValues = { expect.InnerLeftMargin, expect.InnerTopMargin, expect.InnerRightMargin, expect.InnerBottomMargin };
            string[] targetValues = { target.InnerLeftMargin, target.InnerTopMargin, target.InnerRightMargin, target.InnerBottomMargin };
            string[] names = { "왼쪽 여백", "위쪽 여백", "오른쪽 여백", "아래쪽 여백" };
            for (int i = 0; i < names.Length; ++i)
            {
                if (expectValues[i] != targetValues[i]) result.AddItem(new ResultItem(names[i], expectValues[i], targetValues[i]));
            }

            return result.HasChild ? result : null;
        }

        // 블록 계산식
        internal static ResultItem CheckCell(string name, ListHeader expect, ListHeader target)
        {
            // Compares the block formula of one cell pair, taking only the first formula on each
            // side. Cells with no formula on either side give null. A formula on only one side is
            // described in full, and otherwise function and result text are compared.
            var result = new ResultItem(name, 0);
            var expectFormulas = expect.FindControl<Formula>("%fmu").ToArray();
            var targetFormulas = target.FindControl<Formula>("%fmu").ToArray();
            if(expectFormulas.Length == 0 && targetFormulas.Length == 0)
            {
                return null;
            }
            else if(expectFormulas.Length != 0 && targetFormulas.Length == 0)
            {
                var expectFormula = expectFormulas[0];
                result.Description = "셀에 블록 계산식을 작성하지 않았습니다.";
                result.AddItem(new ResultItem("함수", expectFormula.Function, string.Empty));
                result.AddItem(new ResultItem("결과값", expectFormula.Text, string.Empty));
                return result;
            }
            else if(expectFormulas.Length == 0 && targetFormulas.Length != 0)
            {
                var targetFormula = targetFormulas[0];
                result.Description = "정답과 달리 블록 계산식을 작성했습니다.";
                result.AddItem(new ResultItem("함수", string.Empty, targetFormula.Function));
                result.AddItem(new ResultItem("결과값", string.Empty, targetFormula.Text));
                return result;
            }

            CheckList(result, 0, 
                new string[] { "함수", "결과값"},
                new string[] { expectFormulas[0].Function, expectFormulas[0].Text},
                new string[] { targetFormulas[0].Function, targetFormulas[0].Text},
                (x, y) => x.Equals(y)
                );
            return result.HasChild ? result : null;
        }

        // 모든 셀 높이
        internal static ResultItem CheckHeight(TableComponent expect, TableComponent target)
        {
            // Looks only at the submission table: it groups every cell by its height rounded to
            // two decimals in mm. More than one distinct height lists each height with its cells,
            // for a single -3. For example, all cells at 8mm except "3행1열" at 9mm gives two
            // groups.
            var result = new ResultItem("모든 셀의 높이", SCORE_ERROR_WORD);
            var dict = new Dictionary<string, List<string>>();
            for (int row = 0; row < expect.RowCount; ++row)
            {
                for (int col = 0; col < expect.ColumnCount; ++col)
                {
                    string pos = $"{row + 1}행{col + 1}열";
                    ListHeader cell = target.GetCell(row, col);
                    // Rounding before grouping means heights that differ below the second decimal
                    // count as equal.
                    string key = Math.Round(Constants.ChangeUnit(cell.CellHeight, Constants.UnitType.mm), 2).ToString() + "mm";
                    if(!dict.ContainsKey(key))
                    {
                        dict.Add(key, new List<string>());
                    }
                    dict[key].Add(pos);
                }
            }
            if(dict.Count > 1)
            {
                result.Description = "모든 셀 높이가 일치하지 않습니다.";

                foreach(var item in dict)
                {
                    result.AddItem(new ResultItem(item.Key, "", string.Join(", ", item.Value)));
                }
                return result;
            }
            return null;
        }

        // 행 단위 셀 검사 (입력, 배경, 글자 모양, 블록식)
        private static ResultItem CheckCell(string name, int row, TableComponent expect, TableComponent target, ResultItem alignResult, bool checkWord, Context context)
        {
            // Checks every cell of one row for typed text (when checkWord is set), fill, character
            // shapes and formulas. Fill, character shapes and formulas each form one scored group,
            // and each wrong text costs -3. Paragraph findings go to the caller's shared
            // alignResult, renamed with row and column so they stay distinguishable.
            var input = new ResultItem("입력", 0);
            var fill = new ResultItem("배경", SCORE_ERROR_WORD);
            var charShapes = new ResultItem("글자 모양", SCORE_CHARSHAPE);
            var formulas = new ResultItem("블록식", -5);
            var result = new ResultItem(name, 0);
            for (int col = 0; col < expect.ColumnCount; ++col)
            {
                string colName = $"{col + 1}열";
                ListHeader expectCell = expect.GetCell(row, col);
                ListHeader targetCell = target.GetCell(row, col);
                // The fill finding's score is cleared, so any number of differing fills in the row
                // costs the fill group's -3 once.
                fill += CheckItem(colName, 0, expectCell, targetCell, c => c.CellBorderFill.Fill)?.ClearScore();
                if (checkWord && expectCell.Text != targetCell.Text)
                {
                    input += new ResultItem(colName, expectCell.Text, targetCell.Text, SCORE_ERROR_WORD) { IsInput = true };
                }
                // Cell paragraphs go through Paragraph as well, so a table cell can also record a
                // user-style pairing.
                var paragraph = Paragraph(context, expectCell.Paragraphs, targetCell.Paragraphs);
                alignResult += paragraph.ParaShapes.HasChild ? paragraph.ParaShapes.Rename(name + " " + colName).ClearScore().Unwrap() : null;
                charShapes += paragraph.CharShapes.HasChild ? paragraph.CharShapes.Rename(colName).ClearScore().Unwrap() : null;
                formulas += CheckCell(colName, expectCell, targetCell)?.ClearScore();
            }
            result += input.HasChild ? input : null;
            result += fill.HasChild ? fill : null;
            result += charShapes.HasChild ? charShapes : null;
            result += formulas.HasChild ? formulas : null;
            return result.HasChild ? result : null;
        }

        // 열 단위 셀 검사 (입력, 배경, 글자 모양)
        private static ResultItem CheckRow(string name, int col, int rowStart, int rowEnd, TableComponent expect, TableComponent target, ResultItem alignResult, Context context)
        {
            // Checks one column across the rows from rowStart to rowEnd, both ends included, for
            // typed text, fill and character shapes. With 6 rows and the range 1 to 4, rows "2행"
            // to "5행" are checked.
            var result = new ResultItem(name, 0);
            var input = new ResultItem("입력", 0);
            var fill = new ResultItem("배경", SCORE_ERROR_WORD);
            var charShapes = new ResultItem("글자 모양", SCORE_CHARSHAPE);
            for (int row = rowStart; row <= rowEnd; ++row)
            {
                string rowName = $"{row + 1}행";
                ListHeader expectCell = expect.GetCell(row, col);
                ListHeader targetCell = target.GetCell(row, col);
                if (expectCell.Text != targetCell.Text)
                {
                    input += new ResultItem(rowName, expectCell.Text, targetCell.Text, SCORE_ERROR_WORD) { IsInput = true };
                }
                var paragraph = Paragraph(context, expectCell.Paragraphs, targetCell.Paragraphs);
                alignResult += paragraph.ParaShapes.HasChild ? paragraph.ParaShapes.Rename(name + " " + rowName).ClearScore().Unwrap() : null;
                charShapes += paragraph.CharShapes.HasChild ? paragraph.CharShapes.Rename(rowName).ClearScore().Unwrap() : null;
                // CheckItem is called with score 0, so no ClearScore is needed before adding to
                // the -3 fill group.
                fill += CheckItem(rowName, 0, expectCell, targetCell, c => c.CellBorderFill.Fill);
            }
            result += input.HasChild ? input : null;
            result += fill.HasChild ? fill : null;
            result += charShapes.HasChild ? charShapes : null;
            return result.HasChild ? result : null;
        }

        // 테두리 선 종류
        internal static ResultItem CheckBorderLineType(TableComponent expect, TableComponent target)
        {
            // Combines the outer, inner and title/total border checks. Each is its own -3 group,
            // so the table can lose up to -9 for borders.
            var result = new ResultItem("테두리", 0);
            result += CheckOuterLineType(expect, target);
            result += CheckInnerLineType(expect, target);
            result += CheckDataSummaryLineType(expect, target);
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Lists the border sides selected by the bits: 0x01 left, 0x02 top, 0x04 right, 0x08
        /// bottom, 0x10 diagonal. For example, 0x05 gives the left and right entries only.
        /// </summary>
        internal static string CellBorderFillString(BorderFill cell, byte flags)
        {
            var result = new StringBuilder();
            if ((flags & 0x01) == 0x01) result.Append($"왼쪽: {cell.BorderLeft},");
            if ((flags & 0x02) == 0x02) result.Append($"위쪽: {cell.BorderTop},");
            if ((flags & 0x04) == 0x04) result.Append($"오른쪽: {cell.BorderRight},");
            if ((flags & 0x08) == 0x08) result.Append($"아래쪽: {cell.BorderBottom},");
            if ((flags & 0x10) == 0x10) result.Append($"대각선: {cell.BorderDiagonal},");
            return result.ToString();
        }

        // 왼쪽/오른쪽
        private static ResultItem CheckOuterLineType(TableComponent expect, TableComponent target)
        {
            // Compares the outer frame only: the left side of the first column and the right side
            // of the last column in every row, then the top of the first row and the bottom of the
            // last row in every column.
            var result = new ResultItem("왼쪽/오른쪽 테두리", SCORE_ERROR_WORD);
            var lastCol = expect.ColumnCount - 1;
            for (int row = 0; row < expect.RowCount; ++row)
            {
                result += CheckItem(
                        $"{row + 1}행 왼쪽",
                        0,
                        expect.GetCell(row, 0),
                        target.GetCell(row, 0),
                        c => c.CellBorderFill.BorderLeft.ToString()
                    );
                result += CheckItem(
                        $"{row + 1}행 오른쪽",
                        0,
                        expect.GetCell(row, lastCol),
                        target.GetCell(row, lastCol),
                        c => c.CellBorderFill.BorderRight.ToString()
                    );
            }

            var lastRow = expect.RowCount - 1;
            for (int col = 0; col < expect.ColumnCount; ++col)
            {
                result += CheckItem(
                        $"{col + 1}열 위쪽",
                        0,
                        expect.GetCell(0, col),
                        target.GetCell(0, col),
                        c => c.CellBorderFill.BorderTop.ToString()
                    );
                result += CheckItem(
                        $"{col + 1}열 아래쪽",
                        0,
                        expect.GetCell(lastRow, col),
                        target.GetCell(lastRow, col),
                        c => c.CellBorderFill.BorderBottom.ToString()
                    );
            }
            return result.HasChild ? result : null;
        }

        // 안쪽(제목, 합계/평균 제외)
        private static ResultItem CheckInnerLineType(TableComponent expect, TableComponent target)
        {
            // For each cell, compares only the interior sides that are not outer edges and not
            // title or total boundaries. Top is skipped for the first two rows and the last row,
            // and bottom for the first row and the last two rows. For example, in a 5-row,
            // 3-column table, cell (2,1) compares all five sides, while cell (1,0) uses 0x1F &
            // ~0x02 & ~0x01 = 0x1C, which is right, bottom and diagonal.
            var result = new ResultItem("안쪽 테두리", SCORE_ERROR_WORD);
            for (int row = 0; row < expect.RowCount; ++row)
            {
                bool skipTop = row == 0 || row == 1 || row == expect.RowCount - 1;
                bool skipBottom = row == 0 || row == expect.RowCount - 2 || row == expect.RowCount - 1;
                for (int col = 0; col < expect.ColumnCount; ++col)
                {
                    byte flags = 0x1F;
                    if (skipTop) flags = (byte)(flags & ~0x02);
                    if (col == 0) flags = (byte)(flags & ~0x01);
                    if (col == expect.ColumnCount - 1) flags = (byte)(flags & ~0x04);
                    if (skipBottom) flags = (byte)(flags & ~0x08);
                    // Each cell's selected sides are compared as one string, so several differing
                    // sides of a cell form a single unscored finding.
                    result += CheckItem(
                            GetCellPos(row, col),
                            0,
                            expect.GetCell(row, col),
                            target.GetCell(row, col),
                            c => CellBorderFillString(c.CellBorderFill, flags),
                            (x, y) => x.Equals(y)
                        );
                }
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Compares the two boundaries the inner check skips: the bottom of every title-row cell
        /// and the top of every total-row cell, under one -3 group.
        /// </summary>
        private static ResultItem CheckDataSummaryLineType(TableComponent expect, TableComponent target)
        {
            var result = new ResultItem("제목/합계(평균) 행 테두리", SCORE_ERROR_WORD);
            // 제목 행
            for (int col = 0; col < expect.ColumnCount; ++col)
            {
                result += CheckItem(
                        $"제목행 {col + 1}열 아래쪽",
                        0,
                        expect.GetCell(0, col),
                        target.GetCell(0, col),
                        c => c.CellBorderFill.BorderBottom.ToString()
                    );
            }
            // 합계 행
            for (int col = 0; col < expect.ColumnCount; ++col)
            {
                result += CheckItem(
                        $"합계(평균)행 {col + 1}열 위쪽",
                        0,
                        expect.GetCell(expect.RowCount - 1, col),
                        target.GetCell(expect.RowCount - 1, col),
                        c => c.CellBorderFill.BorderTop.ToString()
                    );
            }
            return result.HasChild ? result : null;
        }

        // 캡션
        private static ResultItem CheckCaption(TableComponent expect, TableComponent target, Context context)
        {
            // Handles three cases. When both tables have captions, text, direction, alignment and
            // the first paragraph's character shapes are compared. A missing caption costs -3 per
            // word plus -5 for direction. An extra caption costs -3 per word.
            var result = new ResultItem("캡션", 0);
            if (expect.HasCaption && target.HasCaption)
            {
                result += Word("입력", expect.Caption.Text, target.Caption.Text);
                result += CheckItem("위치", -5, expect, target, c => c.Caption.CaptionDirection);
                result += CheckItem("정렬", SCORE_PARASHAPE, expect, target, c => c.Caption.ParagraphCount == 0 ? string.Empty : c.Caption.Paragraphs[0].ParaShape.HorizontalAlign);
                ResultItem charCaption = new ResultItem("글자 모양", SCORE_CHARSHAPE);
                // Only the first paragraph of each caption is compared.
                CharShapesInParagraph(charCaption, context, expect.Caption.Paragraphs[0], target.Caption.Paragraphs[0]);
                result += charCaption.HasChild ? charCaption : null;
            }
            else if (expect.HasCaption)
            {
                result.Description = "캡션을 작성하지 않았습니다.";
                result.AddItem(new ResultItem("입력", expect.Caption.Text, string.Empty, Component.Words(expect.Caption.Text).Length * SCORE_ERROR_WORD));
                result.AddItem(new ResultItem("위치", expect.Caption.CaptionDirection, string.Empty, -5));
            }
            else if (target.HasCaption)
            {
                result.Description = "지시사항에 없는 캡션을 작성했습니다.";
                result.AddItem(new ResultItem("입력", string.Empty, target.Caption.Text, Component.Words(target.Caption.Text).Length * SCORE_ERROR_WORD)); 
            }
            return result.HasChild ? result : null;
        }

        /// <summary>
        /// Selects which character properties CharShape, CharShapesInParagraph and CharShapeInfo
        /// include. Callers in this class pass either All or the default, which is also All.
        /// </summary>
        [Flags]
        public enum CharFlag
        {
            None = 0,
            Face = 1,
            Size = 2,
            Width = 3,
            Spacing = 4,
            Bold = 5,
            Italic = 6,
            Underline = 7,
            Stroke = 8,
            ForeColor = 9,
            BackColor = 10,
            Subscript = 11,
            Shadow = 12,
            All = 15,
        }

        /// <summary>
        /// Selects which paragraph properties ParaShape and ParaShapeInfo include. Item passes Head
        /// when user styles are involved, and the header and footer summaries pass Align.
        /// </summary>
        [Flags]
        public enum ParaFlag
        {
            None = 0,
            Head = 1,
            Align = 2,
            IndentOutdent = 3,
            LineSpacing = 4,
            Margin = 5,
            All = 7,
        }
    }
}
