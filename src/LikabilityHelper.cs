/*
 * Turns a likability score into a hit chance: 0.8, raised by 0.04% for each point and capped at 1.
 */
using UnityEngine;
using IxdeZo.Data;

public static class LikabilityHelper
{
	/// <summary>
	/// 将好感度转换为必中的概率
	/// </summary>
	/// <param name="likability"></param>
	/// <returns></returns>
	public static float LikabilityToPro(int likability)
	{
        float result = 0.8f;
        float num = 0.0004f * likability;

        // A score of 250 gives 0.8 × 1.1 = 0.88. From about 625 upward the result reaches the cap.
        result *= 1 + num;

        if (result >= 1f)
        {
            return 1f;
        }

        return result;
    }
}
