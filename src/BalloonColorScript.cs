/*
 * Tints the balloon's tk2dSprite with one of ten colours picked at random on Awake.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class BalloonColorScript : MonoBehaviour {
	
	private enum BalloonColor
	{
		Red = 0,
		Green,
		Orange,
		Cyan,
		Blue,
		Pink,
		Yellow,
		Violet,
		Dark,
		LightBlue
	}
	
	void Awake () {	
		
		var sprite = gameObject.GetComponent<tk2dSprite>();
		var color = AssignRandomColorToBalloon();
	
		if(color == BalloonColor.Red)
		{
			sprite.color = new Color(1f, 0f, 0f);
		} else if(color ==BalloonColor.Green)
		{
			// 0/255 is integer division and gives 0, the same as 0f/255.
			sprite.color = new Color(140f/255, 200f/255, 0/255);
		} else if(color == BalloonColor.Orange)
		{
			sprite.color = new Color(255f/255, 130f/255, 0/255);
		} else if(color == BalloonColor.Yellow)
		{
			sprite.color = new Color(255f/255, 192f/255, 0/255);
		} else if(color == BalloonColor.Cyan)
		{
			sprite.color = new Color(70f/255, 226f/255, 231f/255);
		} else if(color == BalloonColor.Blue)
		{
			sprite.color = new Color(11f/255, 157f/255, 255f/255);
		} else if(color == BalloonColor.LightBlue)
		{
			sprite.color = new Color(43f/255, 225f/255, 155f/255);
		} else if(color == BalloonColor.Violet)
		{
			sprite.color = new Color(120f/255, 117f/255, 246f/255);
		} else if(color == BalloonColor.Dark)
		{
			sprite.color = new Color(82f/255, 115f/255, 129f/255);
		} else 
		{
			sprite.color = new Color(253f/255, 95f/255, 118f/255);
		} 
	}
	
	private BalloonColor AssignRandomColorToBalloon()
	{
		// The integer overload excludes the maximum, giving 0..9, one value for each of the ten
		// enum members.
		var randomNumber = Random.Range(0, 10);
		return (BalloonColor)randomNumber;
		
	}
}
