/*
 * Steps through maps with wraparound, keeping only the selected object active and copying its
 * index into Level.map.
 */
using UnityEngine;

public class MapChooser : MonoBehaviour 
{
	public GameObject[] maps;
	private int currMap = 0;
	
	public void NextMap()
	{
		maps[currMap].SetActive(false);
		currMap = (currMap+1) % maps.Length;
		maps[currMap].SetActive(true);
		Level.map = currMap;
	}
	
	public void PrevMap() {
		maps[currMap].SetActive(false);
		currMap = mod(currMap-1, maps.Length);
		maps[currMap].SetActive(true);
		Level.map = currMap;
	}
	
	private int mod(int x, int m) {
		// Adding m turns a negative remainder positive, so mod(-1, 4) gives 3.
		return (x%m + m)%m;
	}
}
