// Stand-in for NGUI, not the library: the widget colour, label text, slider value and colour tween
// that the scripts in src/ use. See README.md.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1);
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	float mValue = 1;

	// Kept within 0..1.
	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp(value, 0, 1); } }
}

// Tweens the colour of the widget on its object, advanced in its Update.
public class TweenColor : MonoBehaviour
{
	Color from;
	Color to;
	float duration;
	float elapsed;

	// Starts, or restarts, a tween from the widget's colour now to color over duration seconds.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>();
		if (tween == null)
			tween = go.AddComponent<TweenColor>();
		tween.from = go.GetComponent<UIWidget>().color;
		tween.to = color;
		tween.duration = duration;
		tween.elapsed = 0;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = elapsed / duration;
		GetComponent<UIWidget>().color = new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t));
	}
}
