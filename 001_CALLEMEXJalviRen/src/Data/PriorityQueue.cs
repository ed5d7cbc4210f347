using System;
using System.Collections.Generic;

namespace CALLEMEX.JalviRen.Data
{
    /// <summary>
    /// This is a binary heap stored in a list, with the root at index 0. Null values are rejected.
    /// </summary>
    public class PriorityQueue<T>
        where T: class, IComparable<T>, IEquatable<T>
    {
        public enum Order : byte
        {
            ASCENDING = 0,
            DESCENDING
        };

        private List<T> i = null;
        private Order order = Order.ASCENDING;

        public PriorityQueue(Order order)
        {
            i = new List<T>();
            this.order = order;
        }

        public void Push(T value)
        {
            if (value == null)
                throw new NullReferenceException("cannot insert null values");

            int c, p;
            c = i.Count;
            p = Parent(c);

            i.Add(default(T));
            // This moves the parent down into the hole until the value is no smaller than its
            // parent. With DESCENDING the comparison is ignored.
            while (c > 0 && (value.CompareTo(i[p]) < 0 || this.order == Order.DESCENDING))
            {
                i[c] = i[p];
                c = p;
                p = Parent(c);
            }
            i[c] = value;
        }

        public void Remove(T value)
        {
            throw new InvalidOperationException("method not implemented");
        }

        public T Pop()
        {
            // On an empty queue this returns default(T), which is null because T is a class.
            T ret = (i.Count > 0 ? i[0] : default(T));

            if (i.Count == 1)
            {
                i.RemoveAt(0);
            }
            else if (i.Count > 1)
            {
                // The last element is taken out and sifted down from the root into the gap.
                T end = i[i.Count - 1];
                i.RemoveAt(i.Count - 1);
                int k = 0;
                bool l = false;
                while (k <= i.Count && !l)
                {
                    int lc, rc;
                    lc = LeftChild(k);

                    if (lc < i.Count)
                    {
                        rc = RightChild(k);
                        if (end.CompareTo(i[lc]) > 0 || this.order == Order.DESCENDING)
                        {
                            if (rc < i.Count && (end.CompareTo(i[rc]) > 0 || this.order == Order.DESCENDING))
                            {
                                // When both children are smaller than the moved element, the
                                // smaller child moves up, so the heap order holds.
                                if (i[lc].CompareTo(i[rc]) < 0 || this.order == Order.DESCENDING)
                                {
                                    i[k] = i[lc];
                                    k = lc;
                                }
                                else
                                {
                                    i[k] = i[rc];
                                    k = rc;
                                }
                            }
                            else
                            {
                                i[k] = i[lc];
                                k = lc;
                            }
                        }
                        else if (rc < i.Count && (end.CompareTo(i[rc]) > 0 || this.order == Order.DESCENDING))
                        {
                            i[k] = i[rc];
                            k = rc;
                        }
                        else
                            l = true;
                    }
                    else
                        l = true;
                }
                i[k] = end;
            }
            return ret;
        }

        public T Peek()
        {
            
            return ((i.Count > 0) ? i[0] : default(T));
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
