/*
 * Provides a generic node graph and a binary tree built on it. Node stores a value and a NodeList
 * of neighbors. BinaryTreeNode reuses that list as two fixed slots, index 0 for Left and index 1
 * for Right, and creates the list on the first child assignment. BinaryTree only holds a reference
 * to the root node, and callers link the nodes themselves.
 */
using System;
using System.Collections.ObjectModel;

namespace BinaryTrees {
    public class BinaryTree<T> {
        public void Clear() {
            root = null;
        }

        public BinaryTreeNode<T> Root {
            get {
                return root;
            }
            set {
                root = value;
            }
        }
        BinaryTreeNode<T> root = null;
    }

    public class BinaryTreeNode<T> : Node<T> {
        public BinaryTreeNode() {
            // empty 
        }

        /// <summary>
        /// Passes null neighbors, so Left and Right return null until a setter creates the two-slot
        /// list.
        /// </summary>
        public BinaryTreeNode(T data) : base(data, null) {
            // empty 
        }

        public BinaryTreeNode(T data, BinaryTreeNode<T> left, BinaryTreeNode<T> right) {
            this.Value = data;

            // allocate space for two child nodes 
            NodeList<T> childNodeList = new NodeList<T>(2);
            // Slot order matters here, because the Left and Right accessors read index 0 and index
            // 1.
            childNodeList[0] = left;
            childNodeList[1] = right;

            // assign this list of child nodes to the neighbors 
            this.Neighbors = childNodeList;
        }

        public BinaryTreeNode<T> Left {
            get {
                // The cast throws InvalidCastException if a slot holds a plain Node that was put
                // there through Neighbors.
                if (Neighbors == null) return null;
                else return (BinaryTreeNode<T>)Neighbors[0];
            }
            set {
                if (Neighbors == null) Neighbors = new NodeList<T>(2);
                Neighbors[0] = value;
            }
        }

        public BinaryTreeNode<T> Right {
            get {
                if (Neighbors == null) return null;
                else return (BinaryTreeNode<T>)Neighbors[1];
            }
            set {
                if (Neighbors == null) Neighbors = new NodeList<T>(2);
                Neighbors[1] = value;
            }
        }
    }

    public class Node<T> {
        T data;
        NodeList<T> neighbors = null;

        public Node() {
            // empty 
        }

        public Node(T data) : this(data, null) {
            // empty 
        }

        public Node(T data, NodeList<T> neighbors) {
            this.data = data;
            this.neighbors = neighbors;
        }

        public T Value {
            get {
                return data;
            }
            set {
                data = value;
            }
        }

        protected NodeList<T> Neighbors {
            get {
                return neighbors;
            }
            set {
                neighbors = value;
            }
        }
    }

    public class NodeList<T> : Collection<Node<T>> {
        public NodeList() {
            // empty 
        }
        /// <summary>
        /// Prefills initialSize null entries so that indexed assignment works, since assigning at
        /// or past Count throws ArgumentOutOfRangeException.
        /// </summary>
        public NodeList(int initialSize) {
            for (int i = 0; i < initialSize; i++)
                Items.Add(default(Node<T>));
        }

        /// <summary>
        /// A linear scan that returns the first non-null node whose value Equals the argument, or
        /// null when none matches.
        /// </summary>
        public Node<T> FindByValue(T value) {
            // search the list for the value 
            foreach (Node<T> node in Items)
                if (node != null && node.Value.Equals(value))
                    return node;

            // if we reached here, we didn't find a matching node 
            return null;
        }
    }
}
