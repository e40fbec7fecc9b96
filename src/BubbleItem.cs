/*
 * Holds inspector-assigned references to Unity GameObjects, grouped by name into blasts, crates,
 * day and night worlds, rocks, planks and gift boxes; the class has no behaviour of its own and
 * only carries these references for code that reads them.
 */
using UnityEngine;

public class BubbleItem : MonoBehaviour
{
	/// <summary>
	/// Each field stays null until it is set in the inspector or by code.
	/// </summary>
	public GameObject BubbleBlastBomb;

	public GameObject BubbleBlastFire;

	public GameObject BubbleBlastRectangle;

	public GameObject BubbleBlastRectangleIceCube;

	public GameObject BubbleBlastSquareIceCube;

	public GameObject BubbleBlastRectanglePirate;

	public GameObject BubbleBlastSquare;

	public GameObject BubbleBlastSquarePirate;

	public GameObject BubbleBlastTriangle1x1x1;

	public GameObject BubbleBlastTriangle2x2x1;

	public GameObject BubbleBlastTriangle2x2x2;

	public GameObject CageWithBB;

	public GameObject Crate001_1x1;

	public GameObject Crate002_1x1;

	public GameObject Crate003_1x1;

	public GameObject Monde001Day;

	public GameObject Monde001Night;

	public GameObject Monde002IceDay;

	public GameObject Monde002IceNight;

	public GameObject Monde003BoatDay;

	public GameObject Monde003BoatNight;

	public GameObject Barrel;

	public GameObject RockBlack1x1Heavy;

	public GameObject RockBlack2x1Heavy;

	public GameObject RockGray1x1;

	public GameObject RockGray2x1;

	public GameObject PlankRock2x2;

	public GameObject PlankRock4x2;

	public GameObject PlankRockHeavy2x2;

	public GameObject PlankRockHeavy4x2;

	public GameObject PlankWood2x2;

	public GameObject PlankWood4x2;

	public GameObject GiftBoxBlue;

	public GameObject GiftBoxGreen;

	public GameObject GiftBoxPurple;

	public GameObject GiftBoxWhite;

	/// <summary>
	/// Empty; Unity creates MonoBehaviour instances itself, so setup belongs in Awake or Start
	/// rather than here.
	/// </summary>
	public BubbleItem()
	{
	}
}
