/*
 * Keeps the most recent items up to a fixed capacity in a ring array. Add writes at the next slot
 * and wraps around, and Items reads the items back starting from the oldest.
 */
using System;
using System.Collections.Generic;

namespace BaseUtils
{
    /// <summary>
    /// A fixed-size list that overwrites its oldest item once full.
    /// </summary>
    public class CircularList<T>
    {
        private readonly T[] m_Items;
        private int m_Next;

        public CircularList(int capacity)
        {
            m_Items = new T[capacity];
        }

        public int Capacity
        {
            get { return m_Items.Length; }
        }

        public int Count { get; private set; }

        public void Add(T item)
        {
            m_Items[m_Next] = item;
            // Add throws when the capacity is 0.
            m_Next = (m_Next + 1) % m_Items.Length;
            if (Count < m_Items.Length)
            {
                Count++;
            }
        }

        /// <summary>
        /// The items held, oldest first.
        /// </summary>
        public IEnumerable<T> Items
        {
            get
            {
                // Once the list is full, the oldest item sits at m_Next: with capacity 3, adding
                // 1, 2, 3, 4 leaves [4, 2, 3] with m_Next 1, which reads back as 2, 3, 4.
                int start = Count < m_Items.Length ? 0 : m_Next;
                for (int i = 0; i < Count; i++)
                {
                    yield return m_Items[(start + i) % m_Items.Length];
                }
            }
        }
    }
}
