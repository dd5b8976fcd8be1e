/*
 * Converts between grid cells, row-major cell ids and world positions for the current mode. On a
 * 4-wide grid, cell (1,2) has id 2*4+1 = 9, and id 9 maps back to x 9%4 = 1 and y 9/4 = 2.
 */
using UnityEngine;


class Helper
{
	///
	// helper function
	///
	public static int GetIDFromXY(int x, int y)
	{
		int xCount =  Game.GetInstance().GetXCount();
		return y * xCount + x;
	}
	public static int GetXFromID(int id)
	{
		int xCount =  Game.GetInstance().GetXCount();
		return id % xCount;
	}
	public static int GetYFromID(int id)
	{
		int xCount =  Game.GetInstance().GetXCount();
		return id / xCount;
	}

	public static Vector3 GetCardWorldPosition(int x, int y, float z)
	{
		Game g = Game.GetInstance();
		float[] xPos = g.GetXPosition();
		float[] yPos = g.GetYPosition();

		return new Vector3(xPos[x], yPos[y], z);
	}

	public static Vector3 GetCardWorldPosition(int x, int y)
	{
		return GetCardWorldPosition(x, y, 0);
	}

	public static float	GetCardWorldPositionX(int x)
	{
		return Game.GetInstance().GetXPosition()[x];
	}

	public static float	GetCardWorldPositionY(int y)
	{
		return Game.GetInstance().GetYPosition()[y];
	}
}
