/*
 * Picks a random index from a list of integer weights, where each index's chance is in proportion
 * to its weight.
 */
using System.Linq;
using System.Collections.Generic;

internal static class ArrayExtensions
{
    /// <summary>
    /// 配列に格納された重みから、ランダムにIndexを返す
    /// </summary>
    public static int GetWeightRandomIndex(this List<int> weightTable)
    {
        var totalWeight = weightTable.Sum();

        // 適当なランダム値
        int randomValue = UnityEngine.Random.Range(1, totalWeight + 1);

        int resultIndex = -1;

        // The roll runs from 1 to the total weight. Each weight is subtracted in turn until one
        // covers what is left. For example, with weights [2,3] and a roll of 4, index 0 fails and
        // leaves 2, so index 1 is returned. An empty list returns -1.
        for (int i = 0, n = weightTable.Count; i < n; i++) {
            if (weightTable[i] >= randomValue) {
                resultIndex = i;
                break;
            }
            randomValue -= weightTable[i];
        }

        return resultIndex;
    }

}
