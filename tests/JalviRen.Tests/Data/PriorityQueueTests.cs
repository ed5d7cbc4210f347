/*
 * Pushes six one-letter strings out of order into a queue of each Order, drains it with Pop until
 * null, and compares the joined result with the alphabet forward or reversed.
 */
using System;
using System.Collections.Generic;
using CALLEMEX.JalviRen.Data;
using Xunit;

namespace JalviRen.Tests.Data
{
    public class PriorityQueueTests
    {
        /// <summary>
        /// Values pushed in any order come off smallest first, or largest first for DESCENDING.
        /// </summary>
        [Fact]
        public void PopGivesTheValuesInTheQueuesOrder()
        {
            foreach (PriorityQueue<string>.Order order in new[] { PriorityQueue<string>.Order.ASCENDING, PriorityQueue<string>.Order.DESCENDING })
            {
                PriorityQueue<string> queue = new PriorityQueue<string>(order);
                foreach (string value in new[] { "d", "a", "f", "c", "e", "b" })
                    queue.Push(value);
                List<string> popped = new List<string>();
                // The loop ends on the first null, so it relies on Pop of an empty queue returning
                // null.
                for (string value; (value = queue.Pop()) != null; )
                    popped.Add(value);
                Assert.Equal(order == PriorityQueue<string>.Order.ASCENDING ? "abcdef" : "fedcba", string.Concat(popped));
            }
        }
    }
}
