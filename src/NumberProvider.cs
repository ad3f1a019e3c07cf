using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deals every value 0..max-min once in random order before reshuffling. Values start at 0, not
/// min: (5,7) yields a shuffle of 0,1,2.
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
        // max below min gives a negative size and throws.
        randomizedArray = new int[max - min + 1];
        var numbers = new List<int>();
        for (var i = 0; i <= max - min; i++)
            numbers.Add(i);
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
