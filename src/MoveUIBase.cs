using UnityEngine;

namespace VADemos.CarParking
{
	/// <summary>
	/// A loading-page piece: CallStart slides it to its place.
	/// </summary>
	public class MoveUIBase : MonoBehaviour
	{
		public Vector3 place;

		public void CallStart()
		{
			iTween.MoveTo(gameObject, iTween.Hash("x", place.x, "y", place.y, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
		}
	}
}
