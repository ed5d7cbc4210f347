/*
 * Implements a binary heap held in a list, ordered by the items' CompareTo or its reverse. Peek
 * and Pop therefore return the smallest item in ascending order, or the largest in descending
 * order. Push sifts a new item up from the end. Pop moves the last item to the root and sifts it
 * down. Both go through Compare, so the chosen order applies everywhere.
 */
using System;
using System.Collections.Generic;

namespace CALLEMEX.JalviRen.Data
{
    public class PriorityQueue<T>
        where T: class, IComparable<T>, IEquatable<T>
    {
        /// <summary>
        /// ASCENDING keeps the smallest item at the root, DESCENDING the largest.
        /// </summary>
        public enum Order : byte
        {
            ASCENDING = 0,
            DESCENDING
        };

        private List<T> heap = null;
        private Order order = Order.ASCENDING;

        public PriorityQueue(Order order)
        {
            heap = new List<T>();
            this.order = order;
        }

        public void Push(T value)
        {
            // Null is rejected here, since Compare calls CompareTo on the value.
            if (value == null)
                throw new NullReferenceException("cannot insert null values");

            int c, p;
            c = heap.Count;
            p = Parent(c);

            // A placeholder is appended first so a hole can move upward. Example, ascending
            // [1,3,2], push 0: the hole starts at 3, whose parent 1 holds 3, so 3 moves down; the
            // hole is now at 1, whose parent 0 holds 1, so 1 moves down; the hole reaches 0,
            // giving [0,1,2,3].
            heap.Add(default(T));
            // This moves the parent down into the hole until the value is no smaller than its
            // parent, by the queue's order.
            while (c > 0 && Compare(value, heap[p]) < 0)
            {
                heap[c] = heap[p];
                c = p;
                p = Parent(c);
            }
            heap[c] = value;
        }

        public void Remove(T value)
        {
            throw new InvalidOperationException("method not implemented");
        }

        public T Pop()
        {
            // On an empty heap Pop returns null, the default for this class type, and changes
            // nothing.
            T ret = (heap.Count > 0 ? heap[0] : default(T));

            if (heap.Count == 1)
            {
                heap.RemoveAt(0);
            }
            else if (heap.Count > 1)
            {
                // The last item is removed and sifted down from the root: while it ranks after a
                // child, a child moves up into the hole. Example, ascending [1,3,2,5]: 5 is taken
                // out and ranks after both 3 and 2, so 2 moves to the root. The hole at index 2
                // has no children, giving [2,3,5].
                T end = heap[heap.Count - 1];
                heap.RemoveAt(heap.Count - 1);
                int k = 0;
                bool placed = false;
                while (k <= heap.Count && !placed)
                {
                    int lc, rc;
                    lc = LeftChild(k);

                    if (lc < heap.Count)
                    {
                        rc = RightChild(k);
                        if (Compare(end, heap[lc]) > 0)
                        {
                            // When both children rank before the end item, the one that ranks
                            // first is promoted so the heap order holds; on a tie the right child
                            // is promoted.
                            if (rc < heap.Count && Compare(end, heap[rc]) > 0)
                            {
                                if (Compare(heap[lc], heap[rc]) < 0)
                                {
                                    heap[k] = heap[lc];
                                    k = lc;
                                }
                                else
                                {
                                    heap[k] = heap[rc];
                                    k = rc;
                                }
                            }
                            else
                            {
                                heap[k] = heap[lc];
                                k = lc;
                            }
                        }
                        else if (rc < heap.Count && Compare(end, heap[rc]) > 0)
                        {
                            heap[k] = heap[rc];
                            k = rc;
                        }
                        else
                            placed = true;
                    }
                    else
                        placed = true;
                }
                heap[k] = end;
            }
            return ret;
        }

        public T Peek()
        {
            
            // Returns the root without removing it, or null when empty.
            return ((heap.Count > 0) ? heap[0] : default(T));
        }

        /// <summary>
        /// CompareTo for ASCENDING, reversed for DESCENDING, so the root is the largest value.
        /// </summary>
        private int Compare(T a, T b)
        {
            return (order == Order.DESCENDING ? b.CompareTo(a) : a.CompareTo(b));
        }

        private static int Parent(int idx)
        {
            // With a root at index 0, children are at 2k+1 and 2k+2. For example, index 5 gives
            // (5-1)/2 = 2.
            return ((idx - 1) / 2);
        }

        private static int LeftChild(int idx)
        {
            return 2 * idx + 1;
        }

        private static int RightChild(int idx)
        {
            return 2 * idx + 2;
        }
        
    }
}
