/*
 * Keeps values ordered by priority in a binary min-heap stored as two parallel lists, key/value
 * pairs and priorities, which every swap keeps index-aligned. Enqueue, Dequeue, Remove and Clear
 * each note the old head first and raise FirstElementChanged afterwards only when a different
 * value is on top.
 */
using System;
using System.Collections.Generic;

namespace Com.Utils.Timer
{
    /// <summary>
    /// Binary min-heap of values by priority, each value also reachable by its key for removal.
    /// FirstElementChanged is raised when the head changes.
    /// </summary>
    public class KeyedPriorityQueue<K, V, P> where V : class
    {
        private readonly List<KeyValuePair<K, V>> heap = new List<KeyValuePair<K, V>>();
        private readonly List<P> priorities = new List<P>();
        /// <summary>
        /// The default comparer puts the smallest priority at the head, so TimerHeap's earliest due
        /// time comes out first.
        /// </summary>
        private readonly IComparer<P> comparer = Comparer<P>.Default;

        public event EventHandler<KeyedPriorityQueueHeadChangedEventArgs<V>> FirstElementChanged;

        public int Count
        {
            get { return heap.Count; }
        }

        public V Peek()
        {
            return heap.Count > 0 ? heap[0].Value : null;
        }

        public P PeekPriority()
        {
            // Indexes the list directly, so it throws on an empty queue; check Count first.
            return priorities[0];
        }

        public void Enqueue(K key, V value, P priority)
        {
            V oldHead = Peek();
            heap.Add(new KeyValuePair<K, V>(key, value));
            priorities.Add(priority);
            SiftUp(heap.Count - 1);
            // The event fires only when the new value climbed to the root.
            RaiseHeadChanged(oldHead);
        }

        public V Dequeue()
        {
            V oldHead = Peek();
            if (oldHead == null)
            {
                return null;
            }
            RemoveAt(0);
            RaiseHeadChanged(oldHead);
            return oldHead;
        }

        /// <summary>Removes the value stored under key; null when there is none.</summary>
        public V Remove(K key)
        {
            // Linear scan, since no key-to-index map is kept; with repeated keys the first match
            // in heap order is removed.
            for (int i = 0; i < heap.Count; i++)
            {
                if (EqualityComparer<K>.Default.Equals(heap[i].Key, key))
                {
                    V oldHead = Peek();
                    V value = heap[i].Value;
                    RemoveAt(i);
                    RaiseHeadChanged(oldHead);
                    return value;
                }
            }
            return null;
        }

        public void Clear()
        {
            V oldHead = Peek();
            heap.Clear();
            priorities.Clear();
            RaiseHeadChanged(oldHead);
        }

        private void RemoveAt(int i)
        {
            int last = heap.Count - 1;
            // Moving the target to the end lets the list drop it without shifting: removing index
            // 1 of five swaps it with index 4.
            Swap(i, last);
            heap.RemoveAt(last);
            priorities.RemoveAt(last);
            if (i < heap.Count)
            {
                // The element moved in from the end may belong lower or higher than i, so both
                // sifts run; at most one moves it.
                SiftDown(i);
                SiftUp(i);
            }
        }

        private void SiftUp(int i)
        {
            while (i > 0)
            {
                int parent = (i - 1) / 2;
                // Equal priorities stop the climb, and the heap keeps no insertion order among
                // ties; TimerHeap breaks them with id bits.
                if (comparer.Compare(priorities[i], priorities[parent]) >= 0) break;
                Swap(i, parent);
                i = parent;
            }
        }

        private void SiftDown(int i)
        {
            while (true)
            {
                int smallest = i;
                // Children of i sit at 2i+1 and 2i+2; for i = 2 they are 5 and 6.
                int l = 2 * i + 1, r = l + 1;
                if (l < heap.Count && comparer.Compare(priorities[l], priorities[smallest]) < 0) smallest = l;
                if (r < heap.Count && comparer.Compare(priorities[r], priorities[smallest]) < 0) smallest = r;
                if (smallest == i) break;
                Swap(i, smallest);
                i = smallest;
            }
        }

        private void Swap(int a, int b)
        {
            KeyValuePair<K, V> v = heap[a];
            heap[a] = heap[b];
            heap[b] = v;
            P p = priorities[a];
            priorities[a] = priorities[b];
            priorities[b] = p;
        }

        private void RaiseHeadChanged(V oldHead)
        {
            V newHead = Peek();
            // Reference comparison: nothing is raised while the same object stays on top.
            if (oldHead != newHead && FirstElementChanged != null)
            {
                FirstElementChanged(this, new KeyedPriorityQueueHeadChangedEventArgs<V>(oldHead, newHead));
            }
        }
    }
}
