// Stand-in for NGUI's UISprite and UISlicedSprite (the NGUI package is not here): the sprite name shown.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}
