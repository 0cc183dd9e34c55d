/*
 * Static helpers for decimal rounding, degree-based sine and cosine, sign comparison, strict
 * point-in-rectangle tests and formatting seconds as minutes and seconds.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class Basics : MonoBehaviour
{
	public static float RoundToFloat(float num, int length)
	{
		float baseNum = Mathf.Pow(10, length);
		// With length 2, 3.14159 becomes Round(314.159) = 314, then 3.14.
		return (Mathf.Round(num * baseNum) / baseNum);
	}
	public static float Deg2RadSin(float Deg)
	{
		// Multiplies by pi/180 to turn degrees into the radians that Mathf.Sin expects.
		return Mathf.Sin(Deg * 0.0174532925f);
	}
	public static float Deg2RadCos(float Deg)
	{
		return Mathf.Cos(Deg * 0.0174532925f);
	}
	public static bool SameSign(float one, float two)
	{
		// Zero never counts as sharing a sign, even with another zero.
		return (one != 0) && (Mathf.Sign(one) == Mathf.Sign(two));
	}
	public static bool IsPointInRect(Vector2 point, Rect rect)
	{
		// The comparisons are strict, so a point lying on an edge counts as outside.
		return point.x > rect.x && point.x < rect.x + rect.width && point.y > rect.y && point.y < rect.y + rect.height;
	}
	public static String ToTime(float time)
	{
		// For 125.5, min is 2 and sec is 5.5, giving "2:5.5" with no zero padding.
		int min = (int) (time / 60);
		float sec = Basics.RoundToFloat(time % 60, 2);
		return min + ":" + sec;
	}
	public virtual void Main()
	{
	}
} // Basics
