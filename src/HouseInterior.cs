/*
 * Sets a house's sprite by indexing colorSprites with the color's enum value and records the
 * chosen color.
 */
using UnityEngine;

public class HouseInterior : MonoBehaviour {

	public enum HouseColors
	{
		CYAN, //0
		GREEN,
		ORANGE,
		PURPLE,
		PINK,
		YELLOW, //5
		size
	};

	public HouseColors color;
	public Sprite[] colorSprites;

	public void SetColor(HouseColors color)
	{
		Debug.Log(color);
		GetComponent<SpriteRenderer>().sprite = colorSprites[(int)color];
		this.color = color;
	}

}
