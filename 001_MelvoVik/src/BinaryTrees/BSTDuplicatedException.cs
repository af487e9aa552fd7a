using System;

namespace BinaryTrees
{
    /// <summary>
    /// Attempted to Add an item that is already in the BSTree
    /// </summary>
    public class BSTDuplicatedException : ApplicationException
    {
        /// <summary>
        /// The message is fixed, and the duplicated item is not recorded.
        /// </summary>
        public BSTDuplicatedException() :
            base("Duplicated item already present in BSTree") {
        }

    }
}
