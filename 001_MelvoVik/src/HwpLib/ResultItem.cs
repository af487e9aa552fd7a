using System;
using System.Collections.Generic;
using System.Linq;

namespace HwpLib
{
    /// <summary>
    /// 채점 결과 데이터 관리 클래스
    /// </summary>
    public class ResultItem {

        /// <summary>
        /// ResultItem의 형식
        /// </summary>
        public enum ResultType { Child, Leaf, Item }

        /// <summary>
        /// ResultItem의 형식을 반환합니다.
        /// </summary>
        /// <returns>Item: 자식 무 | Leaf: 자식이 모두 자식 무 | Child: 그 외</returns>
        public ResultType Type {
            // A node with no children reports Item. A node whose children are all childless
            // reports Leaf. Any deeper node reports Child.
            get {
                if (IsLeaf) return ResultType.Item;
                else {
                    bool b = true;
                    foreach (ResultItem s in m_lstChild)
                    { if (!s.IsLeaf) b = false; }
                    if (b) return ResultType.Leaf;
                    else return ResultType.Child; 
                }
            }
        }

        /// <summary>
        /// 객체에 대한 식별 이름을 반환합니다.
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// 결과에 대한 원래 이름을 반환하거나 지정합니다.
        /// </summary>
        public string Name {
            get { return m_szName; }
            set { m_szName = value; }
        }

        /// <summary>
        /// 사용자가 입력한 값을 반환하거나 지정합니다.
        /// </summary>
        public string User {
            get { return m_szUser; }
            set { m_szUser = value; }
        }

        /// <summary>
        /// 기대되는 답안 값을 반환하거나 지정합니다.
        /// </summary>
        public string Answer {
            get { return m_szAnswer; }
            set { m_szAnswer = value; }
        }

        /// <summary>
        /// 결과에 대한 상세 설명을 반환하거나 지정합니다.
        /// </summary>
        public string Description {
            get { return m_szDescription; }
            set { m_szDescription = value; }
        }

        /// <summary>
        /// 점수를 반환하거나 지정합니다.
        /// </summary>
        public int Score {
            get { return m_nScore; }

            // The old score is taken off the parent before the new one is stored, so the
            // difference climbs to the root. Example: a root of 10 with a child of 4; setting the
            // child to 7 makes the root 13. Setting a parent directly leaves its children
            // untouched.
            set {
                if (Parent != null) {
                    Parent.Score -= m_nScore;
                    m_nScore = value;
                    Parent.Score += m_nScore;
                }
                else
                    m_nScore = value;
            }
        }

        /// <summary>
        /// 출제자와 서로 약속한 최대 반환 점수를 반환하거나 지정합니다.
        /// </summary>
        public int MaxScore {
            get { return m_nMaxScore; }
            set { m_nMaxScore = value; }
        }
        
        /// <summary>
        /// 상위 노드를 반환하거나 지정합니다.
        /// </summary>
        public ResultItem Parent {
            get { return m_refParent; }
            internal set { m_refParent = value; }
        }

        /// <summary>
        /// 최상위 노드로부터의 트리 깊이 수치를 반환합니다.
        /// </summary>
        public int Depth {
            get {
                if (m_refParent == null)
                    return 1;
                else return 1 + m_refParent.Depth;
            }
        }

        /// <summary>
        /// 하위에 노드가 없는지 반환합니다.
        /// </summary>
        public bool IsLeaf {
            get { return m_lstChild.Count == 0; }
        }

        /// <summary>
        /// 사용자 저장 공간을 범용 객체로 반환하거나 지정합니다.
        /// </summary>
        public object Data {
            get { return m_refData; }
            set { m_refData = value; }
        }

        /// <summary>
        /// 가합 관계를 반환합니다.
        /// </summary>
        public bool IsMerging {
            get {
                // Only the first child is checked, so a zero first child counts as merging
                // whatever the others hold.
                if (m_lstChild.Count == 0) return false;
                return m_lstChild[0].Score == 0;
            }
        }

        /// <summary>
        /// 자식의 수를 반환합니다.
        /// </summary>
        public int Count {
            get { return m_lstChild.Count; }
        }

        /// <summary>
        /// 인덱스 0부터 Count - 1을 순회하는 하위 노드 리스트를 가져옵니다.
        /// </summary>
        public IEnumerable<ResultItem> Children {
            get { return m_lstChild; }
        }

        /// <summary>
        /// 본 노드와 모든 하위 노드를 전위 순서로 IEnumerable을 통해 가져옵니다.
        /// </summary>
        public IEnumerable<ResultItem> Traversal {
            get {
                Stack<ResultItem> stack = new Stack<ResultItem>();
                stack.Push(this);
                while (stack.Count > 0) {
                    ResultItem node = stack.Pop();
                    yield return node;
                    // Children are pushed in reverse so the first child pops first. This gives a
                    // left-to-right pre-order without recursion.
                    foreach (ResultItem child in node.Children.Reverse()) {
                        stack.Push(child);
                    }
                }
            }
        }

