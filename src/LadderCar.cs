/*
 * Shows one ladder car by setting its sprite at native size, then storing and displaying the star
 * count passed to Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

public class LadderCar : MonoBehaviour
{
	public Image CarImage;
	public Text Stars;		
	public int StarAmount;

	public void Initialize(Sprite CarSprite, int Stars)
	{
		this.CarImage.sprite = CarSprite;
        this.CarImage.SetNativeSize();
		StarAmount = Stars;
		this.Stars.text = Stars.ToString();
	}
}
