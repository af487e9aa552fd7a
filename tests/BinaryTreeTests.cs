/*
 * Builds a three-node tree by hand (2, with left child 1 given to the constructor and right child
 * 3 set afterwards) and checks the links, then checks that NodeList.FindByValue returns the node
 * holding a value, or null when no node holds it.
 */
using BinaryTrees;
using Xunit;

namespace Tests
{
    public class BinaryTreeTests
    {
        [Fact]
        public void NodesHoldTheirChildrenAndListsFindByValue()
        {
            BinaryTree<int> tree = new BinaryTree<int>();
            tree.Root = new BinaryTreeNode<int>(2, new BinaryTreeNode<int>(1), null);
            tree.Root.Right = new BinaryTreeNode<int>(3);

            Assert.Equal(1, tree.Root.Left.Value);
            Assert.Equal(3, tree.Root.Right.Value);
            Assert.Null(tree.Root.Right.Left);

            NodeList<int> list = new NodeList<int>(3);
            list[2] = tree.Root.Right;
            Assert.Same(tree.Root.Right, list.FindByValue(3));
            Assert.Null(list.FindByValue(4));
        }
    }
}
