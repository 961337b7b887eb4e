/*
 * A JSON array node that keeps its children in a list, in insertion order. Out-of-range reads
 * return a lazy creator tied to this array instead of null, and out-of-range writes append, so
 * indexing never throws. Key-based access is accepted but the key is ignored. It prints itself as
 * compact or indented text, and writes a binary form made of a tag, a count and each child in
 * turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, System.Collections.IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        #region Everything else
        public JSONArray() { }

        /// <summary>
        /// Setting at -1, or at Count or beyond, appends rather than placing the value at that
        /// index.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        /// <summary>
        /// Arrays have no keys: reading by key gives a lazy creator, and writing by key appends.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value); }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        /// <summary>
        /// An out-of-range index returns null and changes nothing.
        /// </summary>
        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        /// <summary>
        /// Removes the first matching entry and returns the argument whether or not it was present.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in m_List)
                yield return N;
        }

        /// <summary>
        /// The opening "[ " has length 2, so the separator is added only before the second and
        /// later items. Example: two items give "[ a, b ]".
        /// </summary>
        public override string ToString()
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += N.ToString();
            }
            tmp += " ]";
            return tmp;
        }

        /// <summary>
        /// Each item goes on its own line, indented three spaces past the prefix. The closing
        /// bracket lines up with the prefix.
        /// </summary>
        public override string ToString(string aPrefix)
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += N.ToString(aPrefix + "   ");
            }
            tmp += "\n" + aPrefix + "]";
            return tmp;
        }

        /// <summary>
        /// Binary layout: the Array tag byte, then the item count as a 4-byte int from
        /// BinaryWriter, then each child serialized in order.
        /// </summary>
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }
        #endregion Everything else
    }
}
