/*
 * Static 2D geometry helpers that rotate points and test them against rectangles, circles and
 * triangles.
 */
using UnityEngine;

public class clGeoFunctions
{
	/// <summary>
	/// Rotates (x, y) about the origin by an angle in degrees. Example: 90 degrees turns (1, 0)
	/// into about (0, 1).
	/// </summary>
	public static void mRotate(float RotAng, float x, float y, ref float Nx, ref float Ny)
	{
		RotAng = RotAng * Mathf.Deg2Rad;
		
		float sine = Mathf.Sin(RotAng);
		float cosine = Mathf.Cos(RotAng);
		
		Nx = x * cosine - y * sine;
		Ny = y * cosine + x * sine;
	}

	/// <summary>
	/// Rotates about (ox, oy) by shifting the point to the origin and back; 90 degrees about (1, 1)
	/// turns (2, 1) into about (1, 2).
	/// </summary>
	public static void mRotate(float RotAng, float x, float y, float ox, float oy, ref float Nx, ref float Ny)
	{
		mRotate(RotAng, x - ox, y - oy, ref Nx, ref Ny);
		
		Nx += ox;
		Ny += oy;
	}

	public static bool mPointInRect(Vector2 aPoint, Rect aRect)
	{
		// Strict comparisons leave points on the border outside.
		return ((aPoint.x > aRect.xMin) && (aPoint.x < aRect.xMax) && (aPoint.y > aRect.yMin) && (aPoint.y < aRect.yMax));
	}

	public static bool mPointInRect(float aPx, float aPy, float aX, float aY, float aWidth, float aHeight)
	{
		return ((aPx > aX) && (aPx < (aX + aWidth)) && (aPy > aY) && (aPy < (aY + aHeight)));
	}

	public static bool mPointInCircle(float pX, float pY, float cX, float cY, float cR)
	{
		float wDistX = cX - pX;
		float wDistY = cY - pY;

		// Comparing squared distances avoids a square root; points on the circle count as inside.
		return wDistX * wDistX + wDistY * wDistY <= cR * cR;
	}

	private static int mOrientation(float x1, float y1, float x2, float y2, float Px, float Py)
	{
		// Sign of the cross product: +1 when P lies left of the directed line from (x1, y1) to
		// (x2, y2) with y up, and 0 when P is on it.
		float wResult = (x2 - x1) * (Py - y1) - (Px - x1) * (y2 - y1);

		if (wResult > 0) return +1;
		if (wResult < 0) return -1;

		return 0;
	}

	public static bool mPointInTriangle(float Px, float Py, float x1, float y1, float x2, float y2, float x3, float y3)
	{
		// P is inside unless two edges place it strictly on opposite sides, so either winding
		// works. For the triangle (0,0), (2,0), (0,2) and P (0.5, 0.5), all three orientations
		// give +1.
		int o1 = mOrientation(x1, y1, x2, y2, Px, Py);
		int o2 = mOrientation(x2, y2, x3, y3, Px, Py);

		if (o1 * o2 == -1.0f) return false;

		int o3 = mOrientation(x3, y3, x1, y1, Px, Py);

		if ((o1 == o3) || (o3 == 0)) return true;
		
		if (o1 == 0) return ((o2 * o3) >= 0);
		if (o2 == 0) return ((o1 * o3) >= 0);

		return false;
	}
}
