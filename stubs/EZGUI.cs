// Stand-in for the EZ GUI plug-in (SpriteText, UIButton, UIStateToggleBtn, UIScrollList, UIListItem,
// PackedSprite) and for tk2dSprite: plain holders of their text, state, position and sprite. The host
// plays the taps: a UIButton's tap invokes methodToInvoke on scriptWithMethodToInvoke, a list item's tap
// scrolls its list to it.
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	string text = "";
	public Color color = Color.white;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	/// <summary>
	/// Width in world units of that string in this font: 0.3 a character.
	/// </summary>
	public float GetWidth(string s)
	{
		return s.Length * 0.3f;
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}

public class UIButton : MonoBehaviour
{
	string text = "";
	public string methodToInvoke = "";
	public MonoBehaviour scriptWithMethodToInvoke;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}
}

/// <summary>
/// A button that cycles through its states, one label each.
/// </summary>
public class UIStateToggleBtn : MonoBehaviour
{
	public string[] stateLabels = new string[0];
	int state;

	public int StateNum { get { return state; } }
	public int CurAnimIndex { get { return state; } }

	public void ToggleState()
	{
		state = (state + 1) % stateLabels.Length;
	}

	public void SetStateLabel(int index, string label)
	{
		stateLabels[index] = label;
	}
}

/// <summary>
/// A list whose scroll position runs from 0 (first item) to 1 (last item).
/// </summary>
public class UIScrollList : MonoBehaviour
{
	public List<UIListItem> items = new List<UIListItem>();
	public float ScrollPosition;

	public int Count { get { return items.Count; } }

	public void ScrollToItem(int index, float scrollTime)
	{
		ScrollPosition = Count > 1 ? index * (1f / (Count - 1)) : 0;
	}
}

public class UIListItem : MonoBehaviour
{
	public UIScrollList list;
}

public class PackedSprite : MonoBehaviour
{
	public float width, height;
	public Color color = Color.white;

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}
}

public class tk2dSpriteCollectionData : Object { }

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public string spriteName = "";

	public void SetSprite(tk2dSpriteCollectionData collection, string name)
	{
		Collection = collection;
		spriteName = name;
	}
}
