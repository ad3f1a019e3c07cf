/*
 * Generic cursor that returns a list's items in one of four orders chosen at construction:
 * wrap-around, back and forth, forward once then holding the last, or shuffled rounds. Next
 * dispatches to the matching Pull method; all except the random one share currentItemIndex, and
 * the random one keeps its own queue. The list is held by reference, so the caller's later changes
 * to it are seen.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

namespace ChooChoo
{
    public class ListLooper<T>
    {
        private readonly LoopType loopType;
        /// <summary>
        /// Pulls made in the current ping-pong leg.
        /// </summary>
        private int counter;

        private int currentItemIndex;
        private int nextStep;
        /// <summary>
        /// Indices still to be dealt in the current random round.
        /// </summary>
        private Queue<int> usedIndexes;

        public ListLooper(List<T> listToLoopThrough, LoopType loopType)
        {
            nextStep = 1;
            ListToLoopThrough = listToLoopThrough;
            currentItemIndex = counter = 0;
            this.loopType = loopType;
        }

        public List<T> ListToLoopThrough { get; private set; }

        public bool IsLastItem { get; private set; }

        public T Next()
        {
            switch (loopType)
            {
                case LoopType.Continous:
                    return PullContinous();
                case LoopType.PingPong:
                    return PullPingPong();
                case LoopType.OneWayForward:
                    return PullOneWayForward();
                case LoopType.Random:
                    return PullRandom();
                default:
                    return PullPingPong();
            }
        }

        private T PullRandom()
        {
            // When a round is used up, every index is shuffled into the queue again, so each item
            // comes once per round; count 3 might give 2,0,1 then 1,2,0, and the last of one round
            // can equal the first of the next.
            if (usedIndexes == null || usedIndexes.Count == 0)
            {
                usedIndexes = new Queue<int>();

                var indexes = new List<int>();

                for (var i = 0; i < ListToLoopThrough.Count; i++)
                    indexes.Add(i);

                for (var i = indexes.Count; i > 0; i--)
                {
                    var random = Random.Range(0, i);
                    usedIndexes.Enqueue(indexes[random]);
                    indexes.RemoveAt(random);
                }
            }

            return ListToLoopThrough[usedIndexes.Dequeue()];
        }

        /// <summary>
        /// Bounces between the ends without repeating them. Count 3 gives 0,1,2,1,0,1,2. With one
        /// item it stays on that item.
        /// </summary>
        private T PullPingPong()
        {
            // Flipping the step after Count pulls, rather than at the index bounds, keeps each end
            // from being returned twice in a row.
            counter++;
            if (counter == ListToLoopThrough.Count)
            {
                nextStep = ListToLoopThrough.Count > 1 ? -nextStep : 0;
                counter = 1;
            }

            var item = ListToLoopThrough[currentItemIndex];
            currentItemIndex += nextStep;
            return item;
        }

        private T PullContinous()
        {
            // Wraps to the start after every item has been returned: count 2 gives 0,1,0,1.
            if (currentItemIndex == ListToLoopThrough.Count)
                currentItemIndex = 0;
            return ListToLoopThrough[currentItemIndex++];
        }

        private T PullOneWayForward()
        {
            // IsLastItem is still false on the call that first returns the last item; each later
            // call returns it again with the flag true. With count 2: items 0, 1, then 1 with the
            // flag set.
            if (currentItemIndex == ListToLoopThrough.Count)
            {
                IsLastItem = true;
                return ListToLoopThrough[currentItemIndex - 1];
            }

            IsLastItem = false;
            return ListToLoopThrough[currentItemIndex++];
        }

        public T Last()
        {
            // Last and First read the list directly and leave the cursor where it is.
            return ListToLoopThrough.Last();
        }

        public T First()
        {
            return ListToLoopThrough.First();
        }

        public enum LoopType
        {
            PingPong,
            Continous,
            OneWayForward,
            Random
        }
    }
}
