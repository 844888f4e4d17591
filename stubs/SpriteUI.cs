// Stand-in for the sprite UI library the HUD draws with (Sprite, SpriteUI, SpriteButton,
// UIManager): it keeps each sprite's place, sheet rectangle and hidden flag, and draws nothing.
using System.Collections.Generic;
using UnityEngine;

public interface UIManager {
}

public class Sprite {
	public GameObject client;
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;
	public Vector3 position;
	public Quaternion rotation;
	public bool hidden;

	// Takes the client's pose.
	public void Transform()
	{
		position = client.transform.position;
		rotation = client.transform.rotation;
	}
}

public class SpriteButton {
	private Sprite sprite;
	private bool over;
	public Vector2 standardLowerLeftUV, standardDimensions, pressedLowerLeftUV, pressedDimensions;

	public SpriteButton(Sprite sprite)
	{
		this.sprite = sprite;
		standardLowerLeftUV = pressedLowerLeftUV = sprite.lowerLeftUV;
		standardDimensions = pressedDimensions = sprite.uvDimensions;
	}

	// While the finger is on it the button shows its pressed look.
	public bool mouseOver
	{
		get { return over; }
		set
		{
			over = value;
			sprite.lowerLeftUV = value ? pressedLowerLeftUV : standardLowerLeftUV;
			sprite.uvDimensions = value ? pressedDimensions : standardDimensions;
		}
	}

	public void changeUV(Vector2 standardLowerLeft, Vector2 standardSize, Vector2 pressedLowerLeft, Vector2 pressedSize)
	{
		standardLowerLeftUV = standardLowerLeft;
		standardDimensions = standardSize;
		pressedLowerLeftUV = pressedLowerLeft;
		pressedDimensions = pressedSize;
		mouseOver = over;
	}
}

public class SpriteUI : MonoBehaviour {
	public int sheetWidth = 512, sheetHeight = 512;
	public List<Sprite> sprites = new List<Sprite>();
	private Dictionary<Sprite, SpriteButton> buttons = new Dictionary<Sprite, SpriteButton>();

	// leftX and bottomY are sheet pixels, y counted from the sheet's top.
	public Sprite AddElement(Vector2 pos, float width, float height, float depth, int leftX, int bottomY, int pixelWidth, int pixelHeight)
	{
		Sprite s = new Sprite();
		s.client = new GameObject("sprite");
		s.client.transform.position = new Vector3(pos.x, pos.y, depth);
		s.lowerLeftUV = PixelCoordToUVCoord(leftX, bottomY);
		s.uvDimensions = PixelSpaceToUVSpace(pixelWidth, pixelHeight);
		s.Transform();
		sprites.Add(s);
		return s;
	}

	public Sprite AddButton(Vector2 pos, float width, float height, float depth, int leftX, int bottomY, int pixelWidth, int pixelHeight, UIManager manager)
	{
		return AddButton(pos, width, height, depth, leftX, bottomY, pixelWidth, pixelHeight, leftX, bottomY, manager);
	}

	public Sprite AddButton(Vector2 pos, float width, float height, float depth, int leftX, int bottomY, int pixelWidth, int pixelHeight, int pressedLeftX, int pressedBottomY, UIManager manager)
	{
		Sprite s = AddElement(pos, width, height, depth, leftX, bottomY, pixelWidth, pixelHeight);
		SpriteButton b = new SpriteButton(s);
		b.pressedLowerLeftUV = PixelCoordToUVCoord(pressedLeftX, pressedBottomY);
		buttons[s] = b;
		return s;
	}

	public SpriteButton GetSpriteButton(Sprite sprite)
	{
		return buttons[sprite];
	}

	public void SetHidden(Sprite sprite, bool hide)
	{
		sprite.hidden = hide;
	}

	// The library rebuilds its mesh here; with nothing drawn there is nothing to rebuild.
	public void UpdatePositions()
	{
	}

	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		return new Vector2(x / (float)sheetWidth, 1f - y / (float)sheetHeight);
	}

	public Vector2 PixelSpaceToUVSpace(int width, int height)
	{
		return new Vector2(width / (float)sheetWidth, height / (float)sheetHeight);
	}
}
