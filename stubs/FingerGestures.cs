// Stand-in for the FingerGestures plug-in and its samples' SampleBase.PickObject: finger events that
// the host raises for its taps, and the pick of the object under a point (screen point = world x, y).
using System.Linq;
using UnityEngine;

public static class FingerGestures
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;

	/// <summary>
	/// A finger goes down at that point and comes up a tenth of a second later.
	/// </summary>
	public static void Touch(Vector2 position)
	{
		if (OnFingerDown != null) OnFingerDown(0, position);
		if (OnFingerUp != null) OnFingerUp(0, position, 0.1f);
	}

	internal static void Reset()
	{
		OnFingerDown = null;
		OnFingerUp = null;
	}
}

public class SampleBase : MonoBehaviour
{
	/// <summary>
	/// The nearest active object with an enabled Collider within one unit of the point, or null.
	/// </summary>
	public static GameObject PickObject(Vector2 screenPos)
	{
		return Engine.ActiveObjects()
			.Where(go => go.GetComponent<Collider>() != null && go.GetComponent<Collider>().enabled)
			.Select(go => new { go, d = Vector3.Distance((Vector2)go.transform.position, screenPos) })
			.Where(x => x.d <= 1f)
			.OrderBy(x => x.d)
			.Select(x => x.go)
			.FirstOrDefault();
	}
}
