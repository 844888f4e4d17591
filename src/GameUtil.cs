using System.Collections.Generic;
using UnityEngine;

public static class GameUtil {

	// Objects already scaled; PopUpManager's live on across scenes and every scene adjusts all it finds.
	private static HashSet<Object> adjusted = new HashSet<Object>();

	public static void AdjustGUIText(Object[] texts)
	{
		foreach(Object o in texts)
		{
			GUIText t = (GUIText)o;
			if(adjusted.Add(t))
			{
				t.pixelOffset = new Vector2(t.pixelOffset.x * CONST.WIDTH_FACTOR, t.pixelOffset.y * CONST.HEIGHT_FACTOR);
			}
		}
	}

	public static void AdjustGUITexture(Object[] textures)
	{
		foreach(Object o in textures)
		{
			GUITexture t = (GUITexture)o;
			if(adjusted.Add(t))
			{
				Rect r = t.pixelInset;
				t.pixelInset = new Rect(r.x * CONST.WIDTH_FACTOR, r.y * CONST.HEIGHT_FACTOR, r.width * CONST.WIDTH_FACTOR, r.height * CONST.HEIGHT_FACTOR);
			}
		}
	}

	public static float ClampAngle(float angle, float min, float max)
	{
		if(angle < -360f)
		{
			angle += 360f;
		}
		if(angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}

	// "m:ss"
	public static string getFormattedTime(float seconds)
	{
		int total = (int)seconds;
		return (total / 60).ToString() + ":" + (total % 60).ToString("00");
	}
}