        //////////////////////////////////////////////////
        private string m_szName = string.Empty;
        private string m_szUser = string.Empty;
        private string m_szAnswer = string.Empty;
        private string m_szDescription = string.Empty;
        private int m_nScore = 0;
        private int m_nMaxScore = 0; // 이 아이템이 가질 수 있는 최대 점수.
        private object m_refData = null;
        private ResultItem m_refParent = null;
        private List<ResultItem> m_lstChild = new List<ResultItem>();
                
        /// <summary>
        /// 새 결과 데이터를 생성합니다.
        /// </summary>
        /// <param name="_name">이름</param>
        /// <param name="_score">점수</param>
        public ResultItem(string _name, int _score = 0) {
            this.m_szName = _name;
            this.m_nScore = _score;
        }

        /// <summary>
        /// 새 결과 데이터를 생성합니다.
        /// </summary>
        /// <param name="_itemname">객체명</param>
        /// <param name="_name">이름</param>
        /// <param name="_score">점수</param>
        public ResultItem(string _itemname, string _name, int _score = 0) : this(_name, _score) {
            this.ItemName = _itemname;
        }

        /// <summary>
        /// 새 결과 데이터를 생성합니다.
        /// </summary>
        /// <param name="_name">이름</param>
        /// <param name="_answer">답안</param>
        /// <param name="_user">사용자체 값</param>
        /// <param name="_score">점수</param>
        public ResultItem(string _name, string _answer, string _user, int _score) {
            this.m_szName = _name;
            this.m_szUser = _user;
            this.m_szAnswer = _answer;
            this.m_nScore = _score;
        }

        /// <summary>
        /// 새 결과 데이터를 생성합니다.
        /// </summary>
        /// <param name="_itemname">객체명</param>
        /// <param name="_name">이름</param>
        /// <param name="_answer">답안</param>
        /// <param name="_user">사용자체 값</param>
        /// <param name="_score">점수</param>
        public ResultItem(string _itemname, string _name, string _answer, string _user, int _score) : this(_name, _answer, _user, _score) {
            this.ItemName = _itemname;
        }

        /// <summary>
        /// 항목을 추가합니다.
        /// </summary>
        /// <param name="_item">항목에 들어갈 리스트</param>
        public ResultItem AddItem(ResultItem _item) {
            // Adding goes through Score, so every ancestor's total rises too. There is no
            // duplicate check: the same item added twice is listed twice and counted twice.
            Score += _item.Score;
            _item.Parent = this;
            m_lstChild.Add(_item);
            return _item;
        }

        /// <summary>
        /// 항목을 제거합니다.
        /// </summary>
        /// <param name="_item">제거할 조건</param>
        public void RemoveItem(ResultItem _item) {
            // Absent items are ignored. The score is taken off while the item is still listed,
            // which keeps ancestor totals in step.
            if (m_lstChild.Contains(_item)) {
                Score -= _item.Score;
                _item.Parent = null;
                m_lstChild.Remove(_item);
            }
        }

        /// <summary>
        /// 항목을 병합합니다.
        /// </summary>
        /// <param name="_item">병합할 캐싱 인스턴스</param>
        public void Merge(ResultItem _item) {
            foreach (ResultItem it in _item.Children) {
                // A zero child makes this node take the merged item's own score, replacing its
                // current total. The zero child then adds nothing.
                if (it.Score == 0)
                    Score = _item.Score;
                AddItem(it);
            }
        }

        /// <summary>
        /// 리프가 아닌 자식을 제거하고 그 하위 항목을 모두 Merge 합니다.
        /// </summary>
        public void Absorb() {
            // Non-leaf children are gathered first because RemoveItem changes the list, and
            // changing it inside a foreach over it would throw.
            List<ResultItem> cnode = new List<ResultItem>();
            foreach (ResultItem n in m_lstChild)
                if (!n.IsLeaf) cnode.Add(n);
            foreach (ResultItem n in cnode) {
                // Removal subtracts the child's score and Merge adds its children back, so totals
                // hold unless a zero grandchild resets them. Moved items go to the end, and only
                // one level is flattened.
                RemoveItem(n);
                Merge(n);
            }
        }

        /// <summary>
        /// 항목을 병합하고 병합된 하위 항목의 점수를 0으로 지정합니다.
        /// </summary>
        /// <param name="_item">병합할 캐싱 인스턴스</param>
        /// <param name="_score">임의 지정 점수</param>
        public void Merge(ResultItem _item, int _score) {
            foreach (ResultItem it in _item.Children) {
                // The score is zeroed while the child still belongs to the merged item, so that
                // item's chain loses it. Adding then moves zero, leaving this total unchanged.
                it.Score = 0;
                AddItem(it);
            }
        }

        /// <summary>
        /// 하위 노드의 인덱스를 지정하여 반환합니다.
        /// </summary>
        /// <param name="_index">위치</param>
        /// <returns>찾는 결과 인스턴스</returns>
        public ResultItem GetItem(int _index) {
            return m_lstChild[_index];
        }

        /// <summary>
        /// 하위 노드의 이름을 지정하여 반환합니다.
        /// </summary>
        /// <param name="_name">찾고자하는 이름</param>
        /// <returns>찾는 결과 인스턴스</returns>
        public ResultItem FindItem(string _name) {
            // Only direct children are searched. The first match is returned, or null when none
            // matches.
            ResultItem ret = m_lstChild.Find(item => item.Name == _name);
            return ret;
        }
    }
}
