using UnityEngine;
using UnityEngine.UI;

namespace VADemos.CarParking
{
	/// <summary>
	/// On the loading page: fills its Image with the scene load's progress.
	/// </summary>
	public class ProgressBar : MonoBehaviour
	{
		public static ProgressBar Instance;
		public AsyncOperation AsyncOperationObj;

		void Awake()
		{
			Instance = this;
		}

		void Update()
		{
			if (AsyncOperationObj != null)
				GetComponent<Image>().fillAmount = AsyncOperationObj.progress;
		}
	}
}
