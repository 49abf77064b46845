using UnityEngine;

/// <summary>One row of the explanation: the board, the picture, the name, the rate and the description.</summary>
public class Expitem : MonoBehaviour
{
	public UISprite board;
	public UISprite fishimg;
	public new UILabel name;
	public UILabel price;
	public UILabel desc;
}
