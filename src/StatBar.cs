using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar drawn by its Image's fill: set fillAmount directly, or Fill out of MaxValue.
/// </summary>
public class StatBar : MonoBehaviour
{
	public Image image;

	private float fill;

	private float maxValue;

	public float fillAmount
	{
		get { return Image.fillAmount; }
		set { Image.fillAmount = value; }
	}

	public float Fill
	{
		get { return fill; }
		set
		{
			fill = value;
			UpdateFill();
		}
	}

	public float MaxValue
	{
		get { return maxValue; }
		set
		{
			maxValue = value;
			UpdateFill();
		}
	}

	private Image Image
	{
		get
		{
			if (image == null)
			{
				image = GetComponent<Image>();
			}
			return image;
		}
	}

	private void UpdateFill()
	{
		if (maxValue > 0f)
		{
			fillAmount = fill / maxValue;
		}
	}
}
