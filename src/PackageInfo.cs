/*
 * Steps from a package to its neighbour in the root data's packages array, returning null past
 * either end.
 */
using UnityEngine;
using Data;

public class PackageInfo {

	public	static Package NextPackage(Package package) 
	{
		// The package's index is used directly as its array position.
		int currentIndex = package.index;
		if(currentIndex+1 >= DataContainer<Root>.Data.packages.Length)
			return null;

		return DataContainer<Root>.Data.packages[currentIndex+1];
	}

	public static Package PrevPackage(Package package) 
	{
		int currentIndex = package.index;
		if (currentIndex - 1 < 0)
			return null;

		return DataContainer<Root>.Data.packages[currentIndex-1];
	}
}
