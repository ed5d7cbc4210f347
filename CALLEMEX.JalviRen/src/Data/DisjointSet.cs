/*
 * Union-find over the integers 0 to n-1, with union by rank and path compression. findSet follows
 * parent links to the root, then points every visited node straight at it so later lookups are
 * short. union joins two sets by hanging the lower-ranked root under the other.
 */
using System.Collections.Generic;
using CALLEMEX.IO;

namespace CALLEMEX.JalviRen.Data
{
    public class DisjointSet
    {
        private int[] parent;
        private int[] rank;
        public DisjointSet(int n)
        {
            parent = new int[n];
            rank = new int[n];
            for (int i = 0; i < n; i++)
            {
                parent[i] = i;
                rank[i] = 0;
            }
        }

        public void makeSet(int i)
        {
            parent[i] = i;
            rank[i] = 0;
        }

        public bool sameSet(int i, int j)
        {
            return findSet(i) == findSet(j);
        }

        public void union(int i, int j)
        {
            int iRoot = findSet(i);
            int jRoot = findSet(j);
            int rankI = rank[iRoot];
            int rankJ = rank[jRoot];
            // Example: union(0,1) on fresh sets sees equal ranks of 0, so parent[0]=1 and rank[1]
            // becomes 1. union(2,1) then hangs root 2 under 1 and leaves the rank unchanged.
            if (iRoot != jRoot)
            {
                if (rankI > rankJ)
                    parent[jRoot] = iRoot;
                else
                {
                    parent[iRoot] = jRoot;
                    if (rankI == rankJ)
                        rank[jRoot] = rankJ + 1;
                }
            }
        }

        public int findSet(int i)
        {
            System.Collections.Generic.Queue<int> q = new Queue<int>();
            int currentIndex = i;
            while (parent[currentIndex] != currentIndex)
            { // keep going until we've found the root node
                q.Enqueue(currentIndex);
                currentIndex = parent[currentIndex];
            }
            while (q.Count > 0)
            {
                int node = q.Dequeue();
                parent[node] = currentIndex;
            }
            return currentIndex;
        }
    }
}
