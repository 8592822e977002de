/*
 * Steps from a level to its neighbour in the package's levels array, returning null past either
 * end.
 */
using UnityEngine;

public class LevelInfo{

	public static Data.Level NextLevel( Data.Package package,  Data.Level level)
	{
		// The level's num doubles as its array index.
		int levelNum = level.num;
		if (levelNum + 1 >= package.levels.Length)
			return null;

		return package.levels[levelNum + 1];
	}

	public static Data.Level PrevLevel(Data.Package package, Data.Level level)
	{
		int levelNum = level.num;
		if (levelNum - 1 < 0)
			return null;

		return package.levels[levelNum - 1];
	}
}
