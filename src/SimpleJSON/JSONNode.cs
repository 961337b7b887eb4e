/*
 * The base of the JSON node types: the members a node type overrides, doing nothing here. A lazy
 * creator stands for a node that was read but does not exist, and the binary tag marks a node's
 * type in the serialized form.
 */
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public enum JSONBinaryTag
    {
        Array = 1,
    }

    public class JSONNode
    {
        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }
    }

    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }
    }
}
