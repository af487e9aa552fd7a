// Stand-in: the common part of the outside grading host's result model, shared by its two contracts
// (MelvoVik.CM2 and the older MelvoVik.CheckModel): a findings list that grades one category and
// round-trips through JSON (CheckListBase), the result node that totals scores (ResultNodeBase),
// the parameter set (ParameterBase) and a word diff (WordDiff). Each contract derives its own
// named types from these; written from the plug-ins' calls.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace MelvoVik.CheckCore
{
    /// <summary>One finding: what the answer has (Expect), what the submission has (Value), why.</summary>
    public class CheckItem
    {
        public string Name { get; set; }
        public object Expect { get; set; }
        public object Value { get; set; }
        public string Description { get; set; }
        /// <summary>True for typing (text) findings, false for formatting findings.</summary>
        public bool IsInput { get; set; }
    }

    /// <summary>
    /// A named category with a score out of MaxScore, its own findings (Items) and sub-categories
    /// (Children). TList is the contract's own list type, TNode its result node type.
    /// </summary>
    public abstract class CheckListBase<TList, TNode>
        where TList : CheckListBase<TList, TNode>, new()
        where TNode : ResultNodeBase<TNode>, new()
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public int Score { get; set; }
        public int MaxScore { get; set; }
        public List<CheckItem> Items { get; } = new List<CheckItem>();
        public List<TList> Children { get; } = new List<TList>();

        /// <summary>The list has findings of its own.</summary>
        [JsonIgnore]
        public bool HasResult { get { return Items.Count > 0; } }

        /// <summary>The list or any sub-category below it has findings.</summary>
        [JsonIgnore]
        public bool HasData { get { return HasResult || Children.Any(c => c.HasData); } }

        public void Add(string name, object expect, object value, string description, bool isInput = true)
        {
            Items.Add(new CheckItem { Name = name, Expect = expect, Value = value, Description = description, IsInput = isInput });
        }

        /// <summary>Takes over the other list's findings.</summary>
        public void Add(TList other)
        {
            Items.AddRange(other.Items);
        }

        public TList AddChild(TList child)
        {
            Children.Add(child);
            return child;
        }

        /// <summary>A copy of the list whose findings' names start with prefix.</summary>
        public TList PrefixName(string prefix)
        {
            TList copy = new TList { Name = Name, Description = Description, Score = Score, MaxScore = MaxScore };
            foreach (CheckItem item in Items)
                copy.Add(prefix + item.Name, item.Expect, item.Value, item.Description, item.IsInput);
            return copy;
        }

        /// <summary>The result node of this category and, below it, of its sub-categories.</summary>
        public TNode CreateNode()
        {
            TNode node = new TNode { Name = Name, Description = Description, Points = Score, MaxPoints = MaxScore };
            foreach (TList child in Children)
                node.AddNode(child.CreateNode());
            return node;
        }

        /// <summary>Reads a list written with JsonConvert.SerializeObject; no text gives an empty list.</summary>
        public static TList FromJSON(string json)
        {
            return string.IsNullOrEmpty(json) ? new TList() : JsonConvert.DeserializeObject<TList>(json);
        }
    }

    /// <summary>
    /// A node of the host's result tree: the JSON results the host collected for it (Results), the
    /// nodes made from them, and the score of the node and all below it.
    /// </summary>
    public class ResultNodeBase<TNode> where TNode : ResultNodeBase<TNode>
    {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>This node's own points and maximum, without the nodes below it.</summary>
        public int Points { get; set; }
        public int MaxPoints { get; set; }
        public List<string> Results { get; } = new List<string>();
        public List<TNode> Nodes { get; } = new List<TNode>();

        public int Score { get { return Points + Nodes.Sum(n => n.Score); } }
        public int MaxScore { get { return MaxPoints + Nodes.Sum(n => n.MaxScore); } }

        public void AddNode(TNode node)
        {
            Nodes.Add(node);
        }
    }

    /// <summary>The host's named settings for a grading pass (e.g. "Source", "Target").</summary>
    public class ParameterBase : Dictionary<string, object>
    {
        /// <summary>The setting's value, or null when it is not set.</summary>
        public object GetProperty(string name)
        {
            object value;
            return TryGetValue(name, out value) ? value : null;
        }
    }
}
