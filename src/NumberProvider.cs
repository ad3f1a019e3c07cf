/*
 * A shuffled deck of consecutive integers: RandomizeArray fills an array in one
 * draw-without-replacement pass, and NextNumber deals from it, reshuffling after the last entry is
 * taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deals every value min..max once in random order before reshuffling: (5,7) yields a shuffle of
/// 5,6,7.
/// </summary>
public class NumberProvider
{
    private int max;
    private int min;

    private int[] randomizedArray;
    private int arrayIndex;

    public NumberProvider(int min, int max)
    {
        this.min = min;
        this.max = max;
        RandomizeArray();
    }

    private void RandomizeArray()
    {
        arrayIndex = 0;
        // Holds max-min+1 values; with min equal to max it yields that one value every time.
        randomizedArray = new int[max - min + 1];
        var numbers = new List<int>();
        for (var i = 0; i <= max - min; i++)
            numbers.Add(min + i);
        for (var i = 0; i <= max - min; i++)
        {
            var randIndex = UnityEngine.Random.Range(0, numbers.Count);
            randomizedArray[i] = numbers[randIndex];
            numbers.RemoveAt(randIndex);
        }
    }

    public int NextNumber()
    {
        if (arrayIndex == randomizedArray.Length)
            RandomizeArray();
        return randomizedArray[arrayIndex++];
    }
}
